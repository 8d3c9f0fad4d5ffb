using UnityEngine;
using System.Collections.Generic;

//the moving part of an avatar. it circles with the others until the round starts, then flies straight on at the speed of that circle.
//a press lets it orbit (turn in a circle), the next press lets it fly straight on again; walls bounce it off.
//two quick presses are a dodge: it keeps its course and can not be hit for a moment; in trails mode the first droplet of its tail is shot
public class PlayerBody : MonoBehaviour, circleFollower
{
    private const float speed = 300f;
    private const float orbitDegreesPerSecond = 360f;
    private const float doublePressTime = 0.3f;
    private const int dodgeSteps = 25; //as long as the trail spins
    private const int flyingDodgeSteps = 75;
    private const int deathFadeSteps = 100; //the colors GraphicsPlayerBody prepares for the fade
    private const int stepsBetweenFollowers = 4;
    private const float shotSpeed = 450f;
    private const float avatarOpticalLayer = -1490f;
    private const float dodgingOpticalLayer = -1590f;

    private static DodgeModifiedBehavior dodgeBehavior = DodgeModifiedBehavior.standard;
    private static bool trailsMode = false;

    public PlayerAvatarScript owner;
    public List<InkDroppletScript> followers = new List<InkDroppletScript>();

    private SingleButtonInput input;
    private GraphicsPlayerBody graphics;
    private DeathFadeTrigger deathFadeTrigger;
    private Rigidbody body;
    private CircleLeader circleLeader;
    private bool evil;
    private bool opticalTrail;
    private BodyState state;
    private Vector3 heading = Vector3.up;
    private Vector3 headingBeforeOrbit;
    private float orbitDegrees;
    private float lastPressTime = -100f;
    private int dodgeStepsLeft;
    private bool hasDodgedThisFrame;
    private int deathFadeStepsPassed;
    private List<Vector3> path = new List<Vector3>();
    private int pathLength;

    //flags of the game, for the achievements
    private bool touchedAWall;
    private bool orbited;
    private bool dodged;
    private bool triedToControl;

    private enum BodyState
    {
        inCircle,
        flying,
        orbiting,
        dying
    }

    public static void setupAvatarGameMode()
    {
        GameMode mode = GlobalData.GameMode;
        trailsMode = mode == GameMode.TrailsPlay || mode == GameMode.TrailsPractice;
        if (mode == GameMode.ArenaPlay)
        {
            dodgeBehavior = ArenaDodgeDataController.DodgeBehavior;
        }
        else if (mode == GameMode.TrailsPlay)
        {
            dodgeBehavior = TrailsDodgeDataController.DodgeBehavior;
        }
        else if (mode == GameMode.RainPlay)
        {
            dodgeBehavior = RainDodgeDataController.DodgeBehavior;
        }
        else if (mode == GameMode.GoalPlay)
        {
            dodgeBehavior = GoalDodgeDataController.DodgeBehavior;
        }
        else
        {
            //practice can not be modified
            dodgeBehavior = DodgeModifiedBehavior.standard;
        }
    }

    //given once each game, when the avatar gets its player
    public SingleButtonInput Input
    {
        set
        {
            input = value;
            touchedAWall = false;
            orbited = false;
            dodged = false;
            triedToControl = false;
        }
    }

    public void initialSetup()
    {
        owner = GetComponentInParent<PlayerAvatarScript>();
        graphics = owner.graphics;
        body = GetComponent<Rigidbody>();
        deathFadeTrigger = owner.GetComponentsInChildren<DeathFadeTrigger>(true)[0];
        deathFadeTrigger.owner = owner;
        deathFadeTrigger.gameObject.SetActive(false);
        notifyOfMoreInkDroppletsProduced();
    }

    public void makeEvil()
    {
        evil = true;
        graphics.makeEvil();
    }

    //the longest tail holds every droplet there is
    public void notifyOfMoreInkDroppletsProduced()
    {
        pathLength = (GlobalPrefabManager.CurrentNumberOfDropplets + 1) * stepsBetweenFollowers;
    }

    public PlayerAvatarScript getOwner()
    {
        return owner;
    }

    public void slowMovementStartAndReset()
    {
        dodgeStepsLeft = 0;
        followers.Clear();
        path.Clear();
        GetComponent<Collider>().enabled = true;
        deathFadeTrigger.gameObject.SetActive(false);
        graphics.resetGraphics(avatarOpticalLayer);
        opticalTrail = owner.opticalFollowingTrailController.gameObject.activeSelf;
        if (opticalTrail)
        {
            owner.opticalFollowingTrailController.reset(transform.position);
        }
    }

    #region circle
    public void startToFollowInCircle(CircleLeader leader)
    {
        circleLeader = leader;
        state = BodyState.inCircle;
    }

    public void followInCircle(Vector3 position)
    {
        Vector2 followVector = new Vector2(position.x - transform.position.x, position.y - transform.position.y);
        body.velocity = followVector / Time.fixedDeltaTime;
    }

    public void goToPositionInCircleImmediately(Vector3 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
        body.velocity = Vector3.zero;
    }

    public void releaseFromStartingPosition()
    {
        circleLeader.removeFromCircle(this);
        state = BodyState.flying;
        body.velocity = heading * speed;
    }
    #endregion circle

    public void UpdateCustom()
    {
        bool pressed = input != null && input.wasPressed();
        if (pressed && !GlobalData.isGamePaused() && (state == BodyState.flying || state == BodyState.orbiting))
        {
            buttonPressed();
        }
        graphics.AdvanceIndicator();
        if (opticalTrail)
        {
            owner.opticalFollowingTrailController.updateRotation();
        }
    }

    private void buttonPressed()
    {
        triedToControl = true;
        bool doublePress = Time.time - lastPressTime < doublePressTime;
        lastPressTime = Time.time;
        if (state == BodyState.flying)
        {
            state = BodyState.orbiting;
            orbitDegrees = 0f;
            headingBeforeOrbit = heading;
            graphics.pressIndicatorOutAndLetReturn(false, false);
        }
        else
        {
            state = BodyState.flying;
            graphics.letIndicatorReturn();
            if (doublePress)
            {
                heading = headingBeforeOrbit;
                body.velocity = heading * speed;
                dodgeAndShoot();
            }
        }
    }

    private void dodgeAndShoot()
    {
        bool shoots = trailsMode && (dodgeBehavior == DodgeModifiedBehavior.standard || dodgeBehavior == DodgeModifiedBehavior.onlyShots);
        bool dodges = dodgeBehavior == DodgeModifiedBehavior.standard || dodgeBehavior == DodgeModifiedBehavior.noShots || dodgeBehavior == DodgeModifiedBehavior.fly;
        if (shoots && followers.Count > 0 && followers[0].canBeShot())
        {
            shoot(followers[0]);
        }
        if (dodges)
        {
            dodged = true;
            hasDodgedThisFrame = true;
            dodgeStepsLeft = dodgeBehavior == DodgeModifiedBehavior.fly ? flyingDodgeSteps : dodgeSteps;
            graphics.startDodge(dodgingOpticalLayer);
        }
        else if (!shoots)
        {
            graphics.pressIndicatorOutAndLetReturn(true, true);
        }
    }

    private void shoot(InkDroppletScript shot)
    {
        shot.prepareShot();
        removeFollower(shot);
        shot.GetComponent<Rigidbody>().velocity = heading * shotSpeed;
        shot.shoot(this);
    }

    public void FixedUpdateCustom()
    {
        if (state == BodyState.dying)
        {
            body.velocity = Vector3.zero;
            if (deathFadeStepsPassed < deathFadeSteps)
            {
                graphics.advanceFadeToDeath();
                deathFadeStepsPassed++;
            }
            else
            {
                die();
            }
            return;
        }

        if (state == BodyState.inCircle)
        {
            keepHeadingOfVelocity();
        }
        else
        {
            if (state == BodyState.orbiting)
            {
                float turn = orbitDegreesPerSecond * Time.fixedDeltaTime;
                heading = Quaternion.Euler(0f, 0f, turn) * heading;
                orbitDegrees += turn;
                if (orbitDegrees >= 360f)
                {
                    orbited = true;
                }
            }
            body.velocity = heading * speed;

            if (dodgeStepsLeft > 0)
            {
                dodgeStepsLeft--;
                if (dodgeStepsLeft == 0)
                {
                    graphics.endDodge(avatarOpticalLayer);
                }
            }
            if (trailsMode)
            {
                leadFollowers();
            }
        }

        transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg);
        if (opticalTrail)
        {
            owner.opticalFollowingTrailController.updateMovementsAndRotationStart();
        }
    }

    private void keepHeadingOfVelocity()
    {
        Vector3 velocity = body.velocity;
        velocity.z = 0f;
        if (velocity.sqrMagnitude > 0.01f)
        {
            heading = velocity.normalized;
        }
    }

    #region trails
    //each follower goes to where the body was some steps ago
    private void leadFollowers()
    {
        path.Insert(0, transform.position);
        if (path.Count > pathLength)
        {
            path.RemoveAt(path.Count - 1);
        }
        for (int i = 0; i < followers.Count; i++)
        {
            int stepsBack = Mathf.Min((i + 1) * stepsBetweenFollowers + followers[i].AdditionalStepsAwayFromTargetDueToDisappearanceOfPredecessor, path.Count - 1);
            followers[i].followToPosition(path[stepsBack], i == 0 || followers[i - 1].nextFollowerMayGrowHostile(), owner);
        }
    }

    public void addFollower(InkDroppletScript follower, bool addedByNormalCollectionByPlayer)
    {
        if (followers.Count > 0)
        {
            follower.setPredecessor(followers[followers.Count - 1]);
        }
        followers.Add(follower);
    }

    public void removeFollower(InkDroppletScript follower)
    {
        int index = followers.IndexOf(follower);
        if (index < 0)
        {
            return;
        }
        followers.RemoveAt(index);
        for (int i = index; i < followers.Count; i++)
        {
            followers[i].predecessorDisapperead();
        }
    }
    #endregion trails

    #region death
    public void OnCollisionEnter(Collision collision)
    {
        //only walls turn it, droplets are pushed away
        if (collision.transform.CompareTag("Wall"))
        {
            touchedAWall = true;
            keepHeadingOfVelocity();
        }
        touched(collision.collider);
    }

    public void OnCollisionStay(Collision collision)
    {
        if (collision.transform.CompareTag("Wall"))
        {
            keepHeadingOfVelocity();
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        touched(other);
    }

    private void touched(Collider other)
    {
        InkDroppletScript droplet = other.GetComponentInParent<InkDroppletScript>();
        if (droplet != null && !evil && dodgeStepsLeft == 0 && (state == BodyState.flying || state == BodyState.orbiting) && !droplet.isFriendly(owner))
        {
            startDying(droplet);
        }
    }

    //droplets touching the fading avatar are handled through the death fade trigger
    private void startDying(InkDroppletScript droplet)
    {
        state = BodyState.dying;
        deathFadeStepsPassed = 0;
        owner.Killer = droplet.getOwner();
        droplet.PlayerDestroyed();
        owner.GameController.AvatarIsStartingToDie(this);
        GetComponent<Collider>().enabled = false;
        body.velocity = Vector3.zero;
        graphics.fadeToDeath();
        deathFadeTrigger.gameObject.SetActive(true);
    }

    private void die()
    {
        foreach (InkDroppletScript follower in followers)
        {
            follower.becomeOrphan(GlobalData.GameModeIsPracticeMode());
        }
        followers.Clear();
        owner.Die();
    }

    public bool LastPlayerToDieThisRound
    {
        get
        {
            return UniversalGameController.LastPlayerToDieThisRound == owner;
        }
    }
    #endregion death

    public bool IsGrinding()
    {
        return state == BodyState.orbiting;
    }

    public bool getAndResetHasDodgedThisFrame()
    {
        bool dodgedThisFrame = hasDodgedThisFrame;
        hasDodgedThisFrame = false;
        return dodgedThisFrame;
    }

    public bool GetPlayerTouchedAWallDuringThisGame()
    {
        return touchedAWall;
    }

    public bool GetPlayerOrbitedDuringThisGame()
    {
        return orbited;
    }

    public bool GetPlayerDodgedDuringThisGame()
    {
        return dodged;
    }

    public bool GetPlayerTriedToControlDuringThisGame()
    {
        return triedToControl;
    }
}

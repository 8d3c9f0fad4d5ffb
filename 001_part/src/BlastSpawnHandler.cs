using UnityEngine;
using System.Collections.Generic;

//lets the avatars blast while a round runs: in arena and trails play a random living avatar as often as the option says,
//in practice the black avatars, more often with every point; in goal mode a blast goes off in the center after droplets came there.
//a finished game gets fireworks
public class BlastSpawnHandler : MonoBehaviour
{
    private const float secondsBetweenBlastsStandard = 6f;
    private const float practiceSecondsLessPerPoint = 0.1f;
    private const float practiceSecondsBetweenBlastsAtLeast = 1.5f;
    private const float secondsUntilCentralBlast = 3f;
    private const int blastsForEndAnimation = 12;
    private const int stepsBetweenEndAnimationBlasts = 5;

    private PrefabManager<BlastScript> blastManager;
    private Bounds levelBounds;
    private bool practice;
    private float secondsBetweenBlasts;
    private float secondsSinceLastBlast;
    private bool centralBlasts;
    private float secondsUntilCentralBlastGoesOff;
    private int points;
    private int endAnimationBlastsLeft;
    private int stepsSinceEndAnimationBlast;

    public void customStart()
    {
        //Nothing to do
    }

    public void newGame(PrefabManager<BlastScript> blastManager, Bounds levelBounds)
    {
        this.blastManager = blastManager;
        this.levelBounds = levelBounds;
        GameMode mode = GlobalData.GameMode;
        practice = mode == GameMode.ArenaPractice || mode == GameMode.TrailsPractice;
        if (mode == GameMode.ArenaPlay)
        {
            secondsBetweenBlasts = getSecondsBetweenBlasts(ArenaBlastFrequencyDataController.BlastFrequency);
        }
        else if (mode == GameMode.TrailsPlay)
        {
            secondsBetweenBlasts = getSecondsBetweenBlasts(TrailsBlastFrequencyDataController.BlastFrequency);
        }
        else if (practice)
        {
            secondsBetweenBlasts = secondsBetweenBlastsStandard;
        }
        else
        {
            secondsBetweenBlasts = 0f;
        }
        centralBlasts = mode == GameMode.GoalPractice || (mode == GameMode.GoalPlay && GoalZentralBlastDataController.BlastFrequency == BlastFrequencyModification.standard);
        endAnimationBlastsLeft = 0;
    }

    //0 means no blasts
    private float getSecondsBetweenBlasts(BlastFrequencyModification frequency)
    {
        if (frequency == BlastFrequencyModification.off)
        {
            return 0f;
        }
        else if (frequency == BlastFrequencyModification.rare)
        {
            return secondsBetweenBlastsStandard * 2f;
        }
        else if (frequency == BlastFrequencyModification.often)
        {
            return secondsBetweenBlastsStandard / 2f;
        }
        else if (frequency == BlastFrequencyModification.veryOften)
        {
            return secondsBetweenBlastsStandard / 4f;
        }
        else if (frequency == BlastFrequencyModification.constant)
        {
            return secondsBetweenBlastsStandard / 12f;
        }
        return secondsBetweenBlastsStandard;
    }

    public void newRound()
    {
        blastManager.deactivateAllObjects();
        secondsSinceLastBlast = 0f;
        secondsUntilCentralBlastGoesOff = 0f;
        points = 0;
        endAnimationBlastsLeft = 0;
    }

    public void addPoint()
    {
        points++;
    }

    public void spawnedDroppletInGoalMode()
    {
        if (centralBlasts)
        {
            secondsUntilCentralBlastGoesOff = secondsUntilCentralBlast;
        }
    }

    public void FixedUpdateCustom()
    {
        UniversalGameController gameController = UniversalGameController.Instance;
        if (gameController.gamestate == UniversalGameController.Gamestate.running)
        {
            if (secondsBetweenBlasts > 0f)
            {
                secondsSinceLastBlast += Time.fixedDeltaTime;
                float secondsUntilNextBlast = practice ? Mathf.Max(practiceSecondsBetweenBlastsAtLeast, secondsBetweenBlasts - points * practiceSecondsLessPerPoint) : secondsBetweenBlasts;
                List<PlayerAvatarScript> owners = practice ? gameController.evilAvatars : gameController.getActiveAvatars();
                if (secondsSinceLastBlast > secondsUntilNextBlast && owners.Count > 0)
                {
                    secondsSinceLastBlast = 0f;
                    PlayerAvatarScript owner = owners[Random.Range(0, owners.Count)];
                    spawnBlast(owner, owner.playerBody.transform.position, false);
                }
            }
            if (secondsUntilCentralBlastGoesOff > 0f)
            {
                secondsUntilCentralBlastGoesOff -= Time.fixedDeltaTime;
                if (secondsUntilCentralBlastGoesOff <= 0f)
                {
                    List<PlayerAvatarScript> owners = new List<PlayerAvatarScript>(gameController.getActiveAvatars());
                    owners.AddRange(gameController.evilAvatars);
                    spawnBlast(owners[Random.Range(0, owners.Count)], Vector3.zero, false);
                }
            }
        }

        if (endAnimationBlastsLeft > 0)
        {
            stepsSinceEndAnimationBlast++;
            if (stepsSinceEndAnimationBlast >= stepsBetweenEndAnimationBlasts)
            {
                stepsSinceEndAnimationBlast = 0;
                endAnimationBlastsLeft--;
                List<PlayerAvatarScript> owners = gameController.playerAvatars;
                Vector3 position = new Vector3(Random.Range(levelBounds.min.x, levelBounds.max.x), Random.Range(levelBounds.min.y, levelBounds.max.y), 0f);
                spawnBlast(owners[Random.Range(0, owners.Count)], position, true);
            }
        }
    }

    private void spawnBlast(PlayerAvatarScript owner, Vector3 position, bool endAnimation)
    {
        blastManager.getInactiveObjectScript().startBlast(owner, position, endAnimation);
    }

    //no fireworks for a practice without a record
    public void SpawnRandomBlastsForEndAnimation(ScoreBoardFinalMessage.FinalAnimationType finalAnimationType)
    {
        if (finalAnimationType != ScoreBoardFinalMessage.FinalAnimationType.PracticeNoRecord)
        {
            endAnimationBlastsLeft = blastsForEndAnimation;
            stepsSinceEndAnimationBlast = 0;
            SteamStatsAndAchievements.getInstance().SetFireworksTriggeredThisGame();
        }
    }
}

using UnityEngine;

//a blast of an avatar: a white ring fades in where it will go off, then it expands in the avatar's color
//(droplets it touches while expanding take that color, see InkDroppletScript) and fades out
public class BlastScript : ObjectTopLevelScript
{
    private const int appearingSteps = 25;
    private const int expandingSteps = 15;
    private const int fadeOutSteps = 30;
    private const int fadeOutStepsEndAnimation = 60;
    private const float startScaleFactor = 0.1f;
    private const int spheresForManyColoredSpheres = 10;

    private static bool teamColors = false;
    private static Vector3 standardScale;

    public BlastCircleScript circle;
    public AnimationCurve fadeOutCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public BlastState blastState;

    private PrefabManager<BlastScript> prefabManager;
    private PlayerAvatarScript owner;
    private ColorContainer color;
    private bool endAnimation;
    private int stepsInState;
    private int spheresColored;

    public enum BlastState
    {
        appearing,
        expandingAndFlashing,
        fadingOut
    }

    public PlayerAvatarScript Owner
    {
        get
        {
            return owner;
        }
    }

    public ColorContainer Color
    {
        get
        {
            return color;
        }
    }

    public static void setupBlastGameMode()
    {
        teamColors = GlobalData.CurrentModeIsTeamMode();
    }

    public override void initializeObjectFirstTime()
    {
        prefabManager = GlobalPrefabManager.getBlastManager();
        standardScale = transform.localScale;
        DensityAndAliasingData densityAndAliasingData = DensityAndAliasingChooser.getPlayerAvatarChooser().getBestDensityAndAliasingDataFor(GlobalData.getPixelPerWorldUnit());
        circle.setProperties(densityAndAliasingData.VertexDensity, densityAndAliasingData.AliasingWidth);
        circle.setupVariables();
        circle.initializeCircleColors(fadeOutSteps, appearingSteps, GlobalColors.White, fadeOutStepsEndAnimation, fadeOutCurve);
    }

    public override void initializeVariablesForCopy()
    {
        prefabManager = GlobalPrefabManager.getBlastManager();
        circle.setupVariables();
    }

    public override void resetObject()
    {
        blastState = BlastState.appearing;
        stepsInState = 0;
        spheresColored = 0;
        GetComponent<Collider>().enabled = false;
        transform.localScale = standardScale;
        circle.setVisible(true);
        circle.startFadeIn();
    }

    public void startBlast(PlayerAvatarScript owner, Vector3 position, bool endAnimation)
    {
        this.owner = owner;
        this.endAnimation = endAnimation;
        color = teamColors ? owner.Player.Team.TeamColor : owner.PlayerColor;
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public override void FixedUpdateCustom()
    {
        stepsInState++;
        if (blastState == BlastState.appearing)
        {
            circle.advanceFadeIn();
            if (stepsInState >= appearingSteps)
            {
                blastState = BlastState.expandingAndFlashing;
                stepsInState = 0;
                circle.changeColor(color);
                transform.localScale = standardScale * startScaleFactor;
                GetComponent<Collider>().enabled = true;
            }
        }
        else if (blastState == BlastState.expandingAndFlashing)
        {
            transform.localScale = Vector3.Lerp(standardScale * startScaleFactor, standardScale, stepsInState / (float)expandingSteps);
            if (stepsInState >= expandingSteps)
            {
                blastState = BlastState.fadingOut;
                stepsInState = 0;
                GetComponent<Collider>().enabled = false;
                circle.startFadeOut(color, endAnimation);
            }
        }
        else if (stepsInState > (endAnimation ? fadeOutStepsEndAnimation : fadeOutSteps))
        {
            deactivateObject();
        }
        else
        {
            circle.advanceFadeOut();
        }
    }

    //the fireworks and the blasts of the black avatars do not count for the player
    public void SphereHasBeenColoredByThisBlast()
    {
        spheresColored++;
        if (spheresColored == spheresForManyColoredSpheres && !endAnimation && !owner.isEvil)
        {
            SteamStatsAndAchievements.getInstance().SetColoredManySpheresWithOneBlastThisGame();
        }
    }

    public override void deactivateObject()
    {
        prefabManager.deactivate(this);
        gameObject.SetActive(false);
    }
}

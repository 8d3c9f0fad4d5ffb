using System.Collections.Generic;
using UnityEngine;

// the player select screen, and the parts that run beside the menus: colours and prefabs, sound, one-switch, Steam, records
public static partial class Scenes
{
    static GlobalVariablesSetter Globals()
    {
        GlobalVariablesSetter g = Make<GlobalVariablesSetter>("globalVariablesSetter", null);
        g.playerColors = new List<Color32>
        {
            new Color32(230, 40, 40, 255), new Color32(40, 90, 230, 255), new Color32(40, 180, 60, 255), new Color32(240, 200, 20, 255),
            new Color32(150, 60, 200, 255), new Color32(250, 130, 20, 255), new Color32(30, 200, 200, 255), new Color32(240, 90, 170, 255),
            new Color32(130, 80, 40, 255), new Color32(150, 220, 40, 255), new Color32(20, 40, 120, 255), new Color32(120, 120, 120, 255),
        };
        g.teamColors = new List<Color32> { new Color32(220, 60, 60, 255), new Color32(60, 100, 220, 255) };
        g.railColor = new Color32(60, 60, 60, 255);
        g.levelBackgroundColor = new Color32(250, 250, 250, 255);
        g.inkDroppletPrefab = Droplet();
        g.blastPrefab = Blast();
        g.playerAvatarPrefab = Avatar();
        g.touchInputBorderPrefab = TouchBorder();
        g.splineReturnCurve = Curve();
        return g;
    }

    static MusicEvent Music(string name)
    {
        MusicEvent music = new MusicEvent();
        music.triggerEvent = name;
        music.playMethod = SoundManager.PlayMethod.ContinuousPlayThrough;
        music.music.Add(new AudioClip { name = name });
        music.fadeTimeToEvent = 1f;
        music.fadeTimeWithinEvent = 2f;
        return music;
    }

    // rows of joined players made from one row, under the start and back buttons
    static void PlayerSelect(MainMenuController m)
    {
        GameObject s = m.PlayerSelectScreenParent = Go("PlayerSelectScreenParent", m.theWholeMenu);
        MenuAnimationControllerUniversal a = m.playerSelectAnimationController = Animation("playerSelectAnimationController", s, s);
        FocusGuardianNormal g = m.PlayerSelectionGuardian = Guardian("PlayerSelectionGuardian", s, a);
        PlayerSelectScreen p = m.playerSelector = g.playerSelectController = Make<PlayerSelectScreen>("playerSelector", s);
        p.firstRowPosition = new Vector3(0, 150, 0);
        p.infoText = a.playerSelectInfoText = Make<PlayerSelectInfoText>("playerSelectInfoText", s);
        p.infoText.FreeForAll = Text("FreeForAll", p.infoText.gameObject).gameObject;
        Term("PlayerSelect/Free For All", p.infoText.FreeForAll);
        p.infoText.Team = Text("Team", p.infoText.gameObject).gameObject;
        Term("PlayerSelect/Teams", p.infoText.Team);
        PlayerIndicator2 row = p.playerIndicatorOriginal = Make<PlayerIndicator2>("playerIndicatorOriginal", p.gameObject);
        row.keyColorLabel = Text("keyColorLabel", row.gameObject);
        row.keyKeyLabel = Text("keyKeyLabel", row.gameObject);
        row.lineAsAWhole = Go("lineAsAWhole", row.gameObject);
        row.underScoreLineWithFade = Spline("underScoreLineWithFade", row.lineAsAWhole);
        row.underScoreLineSolidPart = Spline("underScoreLineSolidPart", row.lineAsAWhole);
        row.touchRepresentation = Go("touchRepresentation", row.gameObject);
        row.touchBackgroundBorder = Spline("touchBackgroundBorder", row.touchRepresentation);
        row.touchBackground = Spline("touchBackground", row.touchRepresentation);
        row.touchIndicator = Spline("touchIndicator", row.touchRepresentation);
        row.splinesToColor.Add(row.underScoreLineSolidPart);
        row.appearingTurners.Add(Make<SimpleTurner>("appearingTurner", row.gameObject));
        Spline("cover", row.appearingTurners[0].gameObject);

        ButtonNormal start = Button("PlayerSelect_StartGame_Button", s, g, "PlayerSelect/Start");
        m.PlayerSelect_StartGame_Button = start.gameObject;
        m.PlayerSelect_Back_Button = Button("PlayerSelect_Back_Button", s, g, "Menu/Back").gameObject;
        Chain(g.possibleFocusHolders.ToArray());
        g.initialFocusHolder = g.startButton = start;
        g.backButton = m.PlayerSelect_Back_Button;
        g.reactToUserBackAction = true;

        a.adjustOverlayZoomGraphicToScreenSize = true;
        a.overlayZoomGraphicScreenShareNormal = 0.7f;
        a.overlayZoomGraphicLocalScaleScaleFactor = 4;
        a.OverlayZoomGraphic = Spline("OverlayZoomGraphic", s).gameObject;
        a.OverlayZoomGraphicManipulator = Manipulator("OverlayZoomGraphicManipulator", a.OverlayZoomGraphic);
        a.blackBorderForZoomGraphic = Go("blackBorderForZoomGraphic", s);
        a.blackBorderManipulator = Manipulator("blackBorderManipulator", a.blackBorderForZoomGraphic);
        a.fadeLines.Add(Spline("fadeLine1", s).gameObject);
        a.fadeLines.Add(Spline("fadeLine2", s).gameObject);
        a.playerSelectNextButton = start;
        a.playerSelectNextButtonBackground = Manipulator("playerSelectNextButtonBackground", start.gameObject);
        a.playerSelectNextButtonBackgroundCollider = Add<BoxCollider>(start.gameObject);
        a.playerSelectNextButtonSpreader = Go("playerSelectNextButtonSpreader", start.gameObject);
        a.playerSelectNextGreyButton = Make<ButtonNormal>("playerSelectNextGreyButton", s);
        a.playerSelectNextGreyButton.FocusGuardian = g;
        a.playerSelectNextGreyButtonBackground = Manipulator("playerSelectNextGreyButtonBackground", a.playerSelectNextGreyButton.gameObject);
        a.playerSelectNextGreyButtonSpreader = Go("playerSelectNextGreyButtonSpreader", a.playerSelectNextGreyButton.gameObject);
        a.playerSelectBackButton = m.PlayerSelect_Back_Button.GetComponent<ButtonNormal>();
        a.playerSelectBackButtonBackground = Manipulator("playerSelectBackButtonBackground", m.PlayerSelect_Back_Button);
        a.playerSelectBackButtonBackgroundCollider = Add<BoxCollider>(m.PlayerSelect_Back_Button);
        a.playerSelectBackButtonSpreader = Go("playerSelectBackButtonSpreader", m.PlayerSelect_Back_Button);
        a.blockingColliderButtons = Make<BoxCollider>("blockingColliderButtons", s);
    }

    static RageSplineManipulator Manipulator(string name, GameObject parent)
    {
        RageSplineManipulator r = Make<RageSplineManipulator>(name, parent);
        r.spline = Add<RageSpline>(r.gameObject);
        return r;
    }

    static void Services(MainMenuController m)
    {
        m.audioManager.menuMusic = Music("MainMenuMusic");
        m.audioManager.gameMusic = Music("GameMusic");

        CircleAvatar c = m.firstMenuAnimationController.circleAvatar;
        c.color = new Color32(230, 40, 40, 255);
        c.avatar = Spline("avatar", c.gameObject).gameObject;
        for (int i = 0; i < 3; i++)
        {
            c.trailComponents.Add(Trail("trailComponent" + (i + 1), c.gameObject, c.avatar));
        }

        OneSwitchManager os = m.oneSwitchManager;
        os.firstMenuAnimationController = m.firstMenuAnimationController;
        os.gameController = m.universalGameController;
        os.isOneSwitchEdition = oneSwitchEdition;
        os.playerSelectionFocusGuardian = m.PlayerSelectionGuardian;
        os.UIParent = Go("UIParent", os.gameObject);
        os.messageBarMover = Mover("messageBarMover", os.UIParent);
        os.topLeftAnchor = Make<UIAnchor>("topLeftAnchor", os.UIParent);
        os.topLeftLabel = Text("topLeftLabel", os.topLeftAnchor.gameObject);
        os.topRightAnchor = Make<UIAnchor>("topRightAnchor", os.UIParent);
        os.topRightLabel = Text("topRightLabel", os.topRightAnchor.gameObject);
        GameObject terms = Go("terms", os.gameObject);
        os.OneSwitchEdition = Term("OneSwitch/Edition", terms);
        os.PressToActivate = Term("OneSwitch/Press To Activate", terms);
        os.ModeActive_OnlyModeActive = Term("OneSwitch/Mode Active", terms);
        os.ModeActive_KeepPressedToDisable = Term("OneSwitch/Keep Pressed To Disable", terms);
        os.ModeActive_KeepPressedToPauseOnMenuEntry = Term("OneSwitch/Keep Pressed To Pause", terms);
        os.ModeActive_PlayerSelectAdvice = Term("OneSwitch/Player Select Advice", terms);
        os.ModeActive_PauseGameAdvice = Term("OneSwitch/Pause Game Advice", terms);
        Set(os, "space", Add<SingleKeyPressManager>(os.gameObject));
        OneSwitchSpacePlayerSelector space = os.oneSwitchSpacePlayerSelector = Make<OneSwitchSpacePlayerSelector>("oneSwitchSpacePlayerSelector", m.PlayerSelectScreenParent, false);
        space.guardian = m.PlayerSelectionGuardian;
        space.textsToModify.Add(Text("text", space.gameObject));
        space.originalPlayerSelectTextColor = Color.black;
        space.oneSwitchPlayerSelectTextColor = Color.white;
        space.selectOnUp = m.PlayerSelect_Back_Button.GetComponent<ButtonNormal>();
        space.selectOnDown = m.PlayerSelect_StartGame_Button.GetComponent<ButtonNormal>();

        SteamStatsAndAchievements steam = Make<SteamStatsAndAchievements>("steamStatsAndAchievements", null);
        steam.universalGameController = m.universalGameController;
        steam.circleAvatar = c;
        m.universalGameController.steamStatsAndAchievements = steam;
        m.ScoreBoardVersus.scoreLabels.finalRestartMessage.steamStatsAndAchievements = steam;

        PracticeScorePersistanceManager practice = m.practiceScorePersistanceManager = Make<PracticeScorePersistanceManager>("practiceScorePersistanceManager", null);
        practice.mapManager = m.mapManager;
        practice.steamLeaderboards = Add<SteamLeaderboards>(practice.gameObject);
        m.mapPresenter.scoreTables.scorePersistanceManager = practice;

        NoTochscreenBackground n = m.noTouchscreenBackgroundManager;
        n.blackBorder = Make<BlackBorder>("blackBorder", n.gameObject);
        n.blackBorder.blackBorderManipulator = Manipulator("blackBorderManipulator", n.blackBorder.gameObject);
        n.team1Panel = Spline("team1Panel", n.gameObject);
        n.team2Panel = Spline("team2Panel", n.gameObject);

        LoadingDescriptionScreenController d = m.descriptionLoadingAnimationController.loadingDescriptionController;
        d.ArenaDescription = Description("ArenaDescription", d.gameObject);
        d.TrailsDescription = Description("TrailsDescription", d.gameObject);
        d.RainDescription = Description("RainDescription", d.gameObject);
        d.GoalDescription = Description("GoalDescription", d.gameObject);
    }

    // an arrow of an avatar's optical trail; it follows by the velocity of its body
    static OpticalFollowingTrailComponent Trail(string name, GameObject parent, GameObject avatar)
    {
        OpticalFollowingTrailComponent t = Make<OpticalFollowingTrailComponent>(name, parent);
        t.avatarToFollow = avatar;
        Add<Rigidbody>(t.gameObject);
        t.rotator = Go("rotator", t.gameObject).transform;
        t.turner = Go("turner", t.rotator.gameObject).transform;
        t.graphics = Spline("graphics", t.turner.gameObject);
        return t;
    }
}

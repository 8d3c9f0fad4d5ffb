using System.Collections.Generic;
using UnityEngine;

// the main scene: the menus that MainMenuController joins, and the game behind them
public static partial class Scenes
{
    static void PreloadingScene()
    {
        // with demo mode off it still wakes and clears the flag, but reads no keys
        DemoMode demo = Make<DemoMode>("DemoMode", null);
        demo.enabled = demoMode;
        Set(demo, "demoModeActive", demoMode);
        Set(demo, "hideQuitButton", true);
        Set(demo, "inputForSimulatedInput", KeyCode.I);
        Set(demo, "inputForDeathAllowed", KeyCode.K);
        Set(demo, "inputForForceCircleStay", KeyCode.C);

        MainMenuController m = Make<MainMenuController>("MainMenuController", null);
        m.audioManager = Make<AudioManager>("audioManager", null);
        m.oneSwitchManager = Make<OneSwitchManager>("oneSwitchManager", null);
        m.globalVariablesSetter = Globals();
        m.theWholeMenu = Go("theWholeMenu", null);
        m.PauseGui = Go("PauseGui", null);
        m.pauseButton = Make<notifyMainMenuScript>("pauseButton", null, false).gameObject;
        m.pauseButton.GetComponent<notifyMainMenuScript>().trigger = notifyMainMenuScript.Trigger.OnPress;
        m.gameplayCamera = Make<GameplayCamera>("gameplayCamera", null);
        m.gameplayCamera.gameplayCamera = Add<Camera>(m.gameplayCamera.gameObject);
        m.menuBackgroundCamera = Make<MenuBackgroundCamera>("menuBackgroundCamera", null);
        m.menuBackgroundCamera.backgroundCamera = Add<Camera>(m.menuBackgroundCamera.gameObject);
        Add<UICamera>(m.menuBackgroundCamera.gameObject);

        FirstScreen(m);
        ModeScreens(m);
        Maps(m);
        Game(m);
        PlayerSelect(m);
        Options(m);
        Description(m);
        Pause(m);
        Services(m);
        SelfRunning(m);

        // the developer's buttons, drawn by OnGUI: "Reset all local data" and "RESET STATS AND ACHIEVEMENTS"
        if (debugButtons)
        {
            Make<DeleteAllLocalDataButton>("DeleteAllLocalDataButton", null).showDebugButtons = true;
            m.universalGameController.steamStatsAndAchievements.showDebugButtons = true;
        }
    }

    static void FirstScreen(MainMenuController m)
    {
        GameObject s = m.FirstScreenParent = Go("FirstScreenParent", m.theWholeMenu);
        MenuAnimationControllerUniversal a = m.firstMenuAnimationController = Animation("firstMenuAnimationController", s, s);
        a.isMainMenuFirstScreen = true;
        a.circleAvatar = Make<CircleAvatar>("circleAvatar", s);
        FocusGuardianNormal g = m.FirstScreenGuardian = Guardian("FirstScreenGuardian", s, a);
        m.Main_Play_Button = Button("Main_Play_Button", s, g, "Menu/Play").gameObject;
        m.Main_Practice_Button = Button("Main_Practice_Button", s, g, "Menu/Practice").gameObject;
        m.Main_Options_Button = Button("Main_Options_Button", s, g, "Menu/Options").gameObject;
        m.Main_Quit_Button_Button = Button("Main_Quit_Button", s, g, "Menu/Quit");
        m.Main_Quit_Button = m.Main_Quit_Button_Button.gameObject;
        Chain(g.possibleFocusHolders.ToArray());
        g.initialFocusHolder = g.possibleFocusHolders[0];
        g.quitButton = m.Main_Quit_Button_Button;
        g.rememberLastFocusHolder = true;
    }

    // play and practice: one button per mode and a strip that describes the highlighted one
    static void ModeScreens(MainMenuController m)
    {
        GameObject s = m.ModeSelectionScreenParent = Go("ModeSelectionScreenParent", m.theWholeMenu);
        m.modeSelectAnimationController = Animation("modeSelectAnimationController", s, s);
        FocusGuardianNormal g = m.ModeSelectionGuardian = Guardian("ModeSelectionGuardian", s, m.modeSelectAnimationController);
        m.Mode_Arena_Button = Button("Mode_Arena_Button", s, g, "Mode/Arena").gameObject;
        m.Mode_Trails_Button = Button("Mode_Trails_Button", s, g, "Mode/Trails").gameObject;
        m.Mode_Rain_Button = Button("Mode_Rain_Button", s, g, "Mode/Rain").gameObject;
        m.Mode_Goal_Button = Button("Mode_Goal_Button", s, g, "Mode/Goal").gameObject;
        m.Mode_Back_Button = Button("Mode_Back_Button", s, g, "Menu/Back").gameObject;
        ModeGuardian(g, "Mode_Play_Button");
        // the goal preview shows a goal, drawn finer or coarser with the screen size
        m.allMenuGoalWalls.Add(Add<MenuGoalWall>(Spline("MenuGoalWall", g.modeDescriptionController.GoalPreview).gameObject));

        s = m.ModeSelectionTrainingScreenParent = Go("ModeSelectionTrainingScreenParent", m.theWholeMenu);
        m.modeSelectTrainingAnimationController = Animation("modeSelectTrainingAnimationController", s, s);
        g = m.ModeSelectionTrainingGuardian = Guardian("ModeSelectionTrainingGuardian", s, m.modeSelectTrainingAnimationController);
        m.ModeTraining_Arena_Button = Button("ModeTraining_Arena_Button", s, g, "Mode/Arena Practice").gameObject;
        m.ModeTraining_Trails_Button = Button("ModeTraining_Trails_Button", s, g, "Mode/Trails Practice").gameObject;
        m.ModeTraining_Rain_Button = Button("ModeTraining_Rain_Button", s, g, "Mode/Rain Practice").gameObject;
        m.ModeTraining_Back_Button = Button("ModeTraining_Back_Button", s, g, "Menu/Back").gameObject;
        ModeGuardian(g, "ModeTraining_Play_Button");
    }

    // the last item is Back; the first press on a mode highlights it, the next (or the strip) starts it
    static void ModeGuardian(FocusGuardianNormal g, string playButton)
    {
        List<MenuItemInterface> items = g.possibleFocusHolders;
        Chain(items.ToArray());
        g.initialFocusHolder = items[0];
        g.backButton = items[items.Count - 1].gameObject;
        g.possibleFocusHoldersButNoKeepers.Add(items[items.Count - 1]);
        g.reactToUserBackAction = true;
        g.rememberLastFocusHolder = true;
        g.onlyActivateIfAlreadyInFocus = true;
        ModeDescriptionController d = g.modeDescriptionController = Make<ModeDescriptionController>("modeDescriptionController", g.transform.parent.gameObject);
        d.DescriptionSlider = Go("DescriptionSlider", d.gameObject);
        d.ArenaDescription = Description("ArenaDescription", d.DescriptionSlider);
        d.TrailsDescription = Description("TrailsDescription", d.DescriptionSlider);
        d.RainDescription = Description("RainDescription", d.DescriptionSlider);
        d.RainPreview = Go("RainPreview", d.gameObject);
        d.ArenaButton = items[0].gameObject;
        d.TrailsButton = items[1].gameObject;
        d.RainButton = items[2].gameObject;
        if (items.Count > 4)
        {
            d.GoalDescription = Description("GoalDescription", d.DescriptionSlider);
            d.GoalPreview = Go("GoalPreview", d.gameObject);
            d.GoalButton = items[3].gameObject;
        }
        ChooseModeButton play = Make<ChooseModeButton>(playButton, d.gameObject);
        play.focusGuardian = g;
        Add<BoxCollider>(play.gameObject);
        d.playButtons = new List<ChooseModeButton> { play };
    }

    static ModeDescription Description(string name, GameObject parent)
    {
        ModeDescription d = Make<ModeDescription>(name, parent);
        d.BackgroundColors = new Color32(240, 240, 240, 255);
        d.ragesplinesToSetColorFor.Add(Spline("background", d.gameObject));
        Text("text", d.gameObject);
        return d;
    }

    // the description screen: it shows while the level loads, then its start button starts the game
    static void Description(MainMenuController m)
    {
        GameObject s = m.DescriptionLoadingScreenParent = Go("DescriptionLoadingScreenParent", m.theWholeMenu);
        MenuAnimationControllerUniversal a = m.descriptionLoadingAnimationController = Animation("descriptionLoadingAnimationController", s, s);
        a.isLoadingDescriptionScreen = true;
        a.onlyRightMovingObject = Go("onlyRightMovingObject", s);
        a.onlyUpMovingObject = Go("onlyUpMovingObject", s);
        a.objectsMovingRightMoveDistances.Add(800);
        a.objectsMovingUpMoveDistances.Add(600);
        a.waitForLoadingAnimationDuration = 0.2f;
        a.loadingDescriptionController = Make<LoadingDescriptionScreenController>("loadingDescriptionController", a.onlyUpMovingObject);
        FocusGuardianNormal g = m.DescriptionLoadingGuardian = Guardian("DescriptionLoadingGuardian", s, a);
        ButtonNormal start = Button("DescripionLoading_Start_Button", a.onlyRightMovingObject, g, "Loading/Start Game");
        m.DescripionLoading_Start_Button = start.gameObject;
        Chain(start);
        g.initialFocusHolder = start;
        g.alwaysActivateInitialFocusHolderOnPress = true;
        a.loadingDescriptionButton = Combiner("loadingDescriptionButton", a.onlyRightMovingObject, start);
    }

    static void Pause(MainMenuController m)
    {
        GameObject s = m.GamePauseMainParent = Go("GamePauseMainParent", m.PauseGui);
        GameObject panel = Go("PausePanel", s);
        MenuAnimationControllerUniversal a = m.GamePauseMainAnimationController = Animation("GamePauseMainAnimationController", s, s);
        a.gamePauseScreenAnimationController = true;
        a.onlyMoveInNoZoomIn = true;
        a.onlyPauseMoveRightDisappearContinueDuration = 0.3f;
        a.gameController = m.universalGameController;
        a.teachPlayerToPauseByTouch = m.universalGameController.teachPlayerToPauseByTouch;
        a.objectsMovingRight.Add(panel);
        a.objectsMovingRightMoveDistances.Add(800);
        a.OverlayZoomGraphic = Spline("OverlayZoomGraphic", panel).gameObject;
        a.overlayZoomGraphicLocalScaleScaleFactor = 4;
        FocusGuardianNormal g = m.GamePauseMainGuardian = Guardian("GamePauseMainGuardian", s, a);
        m.GamePause_Resume_Button = Button("GamePause_Resume_Button", panel, g, "Pause/Resume").gameObject;
        m.GamePause_RestartSameMap_Button = Button("GamePause_RestartSameMap_Button", panel, g, "Pause/Restart Same Map").gameObject;
        m.GamePause_RestartRandomMap_Button = Button("GamePause_RestartRandomMap_Button", panel, g, "Pause/Restart Random Map").gameObject;
        m.GamePause_Quit_Button = Button("GamePause_Quit_Button", panel, g, "Pause/Quit").gameObject;
        Chain(g.possibleFocusHolders.ToArray());
        g.initialFocusHolder = g.possibleFocusHolders[0];
        g.backButton = m.GamePause_Resume_Button;
        g.reactToUserBackAction = true;

        a = m.fadeInAndOutOfGameAnimationController = Animation("fadeInAndOutOfGameAnimationController", null, null);
        a.ScreenParent = a.gameObject;
        a.isFadeInAndOutOfGameController = true;
        a.OverlayZoomGraphic = Spline("OverlayZoomGraphic", a.gameObject).gameObject;
        a.overlayZoomGraphicLocalScaleScaleFactor = 4;
    }
}

using UnityEngine;

// the game's scenes, built in code as the editor would have saved them
public static partial class Scenes
{
    static bool demoMode;
    static bool oneSwitchEdition;
    static bool debugButtons;
    static bool quickGame;

    public static void Register(bool demo, bool edition = false, bool debug = false, bool quick = false)
    {
        demoMode = demo;
        oneSwitchEdition = edition;
        debugButtons = debug;
        quickGame = quick;
        Layers();
        Engine.RegisterScene("LoadingScene", LoadingScene);
        Engine.RegisterScene("PreloadingScene", PreloadingScene);
        Engine.RegisterScene("StartMainMenuScene", () => Make<StartMainMenuScene>("StartMainMenuScene", null));
    }

    // the splash fade, the menu music and the loading screen that waits for a press once the main scene is in
    static void LoadingScene()
    {
        Add<UICamera>(Make<Camera>("LoadingCamera", null).gameObject);
        GameObject parent = Go("LoadingScreenParent", null);
        LoadingScreenMenuController c = Add<LoadingScreenMenuController>(parent);
        c.LoadingScreenParent = parent;
        GameObject screen = Go("LoadingScreen", parent, false);
        GameObject right = Go("onlyRightMovingObject", screen);
        GameObject up = Go("onlyUpMovingObject", screen);
        Text("LoadingHeader", up);
        // on a touch screen the hint asks for a tap instead of a press
        SwitchObjectsOnMobile mobile = Make<SwitchObjectsOnMobile>("switchObjectsOnMobile", screen);
        mobile.normalObjects.Add(Term("Loading/Press Start", up).gameObject);
        mobile.mobileObjects.Add(Term("Loading/Tap To Start", up).gameObject);

        MenuAnimationControllerUniversal a = Animation("LoadingScreenAnimationController", parent, screen);
        a.isMainLoadingScreen = true;
        a.isLoadingDescriptionScreen = true;
        a.loadingScreenMenuController = c;
        a.onlyRightMovingObject = right;
        a.onlyUpMovingObject = up;
        a.objectsMovingRightMoveDistances.Add(800);
        a.objectsMovingUpMoveDistances.Add(600);
        a.waitForLoadingAnimationDuration = 0.2f;
        c.LoadingScreenAnimationController = a;

        FocusGuardianNormal g = Guardian("LoadingScreenForusGuardian", parent, a);
        g.isMainLoadingScreen = true;
        g.loadingScreenController = c;
        g.alwaysActivateInitialFocusHolderOnPress = true;
        c.LoadingScreenForusGuardian = g;
        ButtonNormal start = Button("LoadingScreen_Start_Button", right, g, "Loading/Press Start");
        Chain(start);
        g.initialFocusHolder = start;
        c.LoadingScreen_Start_Button = start.gameObject;
        a.loadingDescriptionButton = Combiner("startButtonCombiner", right, start);
        c.startButtonCombiner = a.loadingDescriptionButton;

        c.fadeInCover = Go("fadeInCover", parent);
        c.fadeController = Make<LoadingScreenFadeController>("fadeController", parent);
        c.fadeController.spline = Add<RageSpline>(c.fadeInCover);
        c.fadeController.loadingController = c;

        c.mainMenuMusicEvent = Music("MainMenuMusic");
    }

    // the start button of a loading or description screen, shown once loading is done
    static LoadingDescriptionButtonCombiner Combiner(string name, GameObject parent, ButtonNormal startButton)
    {
        LoadingDescriptionButtonCombiner b = Make<LoadingDescriptionButtonCombiner>(name, parent);
        b.startButton = startButton;
        b.loadingPlaceholder = Text("loadingPlaceholder", b.gameObject).gameObject;
        return b;
    }
}

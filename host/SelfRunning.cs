using I2.Loc;
using UnityEngine;

// the parts of the main scene that run by themselves: screen titles and labels, the menu's decoration, and the quick-game aid
public static partial class Scenes
{
    static void SelfRunning(MainMenuController m)
    {
        // the screen titles that have a term follow the language option
        Title(m.ModeSelectionScreenParent, "Menu/Play");
        Title(m.ModeSelectionTrainingScreenParent, "Menu/Practice");
        Title(m.OptionsScreenParent, "Menu/Options");

        // the join hints are translated when they first show
        foreach (GameObject hint in new[] { m.playerSelector.infoText.FreeForAll, m.playerSelector.infoText.Team })
        {
            OnStartTranslator t = Add<OnStartTranslator>(hint);
            t.dynamicText = hint.GetComponent<DynamicText>();
            t.term = hint.GetComponentInChildren<Localize>();
        }
        // in rain play the teams hold the two sides of the field; the two strings are inspector data the code doesn't tell,
        // taken to fit the English hint
        ReplaceLabelPartInRainMode rain = Add<ReplaceLabelPartInRainMode>(m.playerSelector.infoText.Team);
        rain.text = rain.GetComponent<DynamicText>();
        rain.replaceThis = "join a team";
        rain.replaceWithThis = "join a side";

        // the random map has no preview of its own; its labels show a question mark (inspector data the code doesn't tell)
        MapPresenter p = m.mapPresenter;
        foreach (DynamicTextAddon label in new[] { p.randomLabelNormal, p.randomLabelRain1, p.randomLabelRain2 })
        {
            SetTextOnStart s = Add<SetTextOnStart>(label.gameObject);
            s.textLabel = label.GetComponent<DynamicText>();
            s.textToSet = "?";
        }

        // a note on the options screen, kept the same size on screens of any height
        Add<FontSizeToScreenHeightModifier>(Make<UILabel>("postitText", m.OptionsScreenParent).gameObject);

        // behind the options: balls in player colours. Their start draws random numbers; behind the first screen they
        // would shift the seeded sequence that every game of the tests plays on. The speed is inspector data: a tenth of
        // the menu's 500 units of height a second
        BouncingBallController balls = Make<BouncingBallController>("bouncingBallController", m.OptionsScreenParent);
        balls.initialBall = Make<BouncingBall>("ball", balls.gameObject);
        balls.initialBall.speed = 50;
        Add<Rigidbody>(balls.initialBall.gameObject);
        Add<RageSpline>(Make<BouncingBallGraphic>("graphic", balls.initialBall.gameObject).gameObject);

        // behind the first screen: circles that grow in turn, the background circle
        GameObject first = m.FirstScreenParent;
        ColorCircleMaster circles = Make<ColorCircleMaster>("colorCircleMaster", first);
        circles.initialCircle = Make<ColorCircle>("circle", circles.gameObject);
        circles.initialCircle.colorCircleMaster = circles;
        Add<RageSpline>(circles.initialCircle.gameObject);
        Add<Rigidbody>(Make<RandomHighlightingActivator>("randomHighlightingActivator", first).gameObject);
        m.allMenuBackgroundCircles.Add(Add<MenuBackgroundCircleVertexAdjustment>(Spline("menuBackgroundCircle", first).gameObject));
        Make<ForceMeshCollider>("forceMeshCollider", first);

        // the mode strip's previews: a rail and a goal, drawn finer or coarser with the screen size
        ModeDescriptionController d = m.ModeSelectionGuardian.modeDescriptionController;
        MenuPreviewRail rail = Make<MenuPreviewRail>("MenuPreviewRail", d.gameObject);
        rail.mainCircle = Spline("mainCircle", rail.gameObject);
        rail.centerCircle = Spline("centerCircle", rail.gameObject);
        Add<PreviewGoalScale>(Spline("PreviewGoalScale", d.GoalPreview).gameObject);

        // --quick-game: a versus game needs one point per other player, and the next game counts down from 5
        MakeQuickGame quick = Make<MakeQuickGame>("makeQuickGame", null);
        quick.makeQuick = quickGame;
        quick.finalMessage = m.ScoreBoardVersus.scoreLabels.finalRestartMessage;
    }

    // a screen's title, in the current language
    static void Title(GameObject screen, string term)
    {
        DynamicTextTranslator t = Make<DynamicTextTranslator>("title", screen);
        t.text = Add<DynamicText>(t.gameObject);
        t.term = Term(term, t.gameObject);
    }
}

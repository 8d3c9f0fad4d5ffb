using UnityEngine;

// the level collection and the map select screen that shows a copy of it
public static partial class Scenes
{
    static readonly string[] mapNames = { "Classic", "Cross", "Ring", "Islands", "Bridges" };

    static void Maps(MainMenuController m)
    {
        MapManager mm = m.mapManager = Make<MapManager>("mapManager", null);
        mm.rainBorderWidth = 0.05f;
        mm.rainStuff = Go("rainStuff", mm.gameObject);
        mm.RainBorder = Go("RainBorder", mm.rainStuff);
        mm.RainBorderSpline = Add<RageSpline>(mm.RainBorder);
        mm.RainTriangles = Go("RainTriangles", mm.rainStuff);
        mm.RainTriangleTopGrey = Spline("RainTriangleTopGrey", mm.RainTriangles).gameObject;
        mm.RainTriangleBottomGrey = Spline("RainTriangleBottomGrey", mm.RainTriangles).gameObject;
        mm.PlayfieldBackground = Spline("PlayfieldBackground", mm.gameObject).gameObject;
        mm.PlayfieldBackgroundBorder = Spline("PlayfieldBackgroundBorder", mm.gameObject).gameObject;
        mm.blackBorder = Make<BlackBorder>("blackBorder", mm.gameObject);
        mm.blackBorder.blackBorderManipulator = Make<RageSplineManipulator>("blackBorderManipulator", mm.blackBorder.gameObject);
        mm.blackBorder.blackBorderManipulator.spline = Add<RageSpline>(mm.blackBorder.blackBorderManipulator.gameObject);
        for (int i = 0; i <= mapNames.Length; i++)
        {
            mm.allMaps.Add(Level(i < mapNames.Length ? mapNames[i] : "Random", i, mm.gameObject));
        }

        GameObject s = m.LevelSelectScreenParent = Go("LevelSelectScreenParent", m.theWholeMenu);
        MenuAnimationControllerUniversal a = m.mapSelectAnimationController = Animation("mapSelectAnimationController", s, s);
        FocusGuardianNormal g = m.MapSelectionGuardian = Guardian("MapSelectionGuardian", s, a);
        MapPresenter p = m.mapPresenter = Make<MapPresenter>("mapPresenter", s);
        p.FocusGuardian = g;
        p.originalMapManager = mm.gameObject;
        p.buttonLeft = Arrow("mapPresenter_buttonLeft", p.gameObject, true);
        p.buttonRight = Arrow("mapPresenter_buttonRight", p.gameObject, false);
        p.buttonLeft.isMapSelectButton = p.buttonRight.isMapSelectButton = true;
        p.buttonLeft.mapPresenter = p.buttonRight.mapPresenter = p;
        p.randomLabelNormal = Make<DynamicTextAddon>("randomLabelNormal", p.gameObject);
        p.randomLabelRain1 = Make<DynamicTextAddon>("randomLabelRain1", p.gameObject);
        p.randomLabelRain2 = Make<DynamicTextAddon>("randomLabelRain2", p.gameObject);
        foreach (DynamicTextAddon label in new[] { p.randomLabelNormal, p.randomLabelRain1, p.randomLabelRain2 })
        {
            Add<DynamicText>(label.gameObject);
        }
        g.possibleFocusHolders.Add(p);
        g.mapPresenter = p;
        g.isMapSelectScreen = true;
        g.nextButtonMover = Go("nextButtonMover", s);
        g.nextButtonMoverStandardPosition = new Vector3(0, -150, 0);
        g.nextButtonMoverPracticePosition = new Vector3(0, -100, 0);
        m.MapSelect_Next_Button = Button("MapSelect_Next_Button", g.nextButtonMover, g, "Map/Next").gameObject;
        g.modifierButton = Button("MapSelect_Modifier_Button", s, g, "Map/Modifiers");
        m.MapSelect_Modifier_Button = g.modifierButton.gameObject;
        m.MapSelect_Back_Button = Button("MapSelect_Back_Button", s, g, "Menu/Back").gameObject;
        Chain(g.possibleFocusHolders.ToArray());
        g.initialFocusHolder = g.possibleFocusHolders[1];
        g.backButton = m.MapSelect_Back_Button;
        g.reactToUserBackAction = true;

        a.mapNameDisplayNormal = p.mapNameDisplayNormal = NameDisplay("mapNameDisplayNormal", s, p);
        a.mapNameDisplayPractice = p.mapNameDisplayPractice = NameDisplay("mapNameDisplayPractice", s, p);
        a.mapAndModifierDisplay = Make<MapAndModifierDisplay>("mapAndModifierDisplay", s);
        a.mapAndModifierDisplay.distanceToLeftBorder = 20;
        a.mapNameDisplayNormal.transform.SetParent(a.mapAndModifierDisplay.transform, false);
        ModifierDisplay d = a.modifierDisplay = Make<ModifierDisplay>("modifierDisplay", a.mapAndModifierDisplay.gameObject);
        d.presetDisplay = Text("presetDisplay", d.gameObject);
        d.modifiedDisplay = Text("modifiedDisplay", d.gameObject).gameObject;
        d.NoModificationLabel = Term("Map/No Modifications", d.gameObject);

        MapSelectScoreTables t = a.mapSelectScoreTables = p.scoreTables = Make<MapSelectScoreTables>("mapSelectScoreTables", s);
        t.mapPresenter = p;
        t.table1 = Go("table1", t.gameObject);
        t.table2 = Go("table2", t.gameObject);
        t.seperationLineMover = Spline("seperationLineMover", t.gameObject).gameObject;
        t.seperationLineDistanceFromRightTable = 10;
        t.colorRelevantEntrys = true;
        t.normalEntryColor = new Color32(128, 128, 128, 255);
        t.relevantEntryColor = new Color32(0, 0, 0, 255);
        for (int i = 0; i < 12; i++)
        {
            t.playerLabels.Add(Text("playerLabel" + (i + 1), i < 6 ? t.table1 : t.table2));
            t.scoreLabels.Add(Text("scoreLabel" + (i + 1), i < 6 ? t.table1 : t.table2));
        }
    }

    // a level: its rails and the walls round the 80 x 40 field that the map zoom scales to the playfield
    static Map Level(string name, int order, GameObject parent)
    {
        Map map = Make<Map>(name, parent, false);
        Add<sizeControllerRainbowArena>(map.gameObject);
        map.nameIdentifier = name;
        map.mapName = Term("Maps/" + name, map.gameObject);
        map.RepresentsRandomMap = name == "Random";
        map.suitableForArenaPlay = map.suitableForTrailsPlay = map.suitableForRainPlay = map.suitableForGoalPlay = true;
        map.suitableForArenaPractice = map.suitableForTrailsPractice = map.suitableForRainPractice = true;
        map.arenaOrder = map.trailsOrder = map.rainOrder = map.goalOrder = order;
        map.rails = Go("rails", map.gameObject);
        for (int i = 0; i < order % 3 + 1; i++)
        {
            GameObject rail = Wall("rail" + (i + 1), map.rails, new Vector3(-20 + 20 * i, 10 - 10 * (order % 2), 0), new Vector3(12, 1, 100));
            Add<RailScript>(rail);
            Add<RageSpline>(Make<RailCenterGraphics>("RailCenterGraphics", rail).gameObject);
            Add<RageSpline>(Make<RailMaingraphics>("RailMaingraphics", rail).gameObject);
        }
        Wall("wallLeft", map.gameObject, new Vector3(-41, 0, 0), new Vector3(2, 44, 100));
        Wall("wallRight", map.gameObject, new Vector3(41, 0, 0), new Vector3(2, 44, 100));
        Wall("wallTop", map.gameObject, new Vector3(0, 21, 0), new Vector3(84, 2, 100));
        Wall("wallBottom", map.gameObject, new Vector3(0, -21, 0), new Vector3(84, 2, 100));
        return map;
    }

    static GameObject Wall(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        GameObject w = Go(name, parent);
        w.tag = "Wall";
        w.layer = WallLayer;
        w.transform.localPosition = position;
        Add<BoxCollider>(w).size = size;
        return w;
    }

    static MapNameDisplay NameDisplay(string name, GameObject parent, MapPresenter p)
    {
        MapNameDisplay d = Make<MapNameDisplay>(name, parent);
        d.mapPresenter = p;
        d.mapName = Add<DynamicText>(d.gameObject);
        return d;
    }

    // a spinner's arrow; its spline slides out when pressed
    static OptionCirclerButon Arrow(string name, GameObject parent, bool left)
    {
        OptionCirclerButon b = Make<OptionCirclerButon>(name, parent);
        b.isLeftButton = left;
        b.movingRagespline = Spline("movingRagespline", b.gameObject);
        return b;
    }
}

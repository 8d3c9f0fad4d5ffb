using System.Collections.Generic;
using UnityEngine;

// what plays a game: the controller with its spawners, circles and walls, the score board and the touch grid
public static partial class Scenes
{
    static void Game(MainMenuController m)
    {
        GameObject ui = Go("GameplayUI", null);
        UniversalGameController u = m.universalGameController = Make<UniversalGameController>("universalGameController", null, false);
        u.PauseGui = m.PauseGui;
        u.pauseButton = m.pauseButton;
        u.avatarCircleLeaderCenter = Circle("avatarCircleLeaderCenter", u.gameObject, CircleLeader.CircleCenterPosition.Middle);
        u.avatarCircleLeaderLeft = Circle("avatarCircleLeaderLeft", u.gameObject, CircleLeader.CircleCenterPosition.Left);
        u.avatarCircleLeaderRight = Circle("avatarCircleLeaderRight", u.gameObject, CircleLeader.CircleCenterPosition.Right);
        InkDroppletSpawnHandler ink = u.inkDroppletSpawnHandler = Make<InkDroppletSpawnHandler>("inkDroppletSpawnHandler", u.gameObject);
        ink.gameController = u;
        ink.circleLeader = Make<InkDroppletCircleLeader>("circleLeader", ink.gameObject);
        ink.circleLeader.spawnHandler = ink;
        ink.blastSpawnHandler = u.blastSpawnHandler = Make<BlastSpawnHandler>("blastSpawnHandler", u.gameObject);
        ink.numberOfDroppletsPlayArena = Counts(4, 2);
        ink.numberOfDroppletsPlayTrails = Counts(4, 2);
        ink.numberOfDroppletsPlayRain = Counts(6, 2);
        ink.numberOfDroppletsPracticeRain = Counts(6, 1);
        ink.numberOfDroppletsInArenaTrainingModeStartingAtZeroPlayers = Counts(3, 1);
        ink.numberOfDroppletsInTrailsTrainingModeStartingAtZeroPlayers = Counts(3, 1);
        u.startLengthsOfTrailsStartingAtZeroPlayers = Counts(0, 0);
        u.rainPointWallManager = RainWalls(u.gameObject);
        u.goalWallManager = GoalWalls(u.gameObject);

        StartCounterDynamic counter = u.startCountdownScript = Make<StartCounterDynamic>("startCountdownLabel", Go("startCountdownParent", ui));
        counter.textLabel = u.startCountdownLabel = Add<DynamicText>(counter.gameObject);
        counter.textAddon = u.startCountdownLabelAddon = Add<DynamicTextAddon>(counter.gameObject);
        counter.textLabelParent = counter.transform.parent.gameObject;
        counter.takePercentageOfPlayerCircleRadius = 0.5f;

        u.noTouchscreenBackground = m.noTouchscreenBackgroundManager = Make<NoTochscreenBackground>("noTouchscreenBackgroundManager", ui);
        u.teachPlayerToPauseByTouch = Make<TeachPlayerToPauseByTouch>("teachPlayerToPauseByTouch", ui);
        u.teachPlayerToPauseByTouch.fullMessage = Mover("fullMessage", u.teachPlayerToPauseByTouch.gameObject);
        Term("Game/Tap To Pause", Text("text", u.teachPlayerToPauseByTouch.fullMessage.gameObject).gameObject);
        u.teachPlayerToPauseByTouch.fullMessage.gameObject.SetActive(false);
        u.scoreBoard = m.ScoreBoardVersus = Board(u, m);

        MicroButtonManager touch = m.microButtonManager = Make<MicroButtonManager>("microButtonManager", null);
        m.gameplayCamera.TouchButtonPanel = touch.gameObject;
        touch.MicroButtonsParent = Go("MicroButtonsParent", touch.gameObject);
        touch.BigTouchButtonsParent = Go("BigTouchButtonsParent", touch.gameObject);
        MicroButton micro = touch.MicroTouchButtonOriginal = Add<MicroButton>(Engine.CreatePrefab("MicroTouchButtonOriginal"));
        micro.mover = Go("mover", micro.gameObject);
        micro.background = Spline("background", micro.mover);
        micro.button = Make<MicroButtonCollider>("button", micro.mover);
        micro.button.masterMicroButton = micro;
        // the touch grid lies on its own layer in the editor, which only touches reach; off, the game's physics never meets it
        Add<BoxCollider>(micro.button.gameObject).enabled = false;
        touch.bigTouchButtonOriginal = Add<BigTouchButton>(Engine.CreatePrefab("bigTouchButtonOriginal"));
        touch.bigTouchButtonOriginal.bigBackground = Spline("bigBackground", touch.bigTouchButtonOriginal.gameObject);
    }

    // entries for 0 to 12 players
    static List<int> Counts(int first, int step)
    {
        List<int> list = new List<int>();
        for (int i = 0; i <= 12; i++)
        {
            list.Add(first + step * i);
        }
        return list;
    }

    static CircleLeader Circle(string name, GameObject parent, CircleLeader.CircleCenterPosition position)
    {
        CircleLeader c = Make<CircleLeader>(name, parent);
        c.type = CircleLeader.CircleLeaderType.avatars;
        c.circleCenterPosition = position;
        return c;
    }

    static MoveInPlaceWithCurve Mover(string name, GameObject parent)
    {
        MoveInPlaceWithCurve mover = Make<MoveInPlaceWithCurve>(name, parent);
        mover.visiblePosition = Vector3.zero;
        mover.invisiblePosition = new Vector3(0, -600, 0);
        mover.movementCurve = Curve();
        return mover;
    }

    // five walls a side in rain play; the other side is a turned copy
    static RainPointWallManager RainWalls(GameObject parent)
    {
        RainPointWallManager r = Make<RainPointWallManager>("rainPointWallManager", parent, false);
        r.Team1WallParent = Go("Team1WallParent", r.gameObject).transform;
        r.originalTeam1Walls = new List<RainPointWall>();
        for (int i = 0; i < 5; i++)
        {
            RainPointWall w = Make<RainPointWall>("RainPointWall" + (i + 1), r.Team1WallParent.gameObject);
            w.transform.localPosition = new Vector3(-39, -16 + 8 * i, 0);
            w.graphics = Spline("graphics", w.gameObject);
            w.wallCollider = w.gameObject;
            w.tag = "Wall";
            Add<BoxCollider>(w.gameObject).size = new Vector3(1, 7, 100);
            w.isGoldenGoalWall = i == 2;
            r.originalTeam1Walls.Add(w);
        }
        return r;
    }

    // three goals a side in goal play
    static GoalWallManager GoalWalls(GameObject parent)
    {
        GoalWallManager g = Make<GoalWallManager>("goalWallManager", parent, false);
        g.Team1WallParent = Go("Team1WallParent", g.gameObject).transform;
        g.team1Walls = new List<GoalWall>();
        for (int i = 0; i < 3; i++)
        {
            GoalWall w = Make<GoalWall>("GoalWall" + (i + 1), g.Team1WallParent.gameObject);
            w.transform.localPosition = new Vector3(-38, -10 + 10 * i, 0);
            w.maxFadingZoom = 3;
            w.tag = "Wall";
            Spline("graphics", w.gameObject);
            Add<SphereCollider>(w.gameObject).radius = 3;
            g.team1Walls.Add(w);
        }
        return g;
    }

    // the score board: twelve labels made from one, two columns made from one, and its three messages
    static ScoreBoard Board(UniversalGameController u, MainMenuController m)
    {
        ScoreBoard board = Make<ScoreBoard>("ScoreBoardVersus", null);
        ScoreBoardScoreLabels s = board.scoreLabels = Make<ScoreBoardScoreLabels>("scoreLabels", board.gameObject);
        s.gameController = u;
        s.scoreLabelBackgroundWidth = 60;
        s.backgroundPanel = m.noTouchscreenBackgroundManager;

        FreeForAllScoreLabel label = Make<FreeForAllScoreLabel>("freeForAllScoreLabelPrefab", board.gameObject);
        GameObject bonus = Go("BonusScoreLabelParent", label.gameObject);
        Set(label, "BonusScoreLabelParent", bonus);
        Set(label, "BonusScoreNewPointsLabel", Text("BonusScoreNewPointsLabel", bonus));
        GameObject current = Go("CurrentScoreLabelParent", label.gameObject);
        Set(label, "CurrentScoreLabelParent", current);
        DynamicText score = Text("CurrentScoreDynamicText", current);
        Set(label, "CurrentScoreDynamicText", score);
        label.CurrentScoreDynamicTextAddon = Add<DynamicTextAddon>(score.gameObject);
        Set(label, "background", Spline("background", label.gameObject));
        Set(label, "rotationCurve", Curve());
        Set(label, "movementCurve", Curve());
        Set(label, "horizontalCurveMultiplyer", 20f);
        Set(label, "controller", s);
        Set(s, "freeForAllScoreLabelPrefab", label);
        Set(s, "scoreColumnBackgroundPrefab", Spline("scoreColumnBackgroundPrefab", board.gameObject).gameObject);
        ScoreBoardColumn column = Make<ScoreBoardColumn>("leftColumn", board.gameObject);
        column.controller = s;
        column.invisiblePosition = new Vector3(-600, 0, 0);
        column.appearingDuration = 0.5f;
        column.appearingCurve = Curve();
        Set(s, "leftColumn", column);

        ScoreBoardFinalMessage f = s.finalMessage = Make<ScoreBoardFinalMessage>("finalMessage", board.gameObject);
        f.controller = s;
        f.blastSpawnHandler = u.blastSpawnHandler;
        f.winnerParent = Make<RotateInPlaceWithCurve>("winnerParent", f.gameObject);
        f.winnerParent.rotationCurve = Curve();
        f.winnerName = Text("winnerName", f.winnerParent.gameObject);
        f.winnerBackground = Spline("winnerBackground", f.winnerParent.gameObject);
        f.secondLine = Text("secondLine", f.winnerParent.gameObject);
        f.bonusMessageParent = Mover("bonusMessageParent", f.gameObject);
        GameObject terms = Go("terms", f.gameObject);
        f.team1Name = Term("Score/Team 1", terms);
        f.team2Name = Term("Score/Team 2", terms);
        f.teamWinnerMessages = Terms(terms, "Score/Team Wins 1", "Score/Team Wins 2");
        f.versusWinnerMessages = Terms(terms, "Score/Player Wins 1", "Score/Player Wins 2");
        f.practiceScoreMessageSinglePlayer = Term("Score/Practice Single", terms);
        f.practiceScoreMessageSinglePlayerSinglePoint = Term("Score/Practice Single One Point", terms);
        f.practiceScoreMessageMultiPlayer = Term("Score/Practice Multi", terms);
        f.practiceScoreMessageMultiPlayerSinglePoint = Term("Score/Practice Multi One Point", terms);
        f.practiceOnlyOneMoreForTheRecord = Term("Score/One More For The Record", terms);
        f.practiceNoRecordSinglePlayer = Term("Score/No Record Single", terms);
        f.practiceNoRecordMultiPlayer = Term("Score/No Record Multi", terms);
        f.practiceNewRecord = Term("Score/New Record", terms);

        ScoreBoardPauseMessage p = s.finalRestartMessage = Make<ScoreBoardPauseMessage>("finalRestartMessage", board.gameObject);
        p.controller = s;
        p.PauseButton = m.pauseButton;
        p.blastSpawnHandler = u.blastSpawnHandler;
        p.moveInPlaceRestartCounter = Mover("moveInPlaceRestartCounter", p.gameObject);
        p.counterAddon = Make<DynamicTextAddon>("counterAddon", p.moveInPlaceRestartCounter.gameObject);
        Add<DynamicText>(p.counterAddon.gameObject);
        p.moveInPlaceTouchMessage = Mover("moveInPlaceTouchMessage", p.gameObject);
        p.touchMenuMessage = Go("touchMenuMessage", p.moveInPlaceTouchMessage.gameObject);
        p.touchMenuMessageText = Text("touchMenuMessageText", p.touchMenuMessage);
        Term("Score/Touch For Menu", p.touchMenuMessageText.gameObject);

        PointsToWinBarMessage w = s.pointsToWinMessage = Make<PointsToWinBarMessage>("pointsToWinMessage", board.gameObject);
        w.controller = s;
        w.rotateInPlaceEverything = Make<RotateInPlaceWithCurve>("rotateInPlaceEverything", w.gameObject);
        w.rotateInPlaceEverything.rotationCurve = Curve();
        w.message = Make<DynamicTextAddon>("message", w.rotateInPlaceEverything.gameObject);
        Add<DynamicText>(w.message.gameObject);
        w.normalMessageTerm = Term("Score/Points To Win", w.gameObject);
        w.onlyOneLeftTerm = Term("Score/One Point To Win", w.gameObject);
        w.tooCloseTooCallMessageTerm = Term("Score/Too Close To Call", w.gameObject);
        return board;
    }
}

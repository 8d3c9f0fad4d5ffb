/*
 * Runs one game session of a Unity arena game through a small state machine held in gamestate.
 * setupGame picks a set of rule flags for the chosen GameMode, takes pooled avatars, dropplets and
 * blasts from the global managers, and links each player's data to an avatar. startGame shows the
 * first scoreboard, and startCountdownForNewRound then leads to newRound. Each round moves from
 * respawning, a three-second countdown with the avatars circling, to running and back to
 * scoreBoard. Avatars and spawned objects report back through playerDied, AvatarIsStartingToDie,
 * inkDroppletActivated and allPointWallsGoneForTeam, and FixedUpdate reads the counters those
 * calls change. customStart must run before setupGame, because setupGame uses the countdown
 * scripts that customStart builds.
 */
using rails;
using UnityEngine;

using System;
using System.Collections.Generic;

public class UniversalGameController : MonoBehaviour
{

    /// <summary>
    /// Static so other code can read it without an instance. It is reset to 0 by setupGame, by
    /// newRound and at the moment respawning gives way to running. FixedUpdate advances it only
    /// while the state is running.
    /// </summary>
    public static float roundTimePassed = 0; 

    /// <summary>
    /// The current phase. FixedUpdate and Update branch on it, and the pause handlers move it into
    /// and out of restartingAfterPauseWithCountdown.
    /// </summary>
    public Gamestate gamestate = Gamestate.paused;

    /// <summary>
    /// Center is used when all avatars share one circle. Left and Right are used when
    /// differentSidesForTeams is set: team 0 circles on the left, all other avatars circle on the
    /// right.
    /// </summary>
    public CircleLeader avatarCircleLeaderCenter;
    public CircleLeader avatarCircleLeaderLeft;
    public CircleLeader avatarCircleLeaderRight;

    /// <summary>
    /// Assigned from GlobalData.getPlayers in setupGame. It is used to link avatars to players and
    /// by getNumberOfDeadPlayers.
    /// </summary>
    private List<PlayerData> players;

    /// <summary>
    /// Holds one avatar per human player. newRound reshuffles it, and in Arena and Trails play
    /// endRoundAndShowScoreboard sorts it so that index 0 is read as the leader.
    /// </summary>
    public List<PlayerAvatarScript> playerAvatars = new List<PlayerAvatarScript>();

    /// <summary>
    /// Holds the avatars still alive this round. newRound rebuilds it as a copy of playerAvatars,
    /// and playerTurnedInactive removes avatars from it. Only these avatars receive UpdateCustom
    /// and FixedUpdateCustom.
    /// </summary>
    protected List<PlayerAvatarScript> activeAvatars = new List<PlayerAvatarScript>();
    /// <summary>
    /// Collects the avatars removed from activeAvatars. It is cleared at the start of every round.
    /// </summary>
    public List<PlayerAvatarScript> inactiveAvatars = new List<PlayerAvatarScript>();

    /// <summary>
    /// Holds the black computer-controlled avatars used in practice modes. setupGame leaves it
    /// empty when evilAvatarsNeeded is false, so loops over it then do nothing. Deaths never remove
    /// an entry from it.
    /// </summary>
    public List<PlayerAvatarScript> evilAvatars = new List<PlayerAvatarScript>();

    /// <summary>
    /// Both pools are assigned in setupGame. Update and FixedUpdate use them without a null check,
    /// so setupGame must have run before this component updates.
    /// </summary>
    protected PrefabManager<InkDroppletScript> inkDroppletManager;
    protected PrefabManager<BlastScript> blastManager;

    /// <summary>
    /// Pools for human and evil avatars, fetched and fully deactivated in setupGame.
    /// </summary>
    protected PlayerAvatarManager avatarManager;
    protected PlayerAvatarManager evilAvatarManager;

    public RainPointWallManager rainPointWallManager;
    public InkDroppletSpawnHandler inkDroppletSpawnHandler;
    public BlastSpawnHandler blastSpawnHandler;

    /// <summary>
    /// Stays false until the first newRound. It gates the per-step avatar updates and the round-end
    /// call in FixedUpdate.
    /// </summary>
    private bool firstRoundStarted = false;

    /// <summary>
    /// Set by allPointWallsGoneForTeam. While running, FixedUpdate ends the round when it is set
    /// and then clears it. A second wall-loss report arriving before that clear turns the result
    /// into a draw.
    /// </summary>
    private bool teamRoundWinnerDeterminedThisFrame = false;

    /// <summary>
    /// Counts deaths since the last fixed step. In free-for-all, each survivor gains this many
    /// points and the count is then reset. Example: two deaths in one step with three survivors
    /// gives each survivor +2.
    /// </summary>
    private int playersDiedThisFrame;
    /// <summary>
    /// Passed to the dropplet spawn handler on every death.
    /// </summary>
    private int playersDiedThisRound;
    /// <summary>
    /// Counts AvatarIsStartingToDie calls this round. RoundIsDecided, PlayersLeftAlive and the
    /// last-to-die record all read it.
    /// </summary>
    private int playersStartedDyingThisRound;

    /// <summary>
    /// Set to the avatar count minus one, so the death that leaves a single survivor is the one
    /// that can play the final destruction sound.
    /// </summary>
    private int playerDeathSoundsPlayedThisRound;
    private int playerDeathSoundsUntilFinal;

    /// <summary>
    /// Taken from the current map in setupGame and passed to both spawn handlers.
    /// </summary>
    private Bounds levelBounds;

    /// <summary>
    /// Both values drive the wait between the scoreboard and the next round. FixedUpdate adds to
    /// the elapsed value until it passes the target.
    /// </summary>
    private float timeUntilNewRound;
    private float timePassedWaitingForNewRound;

    /// <summary>
    /// The center countdown label. setupGameStartCounter clones it to make the left and right
    /// labels.
    /// </summary>
    public DynamicText startCountdownLabel;
    public DynamicTextAddon startCountdownLabelAddon;

    /// <summary>
    /// Team-colored copies of the center label, placed at the same local position.
    /// </summary>
    private DynamicTextAddon leftCountdownLabelAddon;
    private DynamicTextAddon rightCountdownLabelAddon;

    /// <summary>
    /// The labels used this game: left and right in Rain modes, center otherwise. Every countdown
    /// show, hide and text update loops over this list.
    /// </summary>
    private List<DynamicTextAddon> currentlyUsedCountdownLabels;

    public StartCounterDynamic startCountdownScript;
    /// <summary>
    /// Holds the left, right and center counters, in that order. setupGame calls
    /// initializeForNewGame on each one.
    /// </summary>
    private List<StartCounterDynamic> startCountdownScripts;

    /// <summary>
    /// The number shown during the respawn countdown. It steps 3, 2, 1 at spawn times of 1 s and 2
    /// s.
    /// </summary>
    private int startCountdownValue;
    /// <summary>
    /// Seconds left in the resume-after-pause countdown, as a float. It starts at the start value
    /// plus one, so its integer part first drops to the start value itself.
    /// </summary>
    private float currentCountdownPauseResume; 
    /// <summary>
    /// The number the resume countdown starts showing, 3 by default.
    /// </summary>
    public int countdownPauseResumeStartValue = 3;

    public ScoreBoard scoreBoard;

    public bool mayCountDown = false;

    /// <summary>
    /// Set by allPointWallsGoneForTeam and read in endRoundAndShowScoreboard. Teams.none marks no
    /// winner or a draw.
    /// </summary>
    private Teams teamRoundWinner = Teams.none;
   

    public GameObject PauseGui;
    public GameObject pauseButton;

    public SteamStatsAndAchievements steamStatsAndAchievements;


    /// <summary>
    /// Number of activated ink dropplets that must already exist when the first death happens for
    /// the team effort achievement.
    /// </summary>
    private int numberOfActivatedDroppletsToAwardTeamEffort = 50;

    /// <summary>
    /// One option collection per play mode. IsAnyModificationActive checks only the collection for
    /// the current mode.
    /// </summary>
    public OptionCirclerCollection arenaOptionCirclers;
    public OptionCirclerCollection trailsOptionCirclers;
    public OptionCirclerCollection rainOptionCirclers;
    public OptionCirclerCollection multiballOptionCirclers;

    /// <summary>
    /// A copy of GlobalData.GameMode taken in setupGame. Some checks read GlobalData.GameMode
    /// directly, and both agree unless the global value changes during a game.
    /// </summary>
    private GameMode currentGameMode;

    /// <summary>
    /// When true, evil avatars are created, circled, updated and released along with the players.
    /// </summary>
    protected bool evilAvatarsNeeded;
    protected int numberOfEvilAvatars;

    /// <summary>
    /// Team play gives each member of the winning team a point at round end. Free-for-all gives
    /// survivors points for each death.
    /// </summary>
    private bool teamPlayMode;
    private bool freeForAllPlayMode;
    
    /// <summary>
    /// Set from Time.time in newRound, so a time measured from it includes the three-second spawn
    /// phase.
    /// </summary>
    protected float roundStartTime;
    protected float spawnTimePassed;
    protected float finalTime;
    protected bool timeIsHighScore;

   

    /// <summary>
    /// In practice modes the round score is the number of dropplets activated. FixedUpdate or
    /// allPointWallsGoneForTeam copies that number into every player's Score.
    /// </summary>
    private bool activatedDroppletsIsHighScore;
    private int droppletsActivatedThisRound;

    /// <summary>
    /// Only TrailsPractice sets this. The round score is then the longest follower chain any active
    /// avatar reached during the round.
    /// </summary>
    private bool lengthOfTailsIsScore;
    private int lengthOfTailsMaxThisRound;


    public List<int> startLengthsOfTrailsStartingAtZeroPlayers = new List<int>();
    /// <summary>
    /// How many dropplets each avatar starts with in TrailsPlay. setupGame sets it to 0, and at 0
    /// newRound spawns no starting trail.
    /// </summary>
    private int startLengthOfTrailsTail;
    /// <summary>
    /// The round ends when the active count is at or below this value and at least one avatar has
    /// dropped out. ArenaPlay uses 1, so the last survivor ends the round. Practice uses 0, so the
    /// round ends only when everyone is out.
    /// </summary>
    protected int numberOfPlayersToEndRound;

    private bool footballMode = true;
    private bool differentSidesForTeams;
    /// <summary>
    /// Enables the rain point-wall manager and its per-step update.
    /// </summary>
    private bool rainPointWallsPresent;

    public GoalWallManager goalWallManager;

    /// <summary>
    /// Only GoalPractice sets this. Goals scored by friendly shots are then counted as the round
    /// score.
    /// </summary>
    private bool goalsAreHighScore;
    private int goalsScoredInTraining;

    /// <summary>
    /// Reset to null each round. It is set only when the start-dying count reaches the avatar
    /// count, so it records the avatar that died last.
    /// </summary>
    private static PlayerAvatarScript lastPlayerToDieThisRound;

    public static PlayerAvatarScript LastPlayerToDieThisRound
    {
        get
        {
            return lastPlayerToDieThisRound;
        }
    }


    public TeachPlayerToPauseByTouch teachPlayerToPauseByTouch;


    /// <summary>
    /// When a winner is shown and this is true, the global color scores are updated from the
    /// players' results.
    /// </summary>
    private bool versusModeWithKills;

    /// <summary>
    /// Static, read in setupGame and RoundIsDecided. It makes practice rounds end at the first
    /// death.
    /// </summary>
    public static bool endTrainingAfterFirstDeath = false;

    public NoTochscreenBackground noTouchscreenBackground;

    
    /// <summary>
    /// Assigned in customStart, so Instance returns null until then.
    /// </summary>
    private static UniversalGameController instance;

    

    public static UniversalGameController Instance
    {
        get
        {
            return instance;
        }
    }

    

    /// <summary>
    /// Registers this object as the singleton, initializes both spawn handlers and builds the
    /// countdown labels. It must run once before setupGame, which loops over the countdown scripts
    /// created here.
    /// </summary>
    public void customStart()
    {
        instance = this;
        inkDroppletSpawnHandler.customStart();
        blastSpawnHandler.customStart();
        setupGameStartCounter();
    }

    /// <summary>
    /// Clones the center countdown label twice. The left clone takes the first team color and the
    /// right clone the second, so at least two team colors must exist. Each clone takes the
    /// original's parent, scale and local position, so the three labels overlap, and all three
    /// counters start hidden.
    /// </summary>
    private void setupGameStartCounter()
    {
        List<ColorContainer> colorContainers = GlobalColors.getTeamColorsCopy();
        GameObject leftCountdown = Instantiate(startCountdownLabel.gameObject);
        // The parent is set first so the local scale and position copied next are relative to the
        // same parent as the original.
        leftCountdown.transform.parent = startCountdownLabel.transform.parent;
        leftCountdown.transform.localScale = startCountdownLabel.transform.localScale;
        leftCountdown.transform.localPosition = startCountdownLabel.transform.localPosition;
        leftCountdownLabelAddon = leftCountdown.GetComponent<DynamicTextAddon>();
        leftCountdownLabelAddon.setColor(colorContainers[0].Color);

        GameObject rightCountdown = Instantiate(startCountdownLabel.gameObject);
        rightCountdown.transform.parent = startCountdownLabel.transform.parent;
        rightCountdown.transform.localScale = startCountdownLabel.transform.localScale;
        rightCountdown.transform.localPosition = startCountdownLabel.transform.localPosition;
        rightCountdownLabelAddon = rightCountdown.GetComponent<DynamicTextAddon>();
        rightCountdownLabelAddon.setColor(colorContainers[1].Color);


        startCountdownScripts = new List<StartCounterDynamic>();
        StartCounterDynamic leftCountdownScript = leftCountdownLabelAddon.gameObject.GetComponent<StartCounterDynamic>();
        leftCountdownScript.position = StartCounterDynamic.CountdownPosition.left;
        startCountdownScripts.Add(leftCountdownScript);
        StartCounterDynamic rightCountdownScript = rightCountdownLabelAddon.gameObject.GetComponent<StartCounterDynamic>();
        rightCountdownScript.position = StartCounterDynamic.CountdownPosition.right;
        startCountdownScripts.Add(rightCountdownScript);
        // The center counter goes last, after the two clones.
        startCountdownScripts.Add(startCountdownScript);
        startCountdownScript.position = StartCounterDynamic.CountdownPosition.center;
        
        // All counters stay hidden until the first round countdown turns on the labels in use.
        for (int i = 0; i < startCountdownScripts.Count; i++)
        {
            startCountdownScripts[i].gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Returns true only when the active count equals GlobalData.maximumNumberOfPlayers, the game
    /// is in a moving state, and every avatar in playerAvatars reports IsGrinding. The first avatar
    /// that is not grinding makes it return false.
    /// </summary>
    internal bool All12PlayersOrbiting()
    {
        if ((activeAvatars.Count == GlobalData.maximumNumberOfPlayers) && GameIsRunningPlayersAreMoving())
        {
            foreach (PlayerAvatarScript avatar in playerAvatars)
            {
                if (!avatar.playerBody.IsGrinding()) return false;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The four states in which avatars move. Paused and both resume-after-pause states are left
    /// out.
    /// </summary>
    private bool GameIsRunningPlayersAreMoving()
    {
        return (gamestate == Gamestate.respawning) || (gamestate == Gamestate.running) || (gamestate == Gamestate.scoreBoard) || (gamestate == Gamestate.scoreboardWaitingForCountdown);
    }
    /// <summary>
    /// Prepares a whole game: resets per-game state, picks the rule flags for the mode, chooses the
    /// countdown labels, then sets up the scoreboard, map, pools, avatars and mode-specific walls.
    /// A mode that matches no branch keeps the flag values from the previous game.
    /// </summary>
    public void setupGame()
    {
        droppletsActivatedThisRound = 0;
        firstRoundStarted = false;
        gamestate = Gamestate.paused;

        roundTimePassed = 0f;

        playerAvatars = new List<PlayerAvatarScript>();
        activeAvatars = new List<PlayerAvatarScript>();
        inactiveAvatars = new List<PlayerAvatarScript>();
        evilAvatars = new List<PlayerAvatarScript>();

        // The mode branches below read this copy, while later checks in this method read
        // GlobalData.GameMode. The two are equal at this point.
        currentGameMode = GlobalData.GameMode;


        if (currentGameMode == GameMode.ArenaPlay)
        {
            evilAvatarsNeeded = false;
            timeIsHighScore = false;
            activatedDroppletsIsHighScore = false;
            goalsAreHighScore = false;
            lengthOfTailsIsScore = false;
            numberOfPlayersToEndRound = 1;

            teamPlayMode = false;
            freeForAllPlayMode = true;
            rainPointWallsPresent = false;
            differentSidesForTeams = false;
            footballMode = false;
            versusModeWithKills = true;
        }
        else if (currentGameMode == GameMode.ArenaPractice)
        {
            evilAvatarsNeeded = true;
            timeIsHighScore = false;
            activatedDroppletsIsHighScore = true;
            goalsAreHighScore = false;
            lengthOfTailsIsScore = false;
            teamPlayMode = false;
            freeForAllPlayMode = false;
            
            // With this flag, the round ends once only one fewer avatar than the player count
            // remains. Example: 3 players gives 2, so the first death ends the round. With 1
            // player it gives 0, the same as the default.
            if (endTrainingAfterFirstDeath)
            {
                numberOfPlayersToEndRound = GlobalData.getPlayers().Count - 1;
            }
            else
            {
                numberOfPlayersToEndRound = 0;
            }
            
            rainPointWallsPresent = false;
            differentSidesForTeams = false;
            footballMode = false;
            versusModeWithKills = false;
        }
        else if (currentGameMode == GameMode.TrailsPlay)
        {
            evilAvatarsNeeded = false;
            timeIsHighScore = false;
            activatedDroppletsIsHighScore = false;
            goalsAreHighScore = false;
            lengthOfTailsIsScore = false;
            teamPlayMode = false;
            freeForAllPlayMode = true;
            numberOfPlayersToEndRound = 1;
            
            rainPointWallsPresent = false;
            differentSidesForTeams = false;
            footballMode = false;
            versusModeWithKills = true;
        }
        else if (currentGameMode == GameMode.TrailsPractice)
        {
            evilAvatarsNeeded = true;
            timeIsHighScore = false;
            activatedDroppletsIsHighScore = true;
            goalsAreHighScore = false;
            lengthOfTailsIsScore = true;
            teamPlayMode = false;
            freeForAllPlayMode = false;

            if (endTrainingAfterFirstDeath)
            {
                numberOfPlayersToEndRound = GlobalData.getPlayers().Count - 1;
            }
            else
            {
                numberOfPlayersToEndRound = 0;
            }

            rainPointWallsPresent = false;
            differentSidesForTeams = false;
            footballMode = false;
            versusModeWithKills = false;
        }
        else if(currentGameMode == GameMode.RainPlay)
        {
            evilAvatarsNeeded = false;
            timeIsHighScore = false;
            activatedDroppletsIsHighScore = false;
            goalsAreHighScore = false;
            lengthOfTailsIsScore = false;
            teamPlayMode = true;
            freeForAllPlayMode = false;
            // Rain play never ends a round by deaths. The round ends when allPointWallsGoneForTeam
            // reports a losing team.
            numberOfPlayersToEndRound = 0;
            
            rainPointWallsPresent = true;
            differentSidesForTeams = true;
            footballMode = false;
            versusModeWithKills = false;
        }
        else if (currentGameMode == GameMode.RainPractice)
        {
            evilAvatarsNeeded = true;
            timeIsHighScore = false;
            activatedDroppletsIsHighScore = true;
            goalsAreHighScore = false;
            lengthOfTailsIsScore = false;
            teamPlayMode = false;
            freeForAllPlayMode = false;
            numberOfPlayersToEndRound = 0;
           
            rainPointWallsPresent = true;
            differentSidesForTeams = true;
            footballMode = false;
            versusModeWithKills = false;
        }
        else if (GlobalData.GameMode == GameMode.GoalPlay)
        {
            evilAvatarsNeeded = false;
            timeIsHighScore = false;
            activatedDroppletsIsHighScore = false;
            goalsAreHighScore = false;
            lengthOfTailsIsScore = false;
            teamPlayMode = true;
            freeForAllPlayMode = false;
            numberOfPlayersToEndRound = 0;
           
            rainPointWallsPresent = false;
            differentSidesForTeams = false;
            footballMode = true;
            versusModeWithKills = false;
        }
        else if (GlobalData.GameMode == GameMode.GoalPractice)
        {

            evilAvatarsNeeded = true;
            timeIsHighScore = false;
            activatedDroppletsIsHighScore = false;
            goalsAreHighScore = true;
            lengthOfTailsIsScore = false;
            teamPlayMode = false;
            freeForAllPlayMode = false;
            numberOfPlayersToEndRound = 0;
            
            rainPointWallsPresent = false;
            differentSidesForTeams = false;
            footballMode = true;
            versusModeWithKills = false;
        }


        // Read once per game. It sizes the evil avatar list and the right-hand or center circle.
        numberOfEvilAvatars = GlobalData.getNumberOfEvilAvatars();

        for (int i = 0; i < startCountdownScripts.Count; i++)
        {
            startCountdownScripts[i].initializeForNewGame();
        }




        // Rain modes count down on the two team sides, and other modes use the center label. All
        // three labels are hidden here, and newRound shows the chosen ones.
        currentlyUsedCountdownLabels = new List<DynamicTextAddon>();
        if ((GlobalData.GameMode == GameMode.RainPlay) || (GlobalData.GameMode == GameMode.RainPractice))
        {
            currentlyUsedCountdownLabels.Add(leftCountdownLabelAddon);
            currentlyUsedCountdownLabels.Add(rightCountdownLabelAddon);

            leftCountdownLabelAddon.gameObject.SetActive(false);
            rightCountdownLabelAddon.gameObject.SetActive(false);
            startCountdownLabelAddon.gameObject.SetActive(false);
        }
        else
        {
            currentlyUsedCountdownLabels.Add(startCountdownLabelAddon);
            
            leftCountdownLabelAddon.gameObject.SetActive(false);
            rightCountdownLabelAddon.gameObject.SetActive(false);
            startCountdownLabelAddon.gameObject.SetActive(false);
        }


        // In practice the right side belongs to the black evil team. RainPlay sets the second team
        // color again because an earlier practice game may have left the label black.
        if (GlobalData.GameMode == GameMode.RainPractice)
        {
            rightCountdownLabelAddon.setColor(GlobalColors.Black.Color);
        }
        else if (GlobalData.GameMode == GameMode.RainPlay)
        {
            rightCountdownLabelAddon.setColor(GlobalColors.getTeamColorsCopy()[1].Color);
        }

        scoreBoard.newGame();

        MapManager.Instance.getAndSetupMap(GlobalData.getChosenMapIdentifier());

        // Deactivates pooled objects left over from an earlier game before anything is spawned
        // again.
        inkDroppletManager = GlobalPrefabManager.getInkDroppletManager();
        inkDroppletManager.deactivateAllObjects();

        blastManager = GlobalPrefabManager.getBlastManager();
        blastManager.deactivateAllObjects();

        avatarManager = GlobalPrefabManager.getPlayerAvatarManager();
        avatarManager.deactivateAllAvatars();

        evilAvatarManager = GlobalPrefabManager.getEvilPlayerAvatarManager();
        evilAvatarManager.deactivateAllAvatars();

        players = GlobalData.getPlayers();
        levelBounds = GlobalData.getCurrentMapBounds();

        // With split sides, the left circle is sized for Team1 and the right circle for the evil
        // avatars or Team2. Otherwise one center circle is sized for players plus evil avatars.
        if (differentSidesForTeams)
        {
            avatarCircleLeaderLeft.newGame(GlobalData.Team1.getMembers().Count);
            if (evilAvatarsNeeded)
            {
                avatarCircleLeaderRight.newGame(GlobalData.getNumberOfEvilAvatars());
            }
            else
            {
                avatarCircleLeaderRight.newGame(GlobalData.Team2.getMembers().Count);
            }
        }
        else
        {
            avatarCircleLeaderCenter.newGame(GlobalData.getCurrentNumberOfPlayersAndEvilAvatars());
        }

        // Takes the pooled avatar that matches each player's color and links the two both ways, so
        // the player can find its avatar and the avatar its player.
        for (int i = 0; i < players.Count; i++)
        {
            PlayerAvatarScript newAvatar = avatarManager.getPlayerAvatarForColor(players[i].Color);
            newAvatar.setGameController(this);
            newAvatar.SetupForNewGame();
            newAvatar.setPlayer(players[i]);
            players[i].Avatar = newAvatar;
            playerAvatars.Add(newAvatar);
        }

        if (evilAvatarsNeeded)
        {
            evilAvatars = new List<PlayerAvatarScript>();

            // Evil avatars share one black TeamInGame, created as team2 with its boolean argument
            // set to true. Each evil avatar gets its own PlayerData whose number is i + 100.
            TeamInGame blackTeam = new TeamInGame(Teams.team2,GlobalColors.Black, true);
            // Takes the first numberOfEvilAvatars entries of the pool's copy, so the pool must
            // hold at least that many.
            List<PlayerAvatarScript> evilAvatarsPrefabCopy = evilAvatarManager.getPlayerAvatarsCopy();
            for (int i = 0; i < numberOfEvilAvatars; i++)
            {
                evilAvatars.Add(evilAvatarsPrefabCopy[i]);
                evilAvatars[i].setGameController(this);
                evilAvatars[i].setPlayer(new PlayerData(null, GlobalColors.Black,i + 100, blackTeam));
            }
            // Replaces Team2 globally with the black team, so the wall managers set up below
            // receive it as the second team.
            GlobalData.setTeams(GlobalData.Team1, blackTeam);
        }

        if (rainPointWallsPresent)
        {
            rainPointWallManager.gameObject.SetActive(true);
            rainPointWallManager.initializeForNewGame(GlobalData.Team1, GlobalData.Team2, this);
        }
        else
        {
            rainPointWallManager.gameObject.SetActive(false);
        }

        // The spawn handlers receive the pools and bounds prepared above, so this call must come
        // after them.
        inkDroppletSpawnHandler.newGame(this.inkDroppletManager, this.levelBounds);
        blastSpawnHandler.newGame(this.blastManager, this.levelBounds);

        if (footballMode)
        {
            goalWallManager.gameObject.SetActive(true);
            goalWallManager.initializeForNewGame(GlobalData.Team1, GlobalData.Team2, this);
        }
        else
        {
            goalWallManager.gameObject.SetActive(false);
        }

        startLengthOfTrailsTail = 0;
    }

    /// <summary>
    /// Shows the opening scoreboard. Passing true skips round points, achievements and the
    /// persistence of a winner, and triggers the pause-by-touch hint.
    /// </summary>
    public void startGame()
    {
        endRoundAndShowScoreboard(true);
    }

    /// <summary>
    /// Switches to waiting. FixedUpdate calls newRound once more than timeUntilCountdown seconds
    /// have passed and the pause hint is not showing.
    /// </summary>
    public void startCountdownForNewRound(float timeUntilCountdown)
    {
        timeUntilNewRound = timeUntilCountdown;
        gamestate = Gamestate.scoreboardWaitingForCountdown;
        timePassedWaitingForNewRound = 0;
    }

    /// <summary>
    /// Starts a round: resets round counters, shuffles the avatars, shows "3" on the countdown
    /// labels, attaches every avatar to its circle leader, seeds the starting trails in TrailsPlay
    /// and enters respawning.
    /// </summary>
    public void newRound()
    {

        lastPlayerToDieThisRound = null;
        firstRoundStarted = true;
        mayCountDown = true;
        teamRoundWinner = Teams.none;
        teamRoundWinnerDeterminedThisFrame = false;
        playersDiedThisFrame = 0;
        playersDiedThisRound = 0;
        playersStartedDyingThisRound = 0;
        playerDeathSoundsPlayedThisRound = 0;
        // Example: with 4 avatars this is 3, so the third death, which leaves one survivor, can
        // use the final destruction sound.
        playerDeathSoundsUntilFinal = playerAvatars.Count - 1;

        // A new order each round changes the avatars' order in the circle and the order of
        // FixedUpdate calls.
        playerAvatars = ExtensionMethods.ShuffleList(playerAvatars);
          
        roundStartTime = Time.time;
        
        spawnTimePassed = 0;
        roundTimePassed = 0;
        startCountdownValue = 3;
        for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
        {
            currentlyUsedCountdownLabels[i].gameObject.SetActive(true);
            currentlyUsedCountdownLabels[i].setText(startCountdownValue.ToString());
        }
        AudioManager.Instance.GameStartCountdownUpdated(startCountdownValue, true, false);
        
        
        // Picks a random direction of -1 or 1. The left and right circles turn in opposite
        // directions, and the right leader is assumed to be set whenever the left one is.
        if (avatarCircleLeaderCenter != null)
        {
            avatarCircleLeaderCenter.reset(MathHelper.minusOneOrOne());
        }
        if (avatarCircleLeaderLeft != null)
        {
            int direction = MathHelper.minusOneOrOne();
            avatarCircleLeaderLeft.reset(direction);
            avatarCircleLeaderRight.reset(-direction);
        }

        for (int i = 0; i < playerAvatars.Count; i++)
        {
            playerAvatars[i].gameObject.SetActive(true);
            playerAvatars[i].Player.ScoreGainedThisRound = 0;
            // With split sides, team number 0 goes to the left circle and every other team to the
            // right circle.
            if (differentSidesForTeams)
            {
                if (playerAvatars[i].Player.Team.TeamNumber == 0)
                {
                    avatarCircleLeaderLeft.followInCircle(playerAvatars[i].playerBody);
                }
                else
                {
                    avatarCircleLeaderRight.followInCircle(playerAvatars[i].playerBody);
                }
            }
            else
            {
                avatarCircleLeaderCenter.followInCircle(playerAvatars[i].playerBody);
            }
            playerAvatars[i].slowMovementStartAndReset();
        }

        inactiveAvatars.Clear();
        // A copy, so removing dead avatars from activeAvatars leaves playerAvatars whole.
        activeAvatars = new List<PlayerAvatarScript>(playerAvatars);

        if (evilAvatarsNeeded)
        {
            for (int i = 0; i < evilAvatars.Count; i++)
            {
                evilAvatars[i].gameObject.SetActive(true);
                // Evil avatars always join the right circle with split sides, or the center circle
                // otherwise.
                if (differentSidesForTeams)
                {
                    avatarCircleLeaderRight.followInCircle(evilAvatars[i].playerBody);
                }
                else
                {
                    avatarCircleLeaderCenter.followInCircle(evilAvatars[i].playerBody);
                }
                evilAvatars[i].slowMovementStartAndReset();
            }
        }

        inkDroppletSpawnHandler.newRound();
        blastSpawnHandler.newRound();

        // Each active avatar, and each evil avatar if present, gets startLengthOfTrailsTail
        // freshly spawned dropplets as followers.
        if (GlobalData.GameMode == GameMode.TrailsPlay)
        {
            for (int i = 0; i < activeAvatars.Count; i++)
            {
                for (int j = 0; j < startLengthOfTrailsTail; j++)
                {
                    InkDroppletScript dropplet = inkDroppletSpawnHandler.spawnInkDropplet(true);
                    dropplet.followNewAvatar(activeAvatars[i], false, true,false, false, false);
                }
            }
            if (evilAvatarsNeeded)
            {
                for (int i = 0; i < evilAvatars.Count; i++)
                {
                    for (int j = 0; j < startLengthOfTrailsTail; j++)
                    {
                        InkDroppletScript dropplet = inkDroppletSpawnHandler.spawnInkDropplet(true);
                        dropplet.followNewAvatar(evilAvatars[i], false, true, false, false, true);
                    }
                }
            }
        }

        
        // FixedUpdate now adds to spawnTimePassed and runs the 3-2-1 countdown.
        gamestate = Gamestate.respawning;

        if (goalsAreHighScore)
        {
            goalsScoredInTraining = 0;
        }

        if (lengthOfTailsIsScore)
        {
            lengthOfTailsMaxThisRound = 0;
        }

        if (activatedDroppletsIsHighScore)
        {
            droppletsActivatedThisRound = 0;
        }



    }

    /// <summary>
    /// Runs one fixed step in a set order: advance timers, run the respawn countdown, move the
    /// circles, step the avatars, handle the wait for a new round, step spawners and pools, score
    /// free-for-all deaths, check round end, then update single-player achievement values. In
    /// FixedUpdate, Time.deltaTime returns the fixed step length.
    /// </summary>
    public void FixedUpdate()
    {

        if (gamestate == Gamestate.respawning)
        {
            spawnTimePassed += Time.deltaTime;
        }
        else if (gamestate == Gamestate.running)
        {
            roundTimePassed += Time.deltaTime;
        }


        // At more than 3 s of spawn time, the labels and scoreboard are hidden and every avatar is
        // released from its start position. Before that, the label drops from 3 to 2 after 1 s and
        // from 2 to 1 after 2 s.
        if (gamestate == Gamestate.respawning)
        {
            // in demo mode the circle-stay key keeps the avatars circling until it is pressed again
            if (spawnTimePassed > 3f && !DemoMode.ForceCircleStay())
            {
                // The running time starts from zero at the moment of release.
                roundTimePassed = 0;

                for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
                {
                    currentlyUsedCountdownLabels[i].gameObject.SetActive(false);
                }
                AudioManager.Instance.GameStartCountdownUpdated(0, false, true);
                scoreBoard.gameObject.SetActive(false);
                for (int i = 0; i < activeAvatars.Count; i++)
                {
                    activeAvatars[i].playerBody.releaseFromStartingPosition();
                }
                // Runs even when evilAvatarsNeeded is false, because the list is then empty.
                for (int i = 0; i < evilAvatars.Count; i++)
                {
                    evilAvatars[i].playerBody.releaseFromStartingPosition();
                }
                gamestate = Gamestate.running;

            }
            else
            {
                // The audio call receives the value being replaced. Example: at spawnTimePassed
                // 1.02, the audio gets 3 and the label becomes "2".
                if (startCountdownValue > 2 && spawnTimePassed > 1f)
                {
                    AudioManager.Instance.GameStartCountdownUpdated(startCountdownValue, false, false);
                    startCountdownValue = 2;
                    for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
                    {
                        currentlyUsedCountdownLabels[i].setText(startCountdownValue.ToString());
                    }
                }
                if (startCountdownValue > 1 && spawnTimePassed > 2f)
                {
                    AudioManager.Instance.GameStartCountdownUpdated(startCountdownValue, false, false);
                    startCountdownValue = 1;
                    for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
                    {
                        currentlyUsedCountdownLabels[i].setText(startCountdownValue.ToString());
                    }
                }
            }
        }

        // The circles move only during respawning. A release earlier in this same step already
        // stops them.
        if (gamestate == Gamestate.respawning)
        {
            if (differentSidesForTeams)
            {
                avatarCircleLeaderLeft.updatePosition();
                avatarCircleLeaderRight.updatePosition();
            }
            else
            {
                avatarCircleLeaderCenter.updatePosition();
            }
        }


        // Only active avatars are stepped, so dead ones freeze until newRound reactivates them.
        if (firstRoundStarted)
        {
            for (int i = 0; i < activeAvatars.Count; i++)
            {
                activeAvatars[i].FixedUpdateCustom();
            }
            if (evilAvatarsNeeded)
            {
                for (int i = 0; i < evilAvatars.Count; i++)
                {
                    
                    evilAvatars[i].FixedUpdateCustom();
                }
            }
        }

        if (gamestate == Gamestate.scoreboardWaitingForCountdown)
        {

            // The wait also pauses while the pause-by-touch hint is shown.
            if (!teachPlayerToPauseByTouch.IsShowing() && timePassedWaitingForNewRound > timeUntilNewRound)
            {

                newRound();
            }
            else
            {
                timePassedWaitingForNewRound += Time.deltaTime;
            }
        }



        if (gamestate == Gamestate.running || gamestate == Gamestate.respawning || gamestate == Gamestate.scoreBoard || gamestate == Gamestate.scoreboardWaitingForCountdown)
        {
            blastSpawnHandler.FixedUpdateCustom();
            inkDroppletSpawnHandler.FixedUpdateCustom();            
        }
        // The pools are stepped in every state, including paused.
        blastManager.FixedUpdateObjectsCustom();
        inkDroppletManager.FixedUpdateObjectsCustom();
        if (rainPointWallsPresent)
        {
            rainPointWallManager.FixedUpdateCustom();
        }

        if (footballMode)
        {
            goalWallManager.FixedUpdateCustom();
        }

        // Each surviving active avatar gains one point for each death in this step, both in its
        // total and in its round score.
        if (freeForAllPlayMode && playersDiedThisFrame > 0)
        {
            for (int i = 0; i < activeAvatars.Count; i++)
            {
                activeAvatars[i].Player.Score += playersDiedThisFrame;
                activeAvatars[i].Player.ScoreGainedThisRound += playersDiedThisFrame;
            }
            playersDiedThisFrame = 0;
        }


        if (gamestate == Gamestate.running)
        {


            if (lengthOfTailsIsScore)
            {
                // Finds the longest follower chain among active avatars and raises the round
                // maximum when it grows. For a single player who has not touched a wall, the new
                // maximum is also sent to the stats.
                int maxLengthTail = 0;
                for (int i = 0; i < activeAvatars.Count; i++)
                {
                    if (maxLengthTail < activeAvatars[i].playerBody.followers.Count)
                    {
                        maxLengthTail = activeAvatars[i].playerBody.followers.Count;
                    }
                }
                if (maxLengthTail > lengthOfTailsMaxThisRound)
                {
                    lengthOfTailsMaxThisRound = maxLengthTail;

                    if ((GlobalData.getCurrentNumberOfPlayers() == 1) && !playerAvatars[0].playerBody.GetPlayerTouchedAWallDuringThisGame())
                    {
                        steamStatsAndAchievements.SetMaximumTrailsPracticeSingleScoreWithoutTouchingWallThisGame(lengthOfTailsMaxThisRound);
                    }
                }
            }

            // The second condition stops a round from ending before anyone drops out. Example:
            // ArenaPlay with one player gives active 1 <= 1, but 1 < 1 is false, so the round
            // keeps going.
            if ((activeAvatars.Count <= numberOfPlayersToEndRound) && (activeAvatars.Count < playerAvatars.Count))
            {
                // Overwrites every player's total Score with the round metric. The later
                // assignment wins, so in TrailsPractice, where dropplets and tail length are both
                // enabled, the tail length is the final score.
                if (timeIsHighScore)
                {
                    finalTime = (Time.time - roundStartTime);
                    for (int i = 0; i < playerAvatars.Count; i++)
                    {
                        playerAvatars[i].Player.Score = finalTime;
                    }
                }
                if (activatedDroppletsIsHighScore)
                {
                    for (int i = 0; i < playerAvatars.Count; i++)
                    {
                        playerAvatars[i].Player.Score = droppletsActivatedThisRound;
                    }
                }
                if (lengthOfTailsIsScore)
                {
                    for (int i = 0; i < playerAvatars.Count; i++)
                    {
                        playerAvatars[i].Player.Score = lengthOfTailsMaxThisRound;
                    }
                }
                if (firstRoundStarted)
                {
                    endRoundAndShowScoreboard(false);
                }
            }

            // A team loss reported by allPointWallsGoneForTeam ends the round here and clears the
            // flag.
            if (teamRoundWinnerDeterminedThisFrame)
            {
                endRoundAndShowScoreboard(false);
                teamRoundWinnerDeterminedThisFrame = false;
            }
        }

        // Runs every step in any state. It feeds the live dropplet count of a single practice
        // player into the no-orbit or no-dodge stat.
        if (GlobalData.GameModeIsPracticeMode() && (GlobalData.getCurrentNumberOfPlayers() == 1))
        {
            if (GlobalData.GameMode == GameMode.ArenaPractice)
            {
                int droppletCount = droppletsActivatedThisRound;
                if (!playerAvatars[0].playerBody.GetPlayerOrbitedDuringThisGame())
                {
                    steamStatsAndAchievements.SetMaximumArenaPracticeSingleScoreWithoutOrbitingThisGame(droppletCount);
                }
            }
            else if (GlobalData.GameMode == GameMode.RainPractice)
            {
                int droppletCount = droppletsActivatedThisRound;
                if (!playerAvatars[0].playerBody.GetPlayerDodgedDuringThisGame() )
                {
                    steamStatsAndAchievements.SetMaximumBlizzardPracticeSingleScoreWithoutDodgingThisGame(droppletCount);
                }
            }
        }

    }

    /// <summary>
    /// Runs once per frame: updates avatars and pools, then the resume-after-pause countdown. That
    /// countdown subtracts GlobalData.getRealTimePassed() rather than scaled time.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < activeAvatars.Count; i++)
        {
            activeAvatars[i].UpdateCustom();
        }
        if (evilAvatarsNeeded)
        {
            for (int i = 0; i < evilAvatars.Count; i++)
            {
                evilAvatars[i].UpdateCustom();
            }
        }
        
        blastManager.UpdateObjectsCustom();
        inkDroppletManager.UpdateObjectsCustom();


        if (gamestate == Gamestate.restartingAfterPauseWithCountdown)
        {
            float newTimePassedInCountdown = currentCountdownPauseResume - GlobalData.getRealTimePassed();

            // Acts only when the whole-second part changes. Starting from 4.0, the first frame
            // drops it to 3.x and plays 3. Later frames show 2 at 2.x and 1 at 1.x. At 0.x the
            // game goes back to running and is unpaused, about three seconds after the countdown
            // starts.
            if ((int)newTimePassedInCountdown != (int)currentCountdownPauseResume)
            {
                if ((int)newTimePassedInCountdown <= 0)
                {
                    AudioManager.Instance.GameResumeCountdownUpdated(0, false, true);
                    gamestate = Gamestate.running;
                    for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
                    {
                        currentlyUsedCountdownLabels[i].gameObject.SetActive(false);
                    }
                    unPauseGame();
                }
                else
                {
                    AudioManager.Instance.GameResumeCountdownUpdated((int)newTimePassedInCountdown, false, false);
                    for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
                    {
                        currentlyUsedCountdownLabels[i].setText(((int)(newTimePassedInCountdown)).ToString());
                    }
                }
            }
            currentCountdownPauseResume = newTimePassedInCountdown;
        }
    }

    /// <summary>
    /// Ends a round or shows the opening board: awards team points, saves practice bests, decides a
    /// winner for the mode, checks achievements and fills the scoreboard. duringGameStart is true
    /// only from startGame.
    /// </summary>
    public void endRoundAndShowScoreboard(bool duringGameStart)
    {
        // Each player whose team matches teamRoundWinner gets one point. A draw, Teams.none,
        // matches no team.
        if (teamPlayMode && !duringGameStart)
        {
            for (int i = 0; i < playerAvatars.Count; i++)
            {
                if (playerAvatars[i].Player.Team.sameTeam(teamRoundWinner))
                {
                    playerAvatars[i].Player.Score = playerAvatars[i].Player.Score + 1;
                }
            }

        }

        // Update player score when practicing
        long scoreToShowPersone = -1;
        // Reads the stored best for this map and mode part, using the player count minus one as
        // the first key, before any update. That earlier best is what the scoreboard is given. The
        // new score is stored only if it is higher.
        if (playerAvatars.Count > 0 && MainMenuController.Instance.GeneralMode == MainMenuController.GeneralModeMenu.Practice)
        {
            // Casting truncates a fractional score such as a time, so 12.9 becomes 12.
            int currentScore = (int)playerAvatars[0].Player.Score;
            scoreToShowPersone = PracticeScorePersistanceManager.Instance.getScore(GlobalData.getCurrentNumberOfPlayers()-1, GlobalData.getChosenMapIdentifier(), MainMenuController.Instance.GameModeMenuPart);
            if ((GlobalData.getCurrentNumberOfPlayers() == 1))
            {
                if (GlobalData.GameMode == GameMode.ArenaPractice)
                {
                    steamStatsAndAchievements.SetMaximumArenaPracticeSingleScoreThisGame(currentScore);
                    if (!playerAvatars[0].playerBody.GetPlayerOrbitedDuringThisGame())
                    {
                        steamStatsAndAchievements.SetMaximumArenaPracticeSingleScoreWithoutOrbitingThisGame(currentScore);
                    }
                }
                else if (GlobalData.GameMode == GameMode.TrailsPractice)
                {
                    steamStatsAndAchievements.SetMaximumTrailsPracticeSingleScoreThisGame(currentScore);
                    if (!playerAvatars[0].playerBody.GetPlayerTouchedAWallDuringThisGame())
                    {
                        steamStatsAndAchievements.SetMaximumTrailsPracticeSingleScoreWithoutTouchingWallThisGame(currentScore);
                    }
                }
                else if (GlobalData.GameMode == GameMode.RainPractice)
                {
                    steamStatsAndAchievements.SetMaximumBlizzardPracticeSingleScoreThisGame(currentScore);
                    if (!playerAvatars[0].playerBody.GetPlayerDodgedDuringThisGame())
                    {
                        steamStatsAndAchievements.SetMaximumBlizzardPracticeSingleScoreWithoutDodgingThisGame(currentScore); 
                    }
                }
            }
            if (currentScore > scoreToShowPersone)
            {
                PracticeScorePersistanceManager.Instance.updateScore(GlobalData.getCurrentNumberOfPlayers()-1, GlobalData.getChosenMapIdentifier(), currentScore, MainMenuController.Instance.GameModeMenuPart);
            }
        }

        gamestate = Gamestate.scoreBoard;
        startCountdownLabel.gameObject.SetActive(false);
        scoreBoard.gameObject.SetActive(true);



        // Only the opening board can trigger the pause-by-touch hint.
        if (duringGameStart)
        {
            teachPlayerToPauseByTouch.TriggerMessageIfRequired();
        }

        PlayerData winningPerson = null;
        TeamInGame winningTeam = null;

        bool showWinningText = false;
        int persOneScore = -1;

        if (GlobalData.GameMode == GameMode.ArenaPlay || GlobalData.GameMode == GameMode.TrailsPlay)
        {
            // After sorting, a winner needs at least the points to win and a lead of at least 2.
            // Example with 10 points to win: 10 against 8 wins, because 9 < 10, while 10 against 9
            // does not. At least two avatars are needed for index 1.
            playerAvatars.Sort();
            if ((playerAvatars[0].Player.Score >= GlobalData.getPointsToWinRound()) && ((playerAvatars[1].Player.Score + 1) < playerAvatars[0].Player.Score))
            {
                winningPerson = playerAvatars[0].Player;
                showWinningText = true;
            }
        }else if(GlobalData.GameMode == GameMode.GoalPlay || GlobalData.GameMode == GameMode.RainPlay)
        {
            showWinningText = true;
            // Team1 wins if its number equals teamRoundWinner. Any other value, including none,
            // shows Team2.
            if (GlobalData.Team1.TeamNumber == teamRoundWinner)
            {
                winningTeam = GlobalData.Team1;
            }
            else
            {
                winningTeam = GlobalData.Team2;
            }

            if ((GlobalData.GameMode == GameMode.RainPlay) && !duringGameStart)
            {
                List<PlayerData> cowardTeam = null;
                if (winningTeam == GlobalData.Team1)
                {
                    // The achievement applies only when a one-member team beats a six-member team
                    // in which no member tried to take control during the game, with no
                    // modifications active.
                    if ((GlobalData.Team1.getMembers().Count == 1) && (GlobalData.Team2.getMembers().Count == 6))
                    {
                        cowardTeam = GlobalData.Team2.getMembers();
                    }
                }
                else if (winningTeam == GlobalData.Team2)
                {
                    if ((GlobalData.Team1.getMembers().Count == 6) && (GlobalData.Team2.getMembers().Count == 1))
                    {
                        cowardTeam = GlobalData.Team1.getMembers();
                    }
                }
                if (cowardTeam != null)
                {
                    bool anyCowardControlled = false;
                    foreach (PlayerData coward in cowardTeam)
                    {
                        if (coward.Avatar.playerBody.GetPlayerTriedToControlDuringThisGame())
                        {
                            anyCowardControlled = true;
                            break;
                        }
                    }
                    if (!anyCowardControlled && !IsAnyModificationActive())
                    {
                        steamStatsAndAchievements.SetAgainstAllOddsAchievedThisGame();
                    }
                }
            }
        }
        else
        {
            // In every other mode, which covers practice and any mode not handled above, the shown
            // person is the one with the highest round score. Strict > keeps the earliest avatar
            // on a tie. persOneScore is the first avatar's total score.
            showWinningText = true;
            persOneScore = (int)playerAvatars[0].Player.Score;
            float highestRoundScore = -1;
            for (int i = 0; i < playerAvatars.Count; i++)
            {
                if (playerAvatars[i].Player.ScoreGainedThisRound > highestRoundScore)
                {
                    winningPerson = playerAvatars[i].Player;
                    highestRoundScore = winningPerson.ScoreGainedThisRound;
                }
            }
        }

        if (showWinningText && !duringGameStart)
        {
            TestForModificationAchievement();

            // The immortal achievement needs ArenaPlay with the maximum player count and a winner
            // who never died this game, with no modifications active.
            if ((currentGameMode == GameMode.ArenaPlay) && (playerAvatars.Count == GlobalData.maximumNumberOfPlayers) && (winningPerson != null) && !winningPerson.Avatar.hasEverDiedThisGame() && !IsAnyModificationActive())
            {
                steamStatsAndAchievements.SetImmortalAchievedThisGame();
            }    
        }

        

        scoreBoard.updateScores(duringGameStart, showWinningText, winningPerson, winningTeam, persOneScore, scoreToShowPersone);

        if (showWinningText && versusModeWithKills)
        {
            GlobalColors.updateColorScores(GlobalData.getPlayers(), false);
        }
    }

    /// <summary>
    /// Moves an avatar from the active list to the inactive list, which removes it from per-frame
    /// updates and lowers the active count used by the round-end check.
    /// </summary>
    public void playerTurnedInactive(PlayerAvatarScript avatar)
    {
        activeAvatars.Remove(avatar);
        inactiveAvatars.Add(avatar);
    }

    /// <summary>
    /// Records the modification achievement once, and only if achievements can be awarded and the
    /// current mode has a non-standard option selected.
    /// </summary>
    private void TestForModificationAchievement()
    {
        if (steamStatsAndAchievements.AchievementsCanBeAwarded() && !steamStatsAndAchievements.GetModificationAchieved() && IsAnyModificationActive())
        {
            steamStatsAndAchievements.SetModificationAchievedThisGame();
        }
    }


    /// <summary>
    /// Practice modes always return false. Play modes return true when any option circler in their
    /// collection has a non-standard selection.
    /// </summary>
    public bool IsAnyModificationActive()
    {
        OptionCirclerCollection optionCirclerCollection;
        if (currentGameMode == GameMode.ArenaPlay)
        {
            optionCirclerCollection = arenaOptionCirclers;
        }
        else if (currentGameMode == GameMode.TrailsPlay)
        {
            optionCirclerCollection = trailsOptionCirclers;
        }
        else if (currentGameMode == GameMode.RainPlay)
        {
            optionCirclerCollection = rainOptionCirclers;
        }
        else if (currentGameMode == GameMode.GoalPlay)
        {
            optionCirclerCollection = multiballOptionCirclers;
        }
        else
        {
            return false;
        }

        foreach (OptionCircler circ in optionCirclerCollection.circlers)
        {
            if (circ.SelectedOptionIsNotStandard())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the live list, so callers see later removals.
    /// </summary>
    public List<PlayerAvatarScript> getActiveAvatars()
    {
        return activeAvatars;
    }

    /// <summary>
    /// Handles a death: checks the team effort achievement, deactivates the avatar, and feeds the
    /// death counters. The check runs before the removal, so a dead count of zero means this is the
    /// first death. It also needs more than one active avatar and at least 50 activated dropplets.
    /// </summary>
    public void playerDied(PlayerAvatarScript avatar)
    {
        if (steamStatsAndAchievements.AchievementsCanBeAwarded() && !steamStatsAndAchievements.GetTeamEffortAchieved() && GlobalData.CurrentModeAllowsElimination()){
            
            if (getNumberOfDeadPlayers() == 0 && getNumberOfActivePlayers() > 1 && inkDroppletSpawnHandler.GetNumberOfActivatedInkDropplets() >= numberOfActivatedDroppletsToAwardTeamEffort)
            {
                steamStatsAndAchievements.SetTeamEffortAchievedThisGame();
            }
        }

        playerTurnedInactive(avatar);
        
        playersDiedThisFrame++;
        playersDiedThisRound++;
        inkDroppletSpawnHandler.PlayerDied(playersDiedThisRound);
    }

    public void playerDeactivated(PlayerAvatarScript avatar)
    {
        
    }

    /// <summary>
    /// In Arena and Trails modes each activation spawns a replacement dropplet, with true passed
    /// unless the owner is evil. Arena and Trails practice also add a blast point. In the Practice
    /// menu mode a non-evil owner gains a round point.
    /// </summary>
    public void inkDroppletActivated(InkDroppletScript dropplet, bool byBlast)
    {
        if (GlobalData.GameMode != GameMode.GoalPractice && GlobalData.GameMode != GameMode.GoalPlay 
            && GlobalData.GameMode != GameMode.RainPractice && GlobalData.GameMode != GameMode.RainPlay)
        {
            inkDroppletSpawnHandler.spawnDropplet(!dropplet.getOwner().isEvil);
        }
        if (currentGameMode == GameMode.ArenaPractice || currentGameMode == GameMode.TrailsPractice)
        {
            blastSpawnHandler.addPoint();
        }
        if (activatedDroppletsIsHighScore)
        {
            droppletsActivatedThisRound++;
        }

        if(MainMenuController.Instance.GeneralMode == MainMenuController.GeneralModeMenu.Practice && !dropplet.getOwner().isEvil)
        { 
            dropplet.getOwner().Player.ScoreGainedThisRound++;
        }
        
    }

    /// <summary>
    /// A dropplet that leaves without ever activating is replaced, and in Goal modes every
    /// deactivated dropplet is replaced.
    /// </summary>
    public void inkDroppletDeactivated(InkDroppletScript dropplet)
    {
        if (dropplet.inkState == InkDroppletScript.InkState.notActivated || GlobalData.GameMode == GameMode.GoalPlay || GlobalData.GameMode == GameMode.GoalPractice)
        {
            inkDroppletSpawnHandler.spawnDropplet(true);
        }
    }
    
    /// <summary>
    /// In the Practice menu mode, a dropplet recolored from evil gives its non-evil owner a round
    /// point.
    /// </summary>
    public void inkDroppletReColoredFromEvilToColor(InkDroppletScript dropplet, bool byBlast)
    {
        if (MainMenuController.Instance.GeneralMode == MainMenuController.GeneralModeMenu.Practice && !dropplet.getOwner().isEvil)
        {
            dropplet.getOwner().Player.ScoreGainedThisRound++;
        }
    }

    /// <summary>
    /// Only counts in GoalPractice, where goals are the score.
    /// </summary>
    public void goalWallHitByFriendlyBullet()
    {
        if (goalsAreHighScore)
        {
            goalsScoredInTraining++;
        }
    }

    /// <summary>
    /// Practice modes copy their metric into every player's Score. Team play sets the winner
    /// opposite the dead team, but a second report before FixedUpdate clears the flag turns it into
    /// a draw. The flag is set in every branch, so a running round always ends in the next
    /// FixedUpdate.
    /// </summary>
    public void allPointWallsGoneForTeam(TeamInGame deadTeam)
    {
        

        if(activatedDroppletsIsHighScore)
        {
            for (int i = 0; i < playerAvatars.Count; i++)
            {
                playerAvatars[i].Player.Score = droppletsActivatedThisRound;
            }
        }else if (timeIsHighScore)
        {
            finalTime = (Time.time - roundStartTime);
            for (int i = 0; i < playerAvatars.Count; i++)
            {
                playerAvatars[i].Player.Score = finalTime;
            }
            
        }else if (goalsAreHighScore)
        {
            for (int i = 0; i < playerAvatars.Count; i++)
            {
                playerAvatars[i].Player.Score = goalsScoredInTraining;
            }
        }
        else
        {
            if (!teamRoundWinnerDeterminedThisFrame)
            {
                if (deadTeam.TeamNumber == 0)
                {
                    teamRoundWinner = Teams.team2;
                }
                else
                {
                    teamRoundWinner = Teams.team1;
                }
                teamRoundWinnerDeterminedThisFrame = true;
            }
            else
            {
                teamRoundWinner = Teams.none;
                Debug.Log("draw");
            }
        }
        teamRoundWinnerDeterminedThisFrame = true;
    }

    /// <summary>
    /// Hides both wall managers and this object. Disabling this object stops its Update and
    /// FixedUpdate.
    /// </summary>
    internal void quitGame()
    {
        rainPointWallManager.gameObject.SetActive(false);
        goalWallManager.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public int getNumberOfActivePlayers()
    {
        return activeAvatars.Count;
    }

    /// <summary>
    /// Without a resume countdown the game unpauses at once. During a countdown only the buttons
    /// are swapped, and the game stays paused until Update's countdown calls unPauseGame.
    /// </summary>
    internal void PauseScreenDisappeared()
    {
        if (gamestate != Gamestate.restartingAfterPauseWithCountdown)
        {
            unPauseGame();
        }
        else 
        {
            pauseButton.SetActive(true);
            PauseGui.SetActive(false);        
        }
        
    }

    private void unPauseGame()
    {
        PauseGui.SetActive(false);
        pauseButton.SetActive(true);
        GlobalData.unPauseGame();
    }

    /// <summary>
    /// Reopening the pause screen during a resume countdown cancels it: the labels are hidden and
    /// the state goes back to running, ready for the next countdown.
    /// </summary>
    public void PauseScreenAppearing()
    {
        if (gamestate == Gamestate.restartingAfterPauseWithCountdown)
        {
            for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
            {
                currentlyUsedCountdownLabels[i].gameObject.SetActive(false);
            }
            gamestate = Gamestate.running; 
        }
    }

    /// <summary>
    /// Starts the resume countdown only for a running round that is not decided. With the default
    /// start value, the timer becomes 4.0 and the labels show "3".
    /// </summary>
    internal void PauseScreenDisappearing()
    {
        if (gamestate == Gamestate.running && !RoundIsDecided())
        {
            scoreBoard.ActivateWithoutScoreBoard();
            gamestate = Gamestate.restartingAfterPauseWithCountdown;

            currentCountdownPauseResume = countdownPauseResumeStartValue + 1;
            for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
            {
                currentlyUsedCountdownLabels[i].gameObject.SetActive(true);
                currentlyUsedCountdownLabels[i].setText((currentCountdownPauseResume - 1).ToString());
            }
        }
    }

    /// <summary>
    /// Example for Arena or Trails play with 4 avatars: the round is decided once 3 have started
    /// dying. Practice without the first-death flag needs all of them. Goal and Rain modes ask
    /// their wall manager.
    /// </summary>
    private bool RoundIsDecided()
    {
        if (currentGameMode == GameMode.ArenaPlay || currentGameMode == GameMode.TrailsPlay)
        {
            return playersStartedDyingThisRound >= playerAvatars.Count - 1;
        }
        else if (currentGameMode == GameMode.ArenaPractice || currentGameMode == GameMode.TrailsPractice)
        {
            if (endTrainingAfterFirstDeath)
            {
                return playersStartedDyingThisRound > 0;
            }
            else
            {
                return playersStartedDyingThisRound >= playerAvatars.Count;
            }            
        }
        else if (currentGameMode == GameMode.GoalPlay)
        {
            return goalWallManager.OneTeamBasicallyLostAlready;
        }
        else if (currentGameMode == GameMode.RainPlay || currentGameMode == GameMode.RainPractice)
        {
            return rainPointWallManager.OneTeamBasicallyLostAlready;
        }
        return false;
    }

    /// <summary>
    /// Counts avatars that have not started dying, which can differ from the active count while a
    /// death is still playing out.
    /// </summary>
    public int PlayersLeftAlive()
    {
        return playerAvatars.Count - playersStartedDyingThisRound;
    }

    /// <summary>
    /// Every mode except RainPlay reads the goal wall manager.
    /// </summary>
    internal float GoalsOrWallsLeft()
    {
        if (GlobalData.GameMode == GameMode.RainPlay)
        {
            return rainPointWallManager.WallsLeft();
        }
        else
        {
            return goalWallManager.GoalsLeft();
        }
    }

    internal float GoalsOrWallsLeftPerTeam(Teams teams)
    {
        if (GlobalData.GameMode == GameMode.RainPlay)
        {
            return rainPointWallManager.WallsLeftPerTeam(teams);
        }
        else
        {
            return goalWallManager.GoalsLeftPerTeam(teams);
        }
    }

    public void ChangeBackgroundForGoalOrWallDisappeared()
    {
        noTouchscreenBackground.UpdatePanelPositions(true, false);
    }

    /// <summary>
    /// The human player count minus the active avatar count.
    /// </summary>
    internal int getNumberOfDeadPlayers()
    {
        return players.Count - getNumberOfActivePlayers();
    }

    /// <summary>
    /// Chooses the death sound and counts the death. The final sound plays only in the Play menu
    /// mode with at least 3 avatars, on the death that leaves one survivor. The avatar whose death
    /// brings the count up to the avatar total is recorded as the last to die.
    /// </summary>
    internal void AvatarIsStartingToDie(PlayerBody body)
    {
        playerDeathSoundsPlayedThisRound++;
        if (MainMenuController.Instance.GeneralMode == MainMenuController.GeneralModeMenu.Play && playerDeathSoundsUntilFinal > 1 && playerDeathSoundsPlayedThisRound == playerDeathSoundsUntilFinal)
        {
            AudioManager.Instance.AvatarIsDestroyed_Final(body);
        }
        else
        { 
            AudioManager.Instance.AvatarIsDestroyed(body);
        }
        playersStartedDyingThisRound++;
        if (playersStartedDyingThisRound == playerAvatars.Count)
        {
            lastPlayerToDieThisRound = body.owner;
        }
        
    }

    /// <summary>
    /// True when any label in use is active in the hierarchy. It returns false before setupGame has
    /// chosen the labels.
    /// </summary>
    public bool StartCountdownVisible()
    {
        if (currentlyUsedCountdownLabels != null)
        {
            for (int i = 0; i < currentlyUsedCountdownLabels.Count; i++)
            {
                if (currentlyUsedCountdownLabels[i].gameObject.activeInHierarchy)
                {
                    return true;
                }
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Phases of a session. A round cycles respawning, running, scoreBoard, then
    /// scoreboardWaitingForCountdown. Closing the pause screen during a running round enters
    /// restartingAfterPauseWithCountdown.
    /// </summary>
    public enum Gamestate {
        running,
        paused,
        scoreBoard,
        scoreboardWaitingForCountdown,
        respawning,
        restartingAfterPauseWithCountdown,
        restartingAfterPauseNoCountdown
    }
}

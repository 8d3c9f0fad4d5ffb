/*
 * Unlocks Steam achievements from game events reported into one shared instance. Other code
 * reaches the component through getInstance and records per-game facts with the Set methods, which
 * either raise a flag or keep the highest score seen. Each frame Update asks Steam for the current
 * stats until the request is accepted, then waits for OnUserStatsReceived to load which
 * achievements are already held. After that it runs every check, and each check calls
 * UnlockAchievement once its condition holds. Unlocking marks a pending store, which Update sends
 * with StoreStats and retries on later frames while the call returns false.
 */
using UnityEngine;
using Steamworks;

/**
 * Handler for awarding achievements in Steam.
 **/
public class SteamStatsAndAchievements : MonoBehaviour
{
	/// <summary>
	/// Practice score thresholds for Arena, Trails and Blizzard, three ascending tiers each. Every
	/// one is compared with &gt;=, so reaching the value exactly is enough.
	/// </summary>
	private const int scoreToAwardArenaPractice1 = 20;
	private const int scoreToAwardArenaPractice2 = 30;
	private const int scoreToAwardArenaPractice3 = 40;
	private const int scoreToAwardTrailsPractice1 = 25;
	private const int scoreToAwardTrailsPractice2 = 37;
	private const int scoreToAwardTrailsPractice3 = 50;
	private const int scoreToAwardBlizzardPractice1 = 16;
	private const int scoreToAwardBlizzardPractice2 = 22;
	private const int scoreToAwardBlizzardPractice3 = 28;
	/// <summary>
	/// Thresholds for the restricted runs. DoNotDodge is compared with the best Blizzard score
	/// without dodging, DoNotTouchWalls with the best Trails score without touching a wall, and
	/// DoNotOrbit with the best Arena score without orbiting.
	/// </summary>
	private const int scoreToAwardDoNotDodge = 20;
	private const int scoreToAwardDoNotTouchWalls = 35;
	private const int scoreToAwardDoNotOrbit = 26;
	/// <summary>
	/// When false, Render returns at once, so the reset button is not drawn.
	/// </summary>
	public bool showDebugButtons = false;
	//Our GameID.
	private CGameID m_GameID;
	//Did we get the stats from Steam?
	private bool NoStatUpdateFromSteamRequired = false;
	/// <summary>
	/// Set only by OnUserStatsReceived on an OK result for this game. Until then Update returns
	/// before evaluating or storing anything.
	/// </summary>
	private bool statsAndAchievementsHaveBeenSucessfullyFetchedFromSteam = false;
	//Should we store stats this frame?
	private bool statsAndAchievementsNeedToBeStoredInNextFrame = false;
	//These are for the effects of the achievements
	public UniversalGameController universalGameController;
	/// <summary>
	/// Both references are read every frame once stats are loaded: the controller by the 12 orbits
	/// check and the avatar by the speed check. They must be assigned before that point.
	/// </summary>
	public CircleAvatar circleAvatar;
	//The IDs of the achievements, the names that will show to the user and the description
	private enum Achievement_ID
	{
		/// <summary>
		/// The member names themselves are the API names sent to Steam through ToString(). Renaming
		/// a member changes which Steam achievement it sets and reads.
		/// </summary>
		ACHIEVEMENT_12_orbits,
		ACHIEVEMENT_Superspeed,
		ACHIEVEMENT_Platinum,
		ACHIEVEMENT_SpeedyCountdown,
		ACHIEVEMENT_TeamEffort,
		ACHIEVEMENT_Modification,
		ACHIEVEMENT_ArenaPracticeScore1,
		ACHIEVEMENT_ArenaPracticeScore2,
		ACHIEVEMENT_ArenaPracticeScore3,
		ACHIEVEMENT_TrailsPracticeScore1,
		ACHIEVEMENT_TrailsPracticeScore2,
		ACHIEVEMENT_TrailsPracticeScore3,
		ACHIEVEMENT_BlizzardPracticeScore1,
		ACHIEVEMENT_BlizzardPracticeScore2,
		ACHIEVEMENT_BlizzardPracticeScore3,
		ACHIEVEMENT_Fireworks,
		ACHIEVEMENT_AgainstAllOdds,
		ACHIEVEMENT_PiercingShot,
		ACHIEVEMENT_ColorManySpheresWithOneBlast,
		ACHIEVEMENT_InstantKarma,
		ACHIEVEMENT_Immortal,
		ACHIEVEMENT_WreckingBall,
		ACHIEVEMENT_DoNotDodge,
		ACHIEVEMENT_DoNotTouchWalls,
		ACHIEVEMENT_DoNotOrbit
	};

	/// <summary>
	/// Stays empty until OnUserStatsReceived fills it. The platinum check loops over this array,
	/// and checks only run after that callback has succeeded.
	/// </summary>
	private Achievement[] m_Achievements = new Achievement[] { };

	/// <summary>
	/// Local mirror of one achievement. hasBeenAchieved stops the check methods from unlocking it
	/// again, and it is overwritten from Steam whenever stats are received.
	/// </summary>
	private class Achievement
	{
		public Achievement_ID m_eAchievementID;
		public string name;
		public string description;
		public bool hasBeenAchieved;

		public Achievement(Achievement_ID achievementID, string name, string desc)
		{
			m_eAchievementID = achievementID;
			this.name = name;
			description = desc;
			hasBeenAchieved = false;
		}
	}

	/// <summary>
	/// The names and empty descriptions set here are replaced by Steam's "name" and "desc" display
	/// attributes when GetAchievement succeeds for that achievement in OnUserStatsReceived.
	/// </summary>
	private Achievement achievement_12_orbits = new Achievement(Achievement_ID.ACHIEVEMENT_12_orbits, "12 orbits", string.Empty);
	private Achievement achievement_superspeed = new Achievement(Achievement_ID.ACHIEVEMENT_Superspeed, "Mach 10", string.Empty);
	private Achievement achievement_platinum = new Achievement(Achievement_ID.ACHIEVEMENT_Platinum, "Rainbow", string.Empty);
	private Achievement achievement_SpeedyCountdown = new Achievement(Achievement_ID.ACHIEVEMENT_SpeedyCountdown, "Ain't nobody got time for that", string.Empty);
	private Achievement achievement_TeamEffort = new Achievement(Achievement_ID.ACHIEVEMENT_TeamEffort, "Team effort", string.Empty);
	private Achievement achievement_Modification = new Achievement(Achievement_ID.ACHIEVEMENT_Modification, "Mix and match", string.Empty);
	private Achievement achievement_ArenaPracticeScore1 = new Achievement(Achievement_ID.ACHIEVEMENT_ArenaPracticeScore1, "Arena Practice Score 1", string.Empty);
	private Achievement achievement_ArenaPracticeScore2 = new Achievement(Achievement_ID.ACHIEVEMENT_ArenaPracticeScore2, "Arena Practice Score 2", string.Empty);
	private Achievement achievement_ArenaPracticeScore3 = new Achievement(Achievement_ID.ACHIEVEMENT_ArenaPracticeScore3, "Arena Practice Score 3", string.Empty);
	private Achievement achievement_TrailsPracticeScore1 = new Achievement(Achievement_ID.ACHIEVEMENT_TrailsPracticeScore1, "Trails Practice Score 1", string.Empty);
	private Achievement achievement_TrailsPracticeScore2 = new Achievement(Achievement_ID.ACHIEVEMENT_TrailsPracticeScore2, "Trails Practice Score 2", string.Empty);
	private Achievement achievement_TrailsPracticeScore3 = new Achievement(Achievement_ID.ACHIEVEMENT_TrailsPracticeScore3, "Trails Practice Score 3", string.Empty);
	private Achievement achievement_BlizzardPracticeScore1 = new Achievement(Achievement_ID.ACHIEVEMENT_BlizzardPracticeScore1, "Blizzard Practice Score 1", string.Empty);
	private Achievement achievement_BlizzardPracticeScore2 = new Achievement(Achievement_ID.ACHIEVEMENT_BlizzardPracticeScore2, "Blizzard Practice Score 2", string.Empty);
	private Achievement achievement_BlizzardPracticeScore3 = new Achievement(Achievement_ID.ACHIEVEMENT_BlizzardPracticeScore3, "Blizzard Practice Score 3", string.Empty);
	private Achievement achievement_Fireworks = new Achievement(Achievement_ID.ACHIEVEMENT_Fireworks, "Fireworks", string.Empty);
	private Achievement achievement_AgainstAllOdds = new Achievement(Achievement_ID.ACHIEVEMENT_AgainstAllOdds, "Against all odds", string.Empty);
	private Achievement achievement_PiercingShot = new Achievement(Achievement_ID.ACHIEVEMENT_PiercingShot, "Bullseye", string.Empty);
	private Achievement achievement_ColorManySpheresWithOneBlast = new Achievement(Achievement_ID.ACHIEVEMENT_ColorManySpheresWithOneBlast, "Worth the trouble", string.Empty);
	private Achievement achievement_InstantKarma = new Achievement(Achievement_ID.ACHIEVEMENT_InstantKarma, "Instant Karma", string.Empty);
	private Achievement achievement_Immortal = new Achievement(Achievement_ID.ACHIEVEMENT_Immortal, "Immortal", string.Empty);
	private Achievement achievement_WreckingBall = new Achievement(Achievement_ID.ACHIEVEMENT_WreckingBall, "Wrecking ball", string.Empty);
	private Achievement achievement_DoNotDodge = new Achievement(Achievement_ID.ACHIEVEMENT_DoNotDodge, "Efficient routing", string.Empty);
	private Achievement achievement_DoNotTouchWalls = new Achievement(Achievement_ID.ACHIEVEMENT_DoNotTouchWalls, "The walls are lava", string.Empty);
	private Achievement achievement_DoNotOrbit = new Achievement(Achievement_ID.ACHIEVEMENT_DoNotOrbit, "Instinct", string.Empty);
	
	/// <summary>
	/// Created in OnEnable. Holding them in fields keeps the registrations referenced for as long
	/// as the component exists.
	/// </summary>
	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;

	/**
	 * Return an instance of this class.
	 */
	private static SteamStatsAndAchievements instance = null;
	/// <summary>
	/// The most recently awakened component becomes the shared instance. getInstance returns null
	/// before any Awake has run.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}
	public static SteamStatsAndAchievements getInstance()
	{
		return instance;
	}

	/// <summary>
	/// Per-game flags and maxima, filled by the public Set methods and read by the matching checks.
	/// Nothing in this class clears them, so once a condition is met it stays met.
	/// </summary>
	private bool speedyCountdownAchievedThisGame = false;
	private bool teamEffortAchievedThisGame = false;
	private bool modificationAchievedThisGame = false;
	//set and get score methods for the practice mode achievements
	private int maximumArenaPracticeSingleScoreThisGame = 0;
	private int maximumTrailsPracticeSingleScoreThisGame = 0;
	private int maximumBlizzardPracticeSingleScoreThisGame = 0;
	private bool fireworksTriggeredThisGame = false;
	private bool againstAllOddsAchievedThisGame = false;
	private bool piercingShotAchievedThisGame = false;
	private bool coloredManySpheresWithOneBlastThisGame = false;
	private bool instantKarmaAchievedThisGame = false;
	private bool immortalAchievedThisGame = false;
	private bool wreckingBallAchievedThisGame = false;
	private int maximumArenaPracticeSingleScoreWithoutOrbitingThisGame = 0;
	private int maximumTrailsPracticeSingleScoreWithoutTouchingWallThisGame = 0;
	private int maximumBlizzardPracticeSingleScoreWithoutDodgingThisGame = 0;

	/**
	 * Returns true if the achievements can be unlocked.
	 **/
	public bool AchievementsCanBeAwarded()
	{
		// Depends only on Steam being initialised, not on whether stats have been fetched yet, so
		// an unlock requested now may still wait for the fetch.
		return SteamManager.Initialized;
	}

	/// <summary>
	/// Resolves this app's game ID, which filters every callback, and registers the three Steam
	/// callbacks. Both flags are reset so stats are requested again after the component is
	/// re-enabled. Without Steam nothing is registered, and Update also returns early.
	/// </summary>
	void OnEnable()
	{
		if (!SteamManager.Initialized)
		{
			return;
		}

		if (SteamManager.Initialized)
		{
			m_GameID = new CGameID(SteamUtils.GetAppID());

			m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
			m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
			m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
			NoStatUpdateFromSteamRequired = false;
			statsAndAchievementsHaveBeenSucessfullyFetchedFromSteam = false;
		}
	}

	void Update()
	{
		if (!SteamManager.Initialized)
		{
			return;
		}

		// The request is sent only while this flag is false. It becomes true once
		// RequestCurrentStats accepts the request, and OnEnable sets it back to false.
		if (NoStatUpdateFromSteamRequired == false)
		{
			if (!SteamManager.Initialized) 
			{
				NoStatUpdateFromSteamRequired = true;
				return;
			}
			// This only sends the request; the data arrives later through OnUserStatsReceived. A
			// false return leaves the flag false, so the request is repeated next frame.
			bool ret = SteamUserStats.RequestCurrentStats();
			NoStatUpdateFromSteamRequired = ret;
		}

		// Evaluate achievements only once the stats have been fetched from Steam
		if (!statsAndAchievementsHaveBeenSucessfullyFetchedFromSteam)
		{
			return;
		}

		EvaluateAchievements();

		// Store stats in the Steam database if necessary
		if (statsAndAchievementsNeedToBeStoredInNextFrame)
		{
			// If StoreStats returns false, the pending flag stays set and storing is tried again
			// next frame. The outcome of a successful call is reported through OnUserStatsStored.
			bool ret = SteamUserStats.StoreStats();
			statsAndAchievementsNeedToBeStoredInNextFrame = !ret;
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: Update stats and achievements if possible
	//-----------------------------------------------------------------------------
	private void EvaluateAchievements()
	{
		if (!SteamManager.Initialized) 
		{
			return;
		}
		// Checks run in this order each frame. Platinum comes last, so it sees any achievement
		// unlocked earlier in the same pass.
		CheckForAchievement12orbits();
		CheckForAchievementSuperspeed();
		
		CheckForAchievementSpeedyCountdown();
		CheckForAchievementTeamEffort();
		CheckForAchievementModification();
		CheckForAchievementsPracticeScoreGoals ();
		CheckForAchievementFireworks ();
		CheckForAchievementAgainstAllOdds();
		CheckForAchievementPiercingShot();
		CheckForAchievementColorManySpheresWithOneBlast ();
		CheckForAchievementInstantKarma();
		CheckForAchievementImmortal();
		CheckForAchievementWreckingBall ();
		CheckForAchievementDoNotOrbit();
		CheckForAchievementDoNotDodge();
		CheckForAchievementDoNotTouchWall();
		CheckForAchievementPlatinum();
	}

	private void CheckForAchievementDoNotDodge()
	{
		// Each check returns early once its achievement is held, so an unlocked achievement is not
		// sent to Steam again on later frames.
		if (achievement_DoNotDodge.hasBeenAchieved) 
		{
			return;
		}
		
		// Example: a best Blizzard no-dodge score of 20 unlocks it, while 19 does not.
		if (maximumBlizzardPracticeSingleScoreWithoutDodgingThisGame >= scoreToAwardDoNotDodge) 
		{
			UnlockAchievement( achievement_DoNotDodge );
		}
	}

	
	private void CheckForAchievementDoNotOrbit()
	{
		if (achievement_DoNotOrbit.hasBeenAchieved) 
		{
			return;
		}
		
		// Example: an Arena no-orbit best of 26 unlocks it, while 25 does not.
		if (maximumArenaPracticeSingleScoreWithoutOrbitingThisGame >= scoreToAwardDoNotOrbit) 
		{
			UnlockAchievement( achievement_DoNotOrbit );
		}
	}
	
	private void CheckForAchievementDoNotTouchWall()
	{
		if (achievement_DoNotTouchWalls.hasBeenAchieved) 
		{
			return;
		}
		
		// Example: a Trails no-wall best of 35 unlocks it, while 34 does not.
		if (maximumTrailsPracticeSingleScoreWithoutTouchingWallThisGame >= scoreToAwardDoNotTouchWalls) 
		{
			UnlockAchievement( achievement_DoNotTouchWalls );
		}
	}
	
	public void SetMaximumArenaPracticeSingleScoreWithoutOrbitingThisGame(int score)
	{
		// Keeps the highest score reported this game. A lower or equal score leaves the stored
		// value unchanged, so reports of 12, 30 and 18 leave 30.
		if (score > maximumArenaPracticeSingleScoreWithoutOrbitingThisGame) {
			maximumArenaPracticeSingleScoreWithoutOrbitingThisGame = score;
		}
	}

	public void SetMaximumTrailsPracticeSingleScoreWithoutTouchingWallThisGame(int score)
	{
		if (score > maximumTrailsPracticeSingleScoreWithoutTouchingWallThisGame) {
			maximumTrailsPracticeSingleScoreWithoutTouchingWallThisGame = score;
		}
	}

	public void SetMaximumBlizzardPracticeSingleScoreWithoutDodgingThisGame(int score)
	{
		if (score > maximumBlizzardPracticeSingleScoreWithoutDodgingThisGame) {
			maximumBlizzardPracticeSingleScoreWithoutDodgingThisGame = score;
		}
	}

	private void CheckForAchievementWreckingBall()
	{
		if (achievement_WreckingBall.hasBeenAchieved) 
		{
			return;
		}
		if (wreckingBallAchievedThisGame)
		{
			UnlockAchievement( achievement_WreckingBall );
		}
	}

	/// <summary>
	/// Only raises the flag. The unlock happens in the next evaluation, which runs once stats have
	/// been fetched.
	/// </summary>
	public void SetWreckingBallAchievedThisGame()
	{
		wreckingBallAchievedThisGame = true;
	}

	private void CheckForAchievementImmortal()
	{
		if (achievement_Immortal.hasBeenAchieved) 
		{
			return;
		}
		if (immortalAchievedThisGame)
		{
			UnlockAchievement( achievement_Immortal );
		}
	}
	
	public void SetImmortalAchievedThisGame()
	{
		immortalAchievedThisGame = true;
	}
	
	private void CheckForAchievementInstantKarma()
	{
		if (achievement_InstantKarma.hasBeenAchieved) 
		{
			return;
		}
		if (instantKarmaAchievedThisGame)
		{
			UnlockAchievement( achievement_InstantKarma );
		}
	}
	
	public void SetInstantKarmaAchievedThisGame()
	{
		instantKarmaAchievedThisGame = true;
	}

	private void CheckForAchievementColorManySpheresWithOneBlast()
	{
		if (achievement_ColorManySpheresWithOneBlast.hasBeenAchieved) 
		{
			return;
		}
		if (coloredManySpheresWithOneBlastThisGame)
		{
			UnlockAchievement( achievement_ColorManySpheresWithOneBlast );
		}
	}
	
	public void SetColoredManySpheresWithOneBlastThisGame()
	{
		coloredManySpheresWithOneBlastThisGame = true;
	}

	private void CheckForAchievementPiercingShot()
	{
		if (achievement_PiercingShot.hasBeenAchieved) 
		{
			return;
		}
		if (piercingShotAchievedThisGame)
		{
			UnlockAchievement( achievement_PiercingShot );
		}
	}
	
	public void SetPiercingShotAchievedThisGame()
	{
		piercingShotAchievedThisGame = true;
	}

	private void CheckForAchievementAgainstAllOdds()
	{
		if (achievement_AgainstAllOdds.hasBeenAchieved) 
		{
			return;
		}
		if (againstAllOddsAchievedThisGame)
		{
			UnlockAchievement( achievement_AgainstAllOdds );
		}
	}
	
	public void SetAgainstAllOddsAchievedThisGame()
	{
		againstAllOddsAchievedThisGame = true;
	}

	private void CheckForAchievementFireworks()
	{
		if (achievement_Fireworks.hasBeenAchieved) 
		{
			return;
		}
		if (fireworksTriggeredThisGame)
		{
			UnlockAchievement( achievement_Fireworks );
		}
	}

	public void SetFireworksTriggeredThisGame()
	{
		fireworksTriggeredThisGame = true;
	}
	
	/// <summary>
	/// Each mode's tiers are nested, so a higher tier is tested only after the lower threshold is
	/// met, and each tier unlocks independently. Example: an Arena best of 35 passes 20 and 30,
	/// unlocking tiers 1 and 2, then fails 40, leaving tier 3 locked.
	/// </summary>
	private void CheckForAchievementsPracticeScoreGoals()
	{
		if (maximumArenaPracticeSingleScoreThisGame >= scoreToAwardArenaPractice1) 
		{
			if (!achievement_ArenaPracticeScore1.hasBeenAchieved) {
				UnlockAchievement( achievement_ArenaPracticeScore1 );
			}
			if (maximumArenaPracticeSingleScoreThisGame >= scoreToAwardArenaPractice2) 
			{
				if (!achievement_ArenaPracticeScore2.hasBeenAchieved) {
					UnlockAchievement( achievement_ArenaPracticeScore2 );
				}
				if (maximumArenaPracticeSingleScoreThisGame >= scoreToAwardArenaPractice3) 
				{
					if (!achievement_ArenaPracticeScore3.hasBeenAchieved) {
						UnlockAchievement( achievement_ArenaPracticeScore3 );
					}
				}
			}
		}
		if (maximumTrailsPracticeSingleScoreThisGame >= scoreToAwardTrailsPractice1) 
		{
			if (!achievement_TrailsPracticeScore1.hasBeenAchieved) {
				UnlockAchievement( achievement_TrailsPracticeScore1 );
			}
			if (maximumTrailsPracticeSingleScoreThisGame >= scoreToAwardTrailsPractice2) 
			{
				if (!achievement_TrailsPracticeScore2.hasBeenAchieved) {
					UnlockAchievement( achievement_TrailsPracticeScore2 );
				}
				if (maximumTrailsPracticeSingleScoreThisGame >= scoreToAwardTrailsPractice3) 
				{
					if (!achievement_TrailsPracticeScore3.hasBeenAchieved) {
						UnlockAchievement( achievement_TrailsPracticeScore3 );
					}
				}
			}
		}
		if (maximumBlizzardPracticeSingleScoreThisGame >= scoreToAwardBlizzardPractice1) 
		{
			if (!achievement_BlizzardPracticeScore1.hasBeenAchieved) {
				UnlockAchievement( achievement_BlizzardPracticeScore1 );
			}
			if (maximumBlizzardPracticeSingleScoreThisGame >= scoreToAwardBlizzardPractice2) 
			{
				if (!achievement_BlizzardPracticeScore2.hasBeenAchieved) {
					UnlockAchievement( achievement_BlizzardPracticeScore2 );
				}
				if (maximumBlizzardPracticeSingleScoreThisGame >= scoreToAwardBlizzardPractice3) 
				{
					if (!achievement_BlizzardPracticeScore3.hasBeenAchieved) {
						UnlockAchievement( achievement_BlizzardPracticeScore3 );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same keep-the-maximum rule as the other score setters. Reports of 18, 25 and 22 leave 25,
	/// which reaches Arena tier 1 but not tier 2.
	/// </summary>
	public void SetMaximumArenaPracticeSingleScoreThisGame(int score)
	{
		if (score > maximumArenaPracticeSingleScoreThisGame) {
			maximumArenaPracticeSingleScoreThisGame = score;
		}
	}
	
	public void SetMaximumTrailsPracticeSingleScoreThisGame(int score)
	{
		if (score > maximumTrailsPracticeSingleScoreThisGame) {
			maximumTrailsPracticeSingleScoreThisGame = score;
		}
	}
	
	public void SetMaximumBlizzardPracticeSingleScoreThisGame(int score)
	{
		if (score > maximumBlizzardPracticeSingleScoreThisGame) {
			maximumBlizzardPracticeSingleScoreThisGame = score;
		}
	}

	private void CheckForAchievementModification()
	{
		if (achievement_Modification.hasBeenAchieved) 
		{
			return;
		}
		if (modificationAchievedThisGame)
		{
			UnlockAchievement( achievement_Modification );
		}
	}

	private void CheckForAchievementTeamEffort()
	{
		if (achievement_TeamEffort.hasBeenAchieved) 
		{
			return;
		}
		if (teamEffortAchievedThisGame)
		{
			UnlockAchievement( achievement_TeamEffort );
		}
	}

	public void SetTeamEffortAchievedThisGame()
	{
		teamEffortAchievedThisGame = true;
	}
	
	public void SetModificationAchievedThisGame()
	{
		modificationAchievedThisGame = true;
	}

	/// <summary>
	/// Reads the local mirror. It reports false until OnUserStatsReceived has loaded the held
	/// achievements or this component has unlocked it.
	/// </summary>
	public bool GetTeamEffortAchieved()
	{
		return achievement_TeamEffort.hasBeenAchieved;
	}
	
	public bool GetModificationAchieved()
	{
		return achievement_Modification.hasBeenAchieved;
	}

	private void CheckForAchievementSpeedyCountdown()
	{
		if (achievement_SpeedyCountdown.hasBeenAchieved) 
		{
			return;
		}
		if (speedyCountdownAchievedThisGame)
		{
			UnlockAchievement( achievement_SpeedyCountdown );
		}
	}

	public void SetSpeedyCountdownAchievedThisGame()
	{
		speedyCountdownAchievedThisGame = true;
	}

	//-----------------------------------------------------------------------------
	// Purpose: Check for the Platinum Star achievement
	//-----------------------------------------------------------------------------
	private void CheckForAchievementPlatinum()
	{
		if (achievement_platinum.hasBeenAchieved) 
		{
			return;
		}
		// Delay the achievement of the platinum star until at least a little bit in to the game
		if (Time.timeSinceLevelLoad < 60) {
			return;
		}
		
		bool allAchieved = true;
		
		// Loop through all achievements and see if they have all flipped
		foreach( Achievement ach in m_Achievements )
		{
			// Platinum itself is skipped so its own locked state does not block it. The first
			// locked achievement found ends the loop.
			if( ach != achievement_platinum )
			{
				if( !ach.hasBeenAchieved )
				{
					allAchieved = false;
					break;
				}
			}
		}
		
		// If they have, mark this one.
		if( allAchieved == true )
		{
			UnlockAchievement( achievement_platinum );
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: Check if 12 orbits achievement has been achieved
	//-----------------------------------------------------------------------------
	private void CheckForAchievement12orbits()
	{
		if (achievement_12_orbits.hasBeenAchieved) 
		{
			return;
		}

		// Polled every frame until unlocked. Any frame on which the controller reports true is
		// enough.
		if (universalGameController.All12PlayersOrbiting()) 
		{
			UnlockAchievement( achievement_12_orbits );
		}
		
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: Check if the mach10 achievement has been achieved
	//-----------------------------------------------------------------------------
	private void CheckForAchievementSuperspeed()
	{
		if (achievement_superspeed.hasBeenAchieved) 
		{
			return;
		}
		// The speed is read once per frame. The comparison is strict, so a reading of exactly 2200
		// does not unlock.
		var currentSpeed = circleAvatar.GetCurrentSpeed();

		if ( currentSpeed > 2200) // just over mach10 :D
		{
			UnlockAchievement( achievement_superspeed );
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Unlock a specific achievement
	//-----------------------------------------------------------------------------
	private void UnlockAchievement( Achievement achievement )
	{
		// Without Steam the local flag also stays false, so the condition is tested again on later
		// frames.
		if (!SteamManager.Initialized) 
		{
			return;
		}

		// Marking the achievement locally first keeps its check from calling SetAchievement again
		// on later frames.
		achievement.hasBeenAchieved = true;
		
		//
		// Set this particular achievement in Steam
		//
		SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
		
		//
		// Store
		//
		statsAndAchievementsNeedToBeStoredInNextFrame = true;
	}

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived( UserStatsReceived_t pCallback )
	{
		if (!SteamManager.Initialized) 
		{
			return;
		}
		
		// Rebuilds the list on every call, including the call made from OnUserStatsStored. The
		// platinum check scans in this order.
		m_Achievements = new Achievement[] {achievement_12_orbits, 
			achievement_superspeed, 
			achievement_platinum, 
			achievement_SpeedyCountdown, 
			achievement_TeamEffort,
			achievement_Modification,
			achievement_ArenaPracticeScore1,
			achievement_ArenaPracticeScore2,
			achievement_ArenaPracticeScore3,
			achievement_TrailsPracticeScore1,
			achievement_TrailsPracticeScore2,
			achievement_TrailsPracticeScore3,
			achievement_BlizzardPracticeScore1,
			achievement_BlizzardPracticeScore2,
			achievement_BlizzardPracticeScore3,
			achievement_Fireworks,
			achievement_AgainstAllOdds,
			achievement_PiercingShot,
			achievement_ColorManySpheresWithOneBlast,
			achievement_InstantKarma,
			achievement_Immortal,
			achievement_WreckingBall,
			achievement_DoNotDodge,
			achievement_DoNotOrbit,
			achievement_DoNotTouchWalls};
		
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// On any other result only a log line is written, and the fetched flag keeps its
			// previous value.
			if (pCallback.m_eResult == EResult.k_EResultOK)
			{
				Debug.Log("Received stats and achievements from Steam\n");

				statsAndAchievementsHaveBeenSucessfullyFetchedFromSteam = true;
				
				// load achievements
				foreach (Achievement achievement in m_Achievements)
				{
					// GetAchievement writes Steam's unlocked state through the out parameter
					// straight into hasBeenAchieved, replacing the local value.
					bool ret = SteamUserStats.GetAchievement(achievement.m_eAchievementID.ToString(), out achievement.hasBeenAchieved);
					if (ret)
					{
						// Replaces the name and description with the display attributes Steam
						// holds for this API name.
						achievement.name = SteamUserStats.GetAchievementDisplayAttribute(achievement.m_eAchievementID.ToString(), "name");
						achievement.description = SteamUserStats.GetAchievementDisplayAttribute(achievement.m_eAchievementID.ToString(), "desc");
					}
					else
					{
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + achievement.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
					}
				}
			}
			else
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored( UserStatsStored_t pCallback )
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (pCallback.m_eResult == EResult.k_EResultOK)
			{
				Debug.Log("StoreStats - success");
			}
			else if (pCallback.m_eResult == EResult.k_EResultInvalidParam)
			{
				Debug.Log("StoreStats - some failed to validate");
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				// Reuses the receive handler with an OK result for this game, so the local mirror
				// and display text are reloaded from the values Steam kept.
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnAchievementStored( UserAchievementStored_t pCallback )
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// In the Steamworks API a maximum progress of zero marks a full unlock. Any other
			// value is a progress notification carrying current and maximum counts.
			if (pCallback.m_nMaxProgress == 0)
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + 
				          "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: Display the debug controls for stats and achievements
	//-----------------------------------------------------------------------------
	void OnGUI()
	{
		// Unity can call OnGUI several times per frame, once per GUI event, and Render runs on
		// each call.
		Render();
	}
	
	public void Render()
	{
		if (!SteamManager.Initialized || !showDebugButtons) 
		{
			return;
		}

		if( SteamManager.Initialized)
		{
			// A 300 by 800 pixel area anchored to the top-right corner of the screen.
			GUILayout.BeginArea(new Rect(Screen.width - 300, 0, 300, 800));
			if (GUILayout.Button("RESET STATS AND ACHIEVEMENTS"))
			{
				// Passing true clears achievements as well as stats. The following request reloads
				// the local mirror through OnUserStatsReceived.
				SteamUserStats.ResetAllStats(true);
				SteamUserStats.RequestCurrentStats();
			}
			GUILayout.EndArea();

		}

		GUILayout.BeginArea(new Rect(Screen.width - 300, 0, 300, 800));
		if (GUILayout.Button("RESET STATS AND ACHIEVEMENTS"))
		{
			SteamUserStats.ResetAllStats(true);
			SteamUserStats.RequestCurrentStats();
		}
		GUILayout.EndArea();
    }
}

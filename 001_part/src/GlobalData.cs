/*
 * Static store of game-wide state: the mode, players, teams, pause flag, GUI border setting and
 * saved options, plus values worked out for each match. setupDataForGame computes the evil avatar
 * count, the combined count, the map zoom, the map bounds, the border margins and finally the
 * pixels per world unit and camera size. Each step reads what the steps before it stored, so their
 * order matters. It also reads the players, teams, game mode and current screen size, so those
 * must be set first. The getters return the last computed values; the camera size and screen size
 * stay -1 until the first setup.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public static class GlobalData
{
	
	/// <summary>
	/// This serves both as the player count where the normal zoom range tops out and as the span
	/// for interpolating zoom above that count.
	/// </summary>
	public const int maximumNumberOfPlayers = 12;
	public const float arenaMinimalMapZoom = 19f;
	public const float arenaMaximumMapZoom = 28f;
	public const float arenaAboveTwelveMaximumMapZoom = 38f;
	
	public const float trailsMinimalMapZoom = 18f;
	public const float trailsMaximumMapZoom = 27f;
	public const float trailsAboveTwelveMaximumMapZoom = 36f;

	public const float rainMinimalMapZoom = 19f;
	public const float rainMaximumMapZoom = 35f;
	public const float rainAboveTwelveMaximumMapZoom = 45f;

	public const float goalMinimalMapZoom = 19f;
	public const float goalMaximumMapZoom = 35f;
	public const float goalAboveTwelveMaximumMapZoom = 45f;
	
	private const string guiBorderPercentageSaveKey = "Option_Save_GuiBorderPercentage";
	private const string allowAxisInputSaveKey = "AllowAxisInputSaveKey";
	
	
	public static int pointsPerPlayerToWinRound;
	
	static GameMode gameMode = GameMode.ArenaPlay;
	public static GameMode GameMode
	{
		get
		{
			return gameMode;
		}
		set
		{
			gameMode = value;
		}
	}
	
	static List<PlayerData> playerDataSet = new List<PlayerData>();	
	/// <summary>
	/// The default of 6 gives an actual border of 6 × 0.3 / 10 = 0.18 when big buttons are in use.
	/// </summary>
	static float guiBorderPercentageSetByUser = 6f;
	private static float maximumGuiBorderPercentage = 0.3f; // ein goal-button mit gui-faktor 1 ist 30% der bildschirmbreite / bzw. höhe bedeckt wenn gui border percentage 0.3 ist
		
	static bool gamePaused = false;	
	
	static float pixelPerWorldUnit;
	
	static float screenWidth = -1;
	static float screenHeight = -1;
	static float customOrthographicCameraSize = -1;
	
	static TeamInGame team1;
	public static TeamInGame Team1 {
		get {
			return team1;
		}
	}
	
	static TeamInGame team2;
	public static TeamInGame Team2 {
		get {
			return team2;
		}
	}
	
	static float mapZoom;
	
	static int currentNumberOfEvilAvatars;
	
	static string chosenMapIdentifier;
	
	static Vector2 touchBorderMarginAtCurrentResolution;
	
	static Bounds currentMapBounds;
	
	static int currentNumberOfPlayersAndEvilAvatars;
	
	static bool axisInputAllowed = false;
	
	public static float getPixelPerWorldUnit()
	{
		return pixelPerWorldUnit;
	}
	
	
	public static bool GameModeIsPracticeMode()
	{
		return gameMode == GameMode.ArenaPractice || gameMode == GameMode.GoalPractice || gameMode == GameMode.RainPractice || gameMode == GameMode.TrailsPractice;
	}
	
	private static void setupPixelPerWorldUnit()
	{
		
		// This reads the margins and map bounds that setupDataForGame computed just before, so it
		// must run after them.
		Vector2 touchBorderMargin = getPlayfieldBorderMarginAtCurrentResolution();
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;

		Bounds mapBounds = getCurrentMapBounds();
		float mapWidth = mapBounds.max.x - mapBounds.min.x;
		float mapHeigh = mapBounds.max.y - mapBounds.min.y;
		float screenAspectRatio = screenWidth / screenHeight;
		// Example, continuing the 1920x1080 margins (0.18, 0.271) with zoom 28 (map width 2240): x
		// < y, so availableWidth = 2240 / 0.82 ≈ 2731.7. The camera size is 2731.7 / 1.778 / 2 ≈
		// 768.2, and pixelPerWorldUnit = 1920 / 2731.7 ≈ 0.703.
		bool verticalIsLimiting = touchBorderMargin.x < touchBorderMargin.y;
		
		if (verticalIsLimiting) {
			float availableWidth = mapWidth / (1 - touchBorderMargin.x);
			customOrthographicCameraSize = availableWidth / screenAspectRatio  / 2f;
			pixelPerWorldUnit =screenWidth / availableWidth;
			
		} else {
			float availableHeight = mapHeigh / (1 - touchBorderMargin.y);
			customOrthographicCameraSize = availableHeight / 2f;
			pixelPerWorldUnit =screenHeight / availableHeight;
	
		}
	}
		
	public static float getOrthographicCameraSize() {
		return customOrthographicCameraSize;
	}

	public static void setPlayers(List<PlayerData> newData) {
		playerDataSet = newData;
	}
	
	public static ColorContainer LookupTeamColor(ColorContainer playerColor) {
		for (int i = 0; i < playerDataSet.Count; i++) {
			
			if (playerDataSet[i].Color.sameColor(playerColor)) {
				return playerDataSet[i].Team.TeamColor;
			}
			
		}
		
		// White is returned when no player has this colour.
		return GlobalColors.White;
		
	}
	
	public static void resetPlayerScores() {
		for (int i = 0; i < playerDataSet.Count; i++) {
			playerDataSet[i].Score = 0f;
			playerDataSet[i].ScoreGainedThisRound = 0f;
		}
	}
	
	public static List<PlayerData> getPlayers()
	{
		return playerDataSet;	
	}
	
	public static float getActualGuiBorderPercentage()
	{
		// With no big buttons and the demo override off, a fixed 0.05 border is used and the
		// user's setting is ignored.
		if (!MicroButtonManager.Instance.anyBigButtonsInUse() && !DemoMode.UseTouchButtonWidthForKeyboardInputBorder()) {
			float tiny = 0.05f;
			return tiny;
		} else {
			return guiBorderPercentageSetByUser * (GlobalData.maximumGuiBorderPercentage/10f);
		}
	}
	
	public static float getGuiBorderPercentageSetByUser()
	{
		return guiBorderPercentageSetByUser;	
	}
	
	public static void setGuiBorderPercentage(float percent)
	{
		guiBorderPercentageSetByUser = percent;	
	}
	
	
	
	public static void pauseGame()
	{
		// A timeScale of 0 freezes scaled time; getRealTimePassed reads unscaled time, so it keeps
		// advancing while paused.
		Time.timeScale = 0f;
		gamePaused = true;
		
		AudioManager.Instance.GamePaused();
		
	}
	
	public static void unPauseGame()
	{
		Time.timeScale = 1f;
		gamePaused = false;
		
		AudioManager.Instance.GameResumedAfterPause();
	}
	
	public static bool isGamePaused()
	{
		return gamePaused;
	}
	
	public static float getMapZoom() {
		return mapZoom;
	}
	
	
	private static void setupMapZoom() {
		float currentZoom = 5f; // soll im aktuellen spielmodus sein;
		
		// This needs setupCurrentNumberOfPlayersAndEvilAvatars to have run. The branch is chosen
		// by this combined count, even in Rain modes where n is then recounted.
		float n = getCurrentNumberOfPlayersAndEvilAvatars();
		if (n <= maximumNumberOfPlayers) {
			
			float minZoom = arenaMinimalMapZoom;
			float maxZoom = GlobalData.arenaMaximumMapZoom;
			
			if (gameMode == GameMode.TrailsPlay || gameMode == GameMode.TrailsPractice) {
				minZoom = trailsMinimalMapZoom;
				maxZoom = GlobalData.trailsMaximumMapZoom;
			} else if (gameMode == GameMode.RainPlay) {
				minZoom = rainMinimalMapZoom;
				maxZoom = GlobalData.rainMaximumMapZoom;
				
				// RainPlay sizes by twice the bigger team; teams of 3 and 4 give n = 8. setTeams
				// must have run.
				int biggerTeam = Mathf.Max(team1.getMembers().Count, team2.getMembers().Count);
				n = biggerTeam*2;
				
			} else if (gameMode == GameMode.RainPractice) {
				minZoom = rainMinimalMapZoom;
				maxZoom = GlobalData.rainMaximumMapZoom;
				
				int teamSize = team1.getMembers().Count;
				n = teamSize*2;
			} else if (gameMode == GameMode.GoalPlay || gameMode == GameMode.GoalPractice) {
				minZoom = GlobalData.goalMinimalMapZoom;
				maxZoom = GlobalData.goalMaximumMapZoom;
			}
			
			// Example: Arena with 6 gives Lerp(19, 28, 0.5) = 23.5. Mathf.Lerp clamps t to [0, 1],
			// so a Rain recount above 12 stops at maxZoom.
			currentZoom = Mathf.Lerp(minZoom, maxZoom, n/(float) maximumNumberOfPlayers);
			
		} else {
			
			float maxZoom = GlobalData.arenaMaximumMapZoom;
			float aboveMaxZoom = GlobalData.arenaAboveTwelveMaximumMapZoom;
			
			if (gameMode == GameMode.TrailsPlay || gameMode == GameMode.TrailsPractice) {
				maxZoom = trailsMaximumMapZoom;
				aboveMaxZoom = trailsAboveTwelveMaximumMapZoom;
				
			} else if (gameMode == GameMode.RainPlay || gameMode == GameMode.RainPractice) {
				maxZoom = rainMaximumMapZoom;
				aboveMaxZoom = rainAboveTwelveMaximumMapZoom;
				
			} else if (gameMode == GameMode.GoalPlay || gameMode == GameMode.GoalPractice) {
				maxZoom = goalMaximumMapZoom;
				aboveMaxZoom = goalAboveTwelveMaximumMapZoom;
				
			}
			
			// Example: 18 in Arena gives n = 6 and Lerp(28, 38, 0.5) = 33.
			n -= maximumNumberOfPlayers;
			currentZoom = Mathf.Lerp(maxZoom, aboveMaxZoom, n/(float) maximumNumberOfPlayers);
		}
		
		
		// Practice modes keep standard size, so their zoom is not scaled.
		PlayfieldSizeModifier current = PlayfieldSizeModifier.standard;
		
		if (gameMode == GameMode.ArenaPlay) {
			current = ArenaPlayfieldsizeDataController.PlayfieldSize;
		} else if (gameMode == GameMode.TrailsPlay) {
			current = TrailsPlayfieldSizeDataController.PlayfieldSize;
		} else if (gameMode == GameMode.RainPlay) {
			current = RainPlayfieldsizeDataController.PlayfieldSize;
		} else if (gameMode == GameMode.GoalPlay) {
			current = GoalPlayfieldsizeDataController.PlayfieldSize;
		}
		
		
		if (current == PlayfieldSizeModifier.big) {
			// Example: 23.5 × 1.3525 ≈ 31.78 on a big playfield.
			currentZoom = currentZoom * 1.3525f;
		} else if (current == PlayfieldSizeModifier.huge) {
			currentZoom = currentZoom * 1.75f;
		} else if (current == PlayfieldSizeModifier.tiny) {
			currentZoom = currentZoom * 0.55f;
		} else if (current == PlayfieldSizeModifier.small) {
			currentZoom = currentZoom * 0.75f;
		}
		
		mapZoom = currentZoom;
		
	}
	
	public static int getNumberOfEvilAvatars()
	{
		return currentNumberOfEvilAvatars;
	}
	
	private static void setupNumberOfEvilAvatars() {
		
		if (gameMode == GameMode.ArenaPlay) {
			currentNumberOfEvilAvatars = 0;
			
		} else if (gameMode == GameMode.ArenaPractice) {
			// Practice spawns at least 3 evil avatars, or one per player when there are more
			// players.
			currentNumberOfEvilAvatars = Mathf.Max(3, getCurrentNumberOfPlayers());
			
		} else if (gameMode == GameMode.TrailsPlay) {
			
			currentNumberOfEvilAvatars = 0;
			
		} else if (gameMode == GameMode.TrailsPractice) {
			
			currentNumberOfEvilAvatars = Mathf.Max(3, getCurrentNumberOfPlayers());
			
		} else if (gameMode == GameMode.RainPlay){
			
			currentNumberOfEvilAvatars = 0;
			
		} else if (gameMode == GameMode.RainPractice) {
			
			int tSize = getCurrentNumberOfPlayers();
			currentNumberOfEvilAvatars = Mathf.Max(3, tSize);
			
			// RainPractice with 3 to 6 players gets one extra; for example, 4 players give 5 evil
			// avatars.
			if (tSize >= 3 && tSize <= 6) {
				currentNumberOfEvilAvatars++;
			}
			
		} else if (gameMode == GameMode.GoalPlay) {
			
			currentNumberOfEvilAvatars = 0;
			
		} else if (gameMode == GameMode.GoalPractice) {
			
			currentNumberOfEvilAvatars = Mathf.Max(2, getCurrentNumberOfPlayers());
			
		} else {
			
			currentNumberOfEvilAvatars = 0;
			
		}
	}
	
	public static void setChosenMap(string mapIdentifier)
	{
		chosenMapIdentifier = mapIdentifier;
	}
	
	public static string getChosenMapIdentifier()
	{
		return chosenMapIdentifier;
	}
	
	public static Vector2 getPlayfieldBorderMarginAtCurrentResolution()
	{
		return touchBorderMarginAtCurrentResolution;
	}
	
	private static void setupTouchBorderMarginAtCurrentResolution() {
		
		float aspectRatioOfGameBorderA = 2f;
		float aspectRatioOfGameBorderB = 1f;
		
		float currentRelativeBorder = getActualGuiBorderPercentage();
		
		// One border fraction is taken from both screen dimensions in pixels.
		float borderWidth = (currentRelativeBorder * Screen.width);
		float borderHeight = (currentRelativeBorder * Screen.height);
		
		float innerWidth = Screen.width - borderWidth;
		float innerHeight = Screen.height - borderHeight;
		
		float gameBorderAspectRatio =  aspectRatioOfGameBorderA / aspectRatioOfGameBorderB;
		float realInnerAspectRatio = innerWidth / innerHeight;
		
		// The playfield is kept at 2:1, and the axis the inner area is short on keeps the plain
		// border fraction. Example: 1920x1080 with border 0.18 gives an inner area of
		// 1574.4x885.6, a ratio of about 1.78, which is below 2. So x = 0.18, the height is 1574.4
		// / 2 = 787.2, and y = (1080 - 787.2) / 1080 ≈ 0.271.
		bool verticalEndsMatter = gameBorderAspectRatio > realInnerAspectRatio;
		
		
		if (verticalEndsMatter) {
			Vector2 horizontalEndsAreLimiting = new Vector2();
			horizontalEndsAreLimiting.x = currentRelativeBorder;
			
			float resultHeight = (aspectRatioOfGameBorderB * innerWidth) / aspectRatioOfGameBorderA;
			
			float heightBlockedByHorizontalBorders = Screen.height - resultHeight;
			float verticalPercentageBlockedByHorizontalBorders = heightBlockedByHorizontalBorders / Screen.height;
			
			horizontalEndsAreLimiting.y = verticalPercentageBlockedByHorizontalBorders;
			
			touchBorderMarginAtCurrentResolution = horizontalEndsAreLimiting;
		} else {
			Vector2 verticalEndsAreLimiting = new Vector2();
			verticalEndsAreLimiting.y = currentRelativeBorder;
			
			// Here the inner area is wider than 2:1, so the width becomes twice the inner height,
			// and x is the share of the screen width left over.
			float resultWidth = (aspectRatioOfGameBorderA * innerHeight) / aspectRatioOfGameBorderB;
			float widthBlockedByVerticalBorders = Screen.width - resultWidth;
			
			
			float horizontalPercentageBlockedByHorizontalBorders = widthBlockedByVerticalBorders / Screen.width;
			verticalEndsAreLimiting.x = horizontalPercentageBlockedByHorizontalBorders;
			
			touchBorderMarginAtCurrentResolution = verticalEndsAreLimiting;
		}
	}
	
	public static Bounds getCurrentMapBounds()
	{
		return currentMapBounds;
	}
	
	private static void setupCurrentMapBounds()
	{
		Bounds bounds = new Bounds();
		
		// The x half-extent is zoom × 40 and the second half-extent, put into y, is half of that;
		// zoom 28 gives x ±1120 and y ±560. That is the same 2:1 shape the border margins assume.
		float mapEdgeLengthXY = getMapZoom() * 1400f/35f;
		float mapEdgeLengthZ = mapEdgeLengthXY / 2f;
		
		Vector3 min = new Vector3(-mapEdgeLengthXY, -mapEdgeLengthZ, 0f);
		Vector3 max = new Vector3(mapEdgeLengthXY, mapEdgeLengthZ, 0f);
		
		bounds.min = min;
		bounds.max = max;
		
		currentMapBounds = bounds;		
	}
	
	internal static void setTeams(TeamInGame newTeam1, TeamInGame newTeam2) {
		
		team1 = newTeam1;
		team2 = newTeam2;
	}
	
	public static int getCurrentNumberOfPlayers()
	{
		return playerDataSet.Count;
	}
	
	public static int getCurrentNumberOfPlayersAndEvilAvatars()
	{
		return currentNumberOfPlayersAndEvilAvatars;
	}
	
	private static void setupCurrentNumberOfPlayersAndEvilAvatars()
	{
		// This needs setupNumberOfEvilAvatars to have run first, which setupDataForGame ensures.
		currentNumberOfPlayersAndEvilAvatars = getCurrentNumberOfPlayers() + getNumberOfEvilAvatars();
	}
	
	public static void setupDataForGame()
	{
		setupNumberOfEvilAvatars();
		setupCurrentNumberOfPlayersAndEvilAvatars();	
		setupMapZoom();
		setupCurrentMapBounds();
		setupTouchBorderMarginAtCurrentResolution();
		setupPixelPerWorldUnit();
	}
	
	public static int getPointsToWinRound()
	{
		// Example: 4 players and 3 points per player give 9; a single player gives 0.
		return (getCurrentNumberOfPlayers() - 1) * pointsPerPlayerToWinRound;
	}
	
	
	public static float getRealTimePassed()
	{
		return Time.unscaledDeltaTime;
	}

	
	internal static void RestoreSavedSettings()
	{
		if (PlayerPrefs.HasKey(guiBorderPercentageSaveKey)) {
			guiBorderPercentageSetByUser = PlayerPrefs.GetFloat(guiBorderPercentageSaveKey);			
		}
		
		if (PlayerPrefs.HasKey(GlobalData.allowAxisInputSaveKey)) {
			axisInputAllowed = PlayerPrefsX.GetBool(GlobalData.allowAxisInputSaveKey);
		} else {
			// If nothing was saved, axis input stays off.
			axisInputAllowed = false;
		}
		
	}

	public static void SaveSettings()
	{
		PlayerPrefs.SetFloat(guiBorderPercentageSaveKey, guiBorderPercentageSetByUser);
		PlayerPrefsX.SetBool(GlobalData.allowAxisInputSaveKey, axisInputAllowed);
		
		PlayerPrefs.Save();
	}
	
	public static int getSmallerTeamCount() {
		// setTeams must have run, or Team1 and Team2 are null.
		return Mathf.Min(Team1.getMembers().Count, Team2.getMembers().Count);
	}
	
	public static bool AxisInputAllowed {
		get {
			return axisInputAllowed;
		}		
	}
	
	internal static void SetAxisInputAllowed(bool allowed)
	{
		axisInputAllowed = allowed;
		
		
	}
	
	
	public static bool CurrentModeIsVersusTeamMode()
	{
		return gameMode == GameMode.GoalPlay || gameMode == GameMode.RainPlay;
	}
	
	public static bool CurrentModeAllowsElimination()
	{
		return gameMode == GameMode.ArenaPlay || gameMode == GameMode.TrailsPlay || gameMode == GameMode.ArenaPractice || gameMode == GameMode.TrailsPractice;
	}
	
	public static bool CurrentModeIsVersusMode()
	{
		return gameMode == GameMode.ArenaPlay || gameMode == GameMode.TrailsPlay;
	}
	
	public static bool CurrentModeIsPracticeTeamMode()
	{
		return gameMode == GameMode.GoalPractice || gameMode == GameMode.RainPractice;
	}

	public static bool CurrentModeIsTeamMode()
	{
		return CurrentModeIsVersusTeamMode() || CurrentModeIsPracticeTeamMode();	
	}
}

/*
 * Keeps practice high scores per game mode, map and player count in memory, backed by PlayerPrefs
 * and synchronized with Steam leaderboards. CustomStart sets the static instance and loads every
 * score, so it must run before any other call. Each mode's random map has no score of its own. It
 * holds the sum of all non-random maps suitable for that mode's practice, recomputed at load and
 * on every update. Scores are addressed directly or through the PlayerPrefs key string, which
 * encodes mode, player count index and map identifier.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

// Have in mind that one Map has 12 scores - for each number of players

public class PracticeScorePersistanceManager : MonoBehaviour 
{
	public MapManager mapManager;
	public SteamLeaderboards steamLeaderboards;

	/// <summary>
	/// Keyed by mode name, then by map identifier; each list has one entry per player count index,
	/// set to 0 where nothing was saved.
	/// </summary>
	public Dictionary<string, Dictionary<string,List<int>>> allModeScores;
	StringBuilder dataStringBuilder = new StringBuilder();

	private static PracticeScorePersistanceManager instance;
	public static PracticeScorePersistanceManager Instance 
	{ 
		get 
		{ 
			return instance;
		}  
	} 
	
	public void CustomStart()
	{
		instance = this;
		populateScores();
	}

	void populateScores()
	{
		allModeScores = new Dictionary<string, Dictionary<string, List<int>>>();

		List<string> pracicesScoresForLeaderboard = new List<string>();

		// The casts cover enum values 0 to 3, and their names become the dictionary keys.
		for (int i = 0; i < 4; i++) 
		{
			MainMenuController.GameModeMenu mode = (MainMenuController.GameModeMenu)i;
			List<Map> allMaps = mapManager.getAllMaps();
			Dictionary<string, List<int>> mapDictionaryForSingleMode = new Dictionary<string, List<int>>();

			for (int j = 0; j < allMaps.Count; j++)
			{
				List<int> scoresForAllPlayerNumbers = new List<int>();
				// check if score is in playerPrefs
				for (int k = 0; k < GlobalData.maximumNumberOfPlayers; k++) 
				{
					string dataString = getDataString(k,allMaps[j].nameIdentifier,mode);
					
					if (PlayerPrefs.HasKey(dataString))
					{
						scoresForAllPlayerNumbers.Add(PlayerPrefs.GetInt(dataString));
					}
					else
					{
						scoresForAllPlayerNumbers.Add(0);
					}

					Map map = allMaps[j];
					// A key is queued for leaderboard sync only if the map is suitable for
					// practice in this same mode, so Goal keys never are. Keys without a saved
					// score are queued as well.
					bool mapGotPracticeScore = map.suitableForArenaPractice && mode == MainMenuController.GameModeMenu.Arena ||
						map.suitableForTrailsPractice && mode == MainMenuController.GameModeMenu.Trails ||
							map.suitableForRainPractice && mode == MainMenuController.GameModeMenu.Rain;

					if (mapGotPracticeScore)
					{
						pracicesScoresForLeaderboard.Add(dataString);
					}
				}

				mapDictionaryForSingleMode.Add(allMaps[j].nameIdentifier,scoresForAllPlayerNumbers);
			}

			allModeScores.Add(mode.ToString(),mapDictionaryForSingleMode);
		}

		// Random-map totals need every loaded score, so they are computed after the loop and
		// before any key is synchronized.
		initializeAllRandomMapScores();

		foreach (var scoreString in pracicesScoresForLeaderboard)
		{
			steamLeaderboards.SynchronizeScoreWithSteamLeaderboard(scoreString);
		}
	}

	/// <summary>
	/// Builds the PlayerPrefs and leaderboard key. For example, Arena with index 3 and map id M
	/// gives practice_Arena_score_3_players_on_M. The switch only logs for unknown modes.
	/// </summary>
	string getDataString(int numberOfPlayers,string mapName, MainMenuController.GameModeMenu mode)
	{
		switch (mode) 
		{
			case MainMenuController.GameModeMenu.Arena:
			break;
			case MainMenuController.GameModeMenu.Goal:
			break;
			case MainMenuController.GameModeMenu.Rain:
			break;
			case MainMenuController.GameModeMenu.Trails:
			break;
			default:
			Debug.Log("mode enum changed, saves might fail");
			break;
		} 

		dataStringBuilder.Length = 0;
		dataStringBuilder.Append("practice_");
		dataStringBuilder.Append(mode);
		dataStringBuilder.Append("_score_");
		dataStringBuilder.Append(numberOfPlayers);
		dataStringBuilder.Append("_players_on_");
		dataStringBuilder.Append(mapName);
		return dataStringBuilder.ToString();
	}

	/// <summary>
	/// The map's entry is set first so the random-map total recomputed next includes it. Both
	/// values are then saved and flushed to PlayerPrefs. They are sent to Steam only when Steam is
	/// initialized and the update did not come from the leaderboard.
	/// </summary>
	public void updateScore(int playerNumberIndex, string mapName, int newScore,MainMenuController.GameModeMenu mode, bool calledFromOnlineLeaderboard = false)
	{
		List<int> list = allModeScores[mode.ToString()][mapName];
		list[playerNumberIndex] = newScore;
		Map randomVersion = null;
		int valueForRandomMap = initializeSingleRandomMapScore(mode,out randomVersion,playerNumberIndex);
		if (randomVersion == null) Debug.Log("is already null");

		PlayerPrefs.SetInt(getDataString(playerNumberIndex,mapName,mode), newScore);
		if(randomVersion != null) PlayerPrefs.SetInt(getDataString(playerNumberIndex,randomVersion.nameIdentifier,mode),valueForRandomMap);
		PlayerPrefs.Save();

		if (!calledFromOnlineLeaderboard && SteamManager.Initialized)
		{
			steamLeaderboards.SynchronizeScoreWithSteamLeaderboard(getDataString(playerNumberIndex,mapName,mode));
			if (randomVersion != null)steamLeaderboards.SynchronizeScoreWithSteamLeaderboard(getDataString(playerNumberIndex,randomVersion.nameIdentifier,mode));
		}
	}

	/// <summary>
	/// For each player count index, recomputes the random-map totals for Arena, Trails and Rain;
	/// Goal is not included.
	/// </summary>
	void initializeAllRandomMapScores()
	{
		for (int i = 0; i < 4; i++) 
		{
			for (int j = 0; j < GlobalData.maximumNumberOfPlayers; j++) 
			{
				Map randomMap;
				initializeSingleRandomMapScore(MainMenuController.GameModeMenu.Arena,out randomMap, j);

				initializeSingleRandomMapScore(MainMenuController.GameModeMenu.Trails,out randomMap, j);
				initializeSingleRandomMapScore(MainMenuController.GameModeMenu.Rain,out randomMap, j);
				if(randomMap == null) Debug.Log("no random map");
			}
		}
	}

	/// <summary>
	/// For one player count, sums the scores of suitable non-random maps and writes the sum into
	/// the suitable random map's entry, returning it either way. Suitable maps scoring 10 and 25
	/// give 35. If several suitable maps are random, the last one found gets the sum; if there are
	/// none, randomMapIfFound stays null.
	/// </summary>
	int initializeSingleRandomMapScore(MainMenuController.GameModeMenu mode, out Map randomMapIfFound, int playerNumberIndex)
	{
		randomMapIfFound = null;
		int randomMapScore = 0;
		List<Map> allAvailableMaps = mapManager.getAllMaps();
		foreach (var map in allAvailableMaps)
		{
			if (mapIsSuitableForPracticeMode(map,mode))
			{
				if (map.RepresentsRandomMap)
				{
					randomMapIfFound = map;
				}
				else
				{
					randomMapScore += getScore(playerNumberIndex,map.nameIdentifier, mode);										
				}
			}
		}

		if (randomMapIfFound != null)
		{
			List<int> scoresForMap = allModeScores[mode.ToString()][randomMapIfFound.nameIdentifier];
			scoresForMap[playerNumberIndex] = randomMapScore;
		}

		return randomMapScore;
	}

	bool mapIsSuitableForPracticeMode(Map map, MainMenuController.GameModeMenu mode)
	{
		return (map.suitableForArenaPractice && mode == MainMenuController.GameModeMenu.Arena) ||
				(map.suitableForTrailsPractice && mode == MainMenuController.GameModeMenu.Trails) ||
				(map.suitableForRainPractice && mode == MainMenuController.GameModeMenu.Rain);
	}

	public int getScore(int playerNumberIndex, string mapName, MainMenuController.GameModeMenu mode)
	{
		List<int> list = allModeScores[mode.ToString()][mapName];
		return list[playerNumberIndex];
	}

	/// <summary>
	/// Parses a key made by getDataString. Splitting practice_Rain_score_2_players_on_M on '_' puts
	/// the mode at 1, the player count index at 3 and the map id at 6. An unrecognized mode falls
	/// back to Goal.
	/// </summary>
	public int getScoreFromDatastring(string dataString)
	{
		string[] tidbits = dataString.Split('_');
		MainMenuController.GameModeMenu mode = MainMenuController.GameModeMenu.Goal;
		if (tidbits[1] == "Arena")
		{
			mode = MainMenuController.GameModeMenu.Arena;
		}
		else if(tidbits[1] == "Trails")
		{
			mode = MainMenuController.GameModeMenu.Trails;
		}
		else if(tidbits[1] == "Rain")
		{
			mode = MainMenuController.GameModeMenu.Rain;
		}

		int numberOfPlayers = int.Parse(tidbits[3]);
		string mapName = tidbits[6];

		return getScore(numberOfPlayers,mapName,mode);
	}

	/// <summary>
	/// Parses the key the same way, then runs a full updateScore, passing calledFromLeaderboard on
	/// so the score is not sent back to Steam.
	/// </summary>
	public void UpdateScoreFromDatastring(string datastring, int score, bool calledFromLeaderboard)
	{
		string[] tidbits = datastring.Split('_');
		MainMenuController.GameModeMenu mode = MainMenuController.GameModeMenu.Goal;
		if (tidbits[1] == "Arena")
		{
			mode = MainMenuController.GameModeMenu.Arena;
		}
		else if(tidbits[1] == "Trails")
		{
			mode = MainMenuController.GameModeMenu.Trails;
		}
		else if(tidbits[1] == "Rain")
		{
			mode = MainMenuController.GameModeMenu.Rain;
		}

		int numberOfPlayers = int.Parse(tidbits[3]);
		string mapName = tidbits[6];
		updateScore(numberOfPlayers,mapName,score,mode,calledFromLeaderboard);
	}
}

// Stand-in for Steamworks.NET's SteamUserStats: achievements and the user's leaderboard entries, kept in memory; answers arrive at the next RunCallbacks.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        static readonly List<string> unstored = new List<string>();
        static readonly List<string> boards = new List<string>();
        static readonly Dictionary<ulong, LeaderboardEntry_t> userEntries = new Dictionary<ulong, LeaderboardEntry_t>();
        static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();

        internal static void Clear()
        {
            achievements.Clear();
            unstored.Clear();
            boards.Clear();
            userEntries.Clear();
            downloads.Clear();
        }

        static ulong GameID { get { return (ulong)new CGameID(SteamUtils.GetAppID()); } }

        public static bool RequestCurrentStats()
        {
            SteamAPI.Post(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool StoreStats()
        {
            foreach (string name in unstored)
            {
                SteamAPI.Post(new UserAchievementStored_t { m_nGameID = GameID, m_rgchAchievementName = name });
            }
            unstored.Clear();
            SteamAPI.Post(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool SetAchievement(string name)
        {
            bool achieved;
            if (!achievements.TryGetValue(name, out achieved) || !achieved) unstored.Add(name);
            achievements[name] = true;
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achievements.TryGetValue(name, out achieved);
            return true;
        }

        // no texts are registered, so the name is the achievement's id
        public static string GetAchievementDisplayAttribute(string name, string key)
        {
            return key == "name" ? name : "";
        }

        public static bool ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo) achievements.Clear();
            return true;
        }

        public static SteamAPICall_t FindOrCreateLeaderboard(string name, ELeaderboardSortMethod sortMethod, ELeaderboardDisplayType displayType)
        {
            if (!boards.Contains(name)) boards.Add(name);
            SteamLeaderboard_t board = new SteamLeaderboard_t((ulong)boards.IndexOf(name) + 1);
            return SteamAPI.Call(new LeaderboardFindResult_t { m_hSteamLeaderboard = board, m_bLeaderboardFound = 1 });
        }

        // details are not kept
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t board, ELeaderboardUploadScoreMethod method, int score, int[] details, int count)
        {
            LeaderboardEntry_t entry;
            bool had = userEntries.TryGetValue(board.m_SteamLeaderboard, out entry);
            bool changed = !had || method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate || score > entry.m_nScore;
            if (changed) userEntries[board.m_SteamLeaderboard] = new LeaderboardEntry_t { m_nGlobalRank = 1, m_nScore = score };
            return SteamAPI.Call(new LeaderboardScoreUploaded_t { m_bSuccess = 1, m_hSteamLeaderboard = board, m_nScore = score, m_bScoreChanged = (byte)(changed ? 1 : 0) });
        }

        // the user is the only one on a board: rank 1, or 0 places from the user
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t board, ELeaderboardDataRequest request, int start, int end)
        {
            int place = request == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser ? 0 : 1;
            LeaderboardEntry_t entry;
            bool found = userEntries.TryGetValue(board.m_SteamLeaderboard, out entry) && start <= place && place <= end;
            downloads.Add(found ? new[] { entry } : new LeaderboardEntry_t[0]);
            return SteamAPI.Call(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = board,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)downloads.Count),
                m_cEntryCount = downloads[downloads.Count - 1].Length
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t entries, int index, out LeaderboardEntry_t entry, int[] details, int max)
        {
            LeaderboardEntry_t[] list = downloads[(int)entries.m_SteamLeaderboardEntries - 1];
            entry = index < list.Length ? list[index] : new LeaderboardEntry_t();
            return index < list.Length;
        }
    }
}

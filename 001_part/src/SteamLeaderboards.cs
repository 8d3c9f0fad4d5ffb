using UnityEngine;
using Steamworks;
using System.Collections.Generic;

//keeps each practice record and its steam leaderboard (named after the record's key) on the better of the two
public class SteamLeaderboards : MonoBehaviour
{
    //steam forgets a call whose handler is collected, so they are kept here
    private List<object> callResults = new List<object>();

    public void SynchronizeScoreWithSteamLeaderboard(string key)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        CallResult<LeaderboardFindResult_t> found = CallResult<LeaderboardFindResult_t>.Create((result, failure) => LeaderboardFound(key, result, failure));
        found.Set(SteamUserStats.FindOrCreateLeaderboard(key, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
        callResults.Add(found);
    }

    private void LeaderboardFound(string key, LeaderboardFindResult_t result, bool failure)
    {
        if (failure || result.m_bLeaderboardFound == 0)
        {
            return;
        }
        SteamUserStats.UploadLeaderboardScore(result.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, PracticeScorePersistanceManager.Instance.getScoreFromDatastring(key), null, 0);

        CallResult<LeaderboardScoresDownloaded_t> downloaded = CallResult<LeaderboardScoresDownloaded_t>.Create((entries, downloadFailure) => EntryDownloaded(key, entries, downloadFailure));
        downloaded.Set(SteamUserStats.DownloadLeaderboardEntries(result.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 0));
        callResults.Add(downloaded);
    }

    //a better online score (from another computer) becomes the local record, without uploading it again
    private void EntryDownloaded(string key, LeaderboardScoresDownloaded_t entries, bool failure)
    {
        LeaderboardEntry_t entry;
        if (failure || entries.m_cEntryCount == 0 || !SteamUserStats.GetDownloadedLeaderboardEntry(entries.m_hSteamLeaderboardEntries, 0, out entry, null, 0))
        {
            return;
        }
        if (entry.m_nScore > PracticeScorePersistanceManager.Instance.getScoreFromDatastring(key))
        {
            PracticeScorePersistanceManager.Instance.UpdateScoreFromDatastring(key, entry.m_nScore, true);
        }
    }
}

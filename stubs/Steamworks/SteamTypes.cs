// Stand-in for Steamworks.NET: ids, results and callback structs the game reads.
namespace Steamworks
{
    public enum EResult { k_EResultOK = 1, k_EResultFail = 2, k_EResultInvalidParam = 8 }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
        public static explicit operator ulong(CGameID id) { return id.m_GameID; }
    }

    public static class SteamUtils
    {
        // the Steamworks example app id
        public static AppId_t GetAppID() { return new AppId_t(480); }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }
}

// Stand-in for the Steamworks.NET SteamManager script: the stand-in client is always there, and this runs its callbacks once a frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;

    // made on first use and kept over scene loads
    public static bool Initialized
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("SteamManager").AddComponent<SteamManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return true;
        }
    }

    void Update()
    {
        SteamAPI.RunCallbacks();
    }
}

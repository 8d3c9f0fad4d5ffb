// Stand-in for the sound-manager asset: keeps volumes, connections, what is playing and how often each sound was asked for; no sound is made.
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public enum PlayMethod { ContinuousPlayThrough, ContinuousPlayThroughWithDelay, OncePlayThrough, OncePlayThroughWithDelay }

    public delegate void SongCallBack();

    static SoundManager instance;

    // never called: no song plays, so none ends
    public SongCallBack OnSongEnd;
    List<SoundConnection> soundConnections = new List<SoundConnection>();
    SoundConnection currentConnection;
    float crossDuration, volumeMusic = 1f, volumeSFX = 1f;
    string lastSound;
    Dictionary<string, int> timesPlayed = new Dictionary<string, int>();

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public static string CurrentMusic { get { return Instance.currentConnection == null ? null : Instance.currentConnection.level; } }
    public static string LastSound { get { return Instance.lastSound; } }
    public static int TimesPlayed(string clipName) { int times; return Instance.timesPlayed.TryGetValue(clipName, out times) ? times : 0; }

    void Awake()
    {
        if (instance == null) instance = this;
    }

    public static SoundConnection CreateSoundConnection(string level, PlayMethod method, AudioClip[] audioList)
    {
        return new SoundConnection(level, method, audioList);
    }

    // a connection replaces the one of the same name
    public static void AddSoundConnection(SoundConnection connection)
    {
        Instance.soundConnections.RemoveAll(c => c.level == connection.level);
        Instance.soundConnections.Add(connection);
    }

    public static void PlayConnection(SoundConnection connection, bool continueFromCurrent, int songIndex)
    {
        Instance.currentConnection = connection;
    }

    public static void PlayConnection(string connectionName)
    {
        SoundConnection connection = Instance.soundConnections.Find(c => c.level == connectionName);
        if (connection != null) Instance.currentConnection = connection;
    }

    public static void PlaySFX(string clipName)
    {
        Instance.lastSound = clipName;
        Instance.timesPlayed[clipName] = TimesPlayed(clipName) + 1;
    }
    public static void SetCrossDuration(float duration) { Instance.crossDuration = duration; }
    public static void SetVolumeMusic(float volume) { Instance.volumeMusic = volume; }
    public static void SetVolumeSFX(float volume) { Instance.volumeSFX = volume; }
    public static float GetVolumeMusic() { return Instance.volumeMusic; }
    public static float GetVolumeSFX() { return Instance.volumeSFX; }
}

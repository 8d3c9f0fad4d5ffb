using System.Runtime.CompilerServices;
using UnityEngine;

//the game's sound front: every event the game reports plays the sound named after it, and the music
//follows the moods (menu or game, background while paused, half volume until the main menu first shows)
public class AudioManager : MonoBehaviour
{
    //set by the loading screen, which starts the menu music before this object exists
    public static float musicVolume = 1f;
    public static float nextCrossDuration;
    public static SoundConnection currentConnection;
    //the collision-sound option: a dropplet bouncing off a wall is heard or not
    public static bool collisionSound = true;

    public static AudioManager Instance { get; private set; }

    public MusicEvent menuMusic;
    public MusicEvent gameMusic;
    public float backgroundVolumeFactor = 0.3f;

    SoundConnection menuConnection, gameConnection;
    MusicEvent currentMusic;
    bool fullVolumeAllowed, inBackground, paused;

    public void CustomStart()
    {
        Instance = this;
        currentMusic = menuMusic;
        menuConnection = currentConnection != null ? currentConnection : CreateConnection(menuMusic);
        gameConnection = CreateConnection(gameMusic);
    }

    SoundConnection CreateConnection(MusicEvent music)
    {
        SoundConnection connection = SoundManager.CreateSoundConnection(music.triggerEvent + 0, music.playMethod, music.music.ToArray());
        SoundManager.AddSoundConnection(connection);
        return connection;
    }

    void PlayMusic(SoundConnection connection, MusicEvent music)
    {
        currentConnection = connection;
        currentMusic = music;
        inBackground = false;
        SoundManager.SetCrossDuration(music.fadeTimeToEvent);
        SoundManager.PlayConnection(connection, false, 0);
        nextCrossDuration = music.fadeTimeWithinEvent;
        SoundManager.SetCrossDuration(nextCrossDuration);
        ApplyMusicVolume();
    }

    void ApplyMusicVolume()
    {
        //until the main menu shows, the music stays at the half volume the loading screen started it with
        float factor = !fullVolumeAllowed ? 0.5f : inBackground ? backgroundVolumeFactor : 1f;
        SoundManager.SetVolumeMusic(currentMusic.volume * musicVolume * factor);
    }

    void PlaySound([CallerMemberName] string sound = null)
    {
        SoundManager.PlaySFX(sound);
    }

    public void setMusicVolume(float volume0to1, bool duringGameStart)
    {
        musicVolume = volume0to1;
        if (!duringGameStart)
        {
            ApplyMusicVolume();
        }
    }

    public void SetSoundVolume(float volume0to1)
    {
        SoundManager.SetVolumeSFX(volume0to1);
    }

    public void PutMusicInBackgroundMode()
    {
        inBackground = true;
        ApplyMusicVolume();
    }

    public void PutMusicInForegroundMode()
    {
        inBackground = false;
        ApplyMusicVolume();
    }

    public void AllowFullSoundVolume()
    {
        fullVolumeAllowed = true;
        ApplyMusicVolume();
    }

    public void FinishedInitialMenuLoading()
    {
        PlaySound();
        if (currentConnection == null)
        {
            PlayMusic(menuConnection, menuMusic);
        }
    }

    public void UserRequestedGameStart_GameAppearing()
    {
        PlaySound();
        PlayMusic(gameConnection, gameMusic);
    }

    public void UserRequestedGameQuit_MenuAppearing()
    {
        PlaySound();
        PlayMusic(menuConnection, menuMusic);
    }

    public void ButtonActivated(GameObject button = null) { PlaySound(); }
    public void SpinnerButtonActivated(GameObject button = null) { PlaySound(); }
    public void ButtonGainingFocus(MenuItemInterface item) { PlaySound(); }
    public void NextMapRequestedInMapMenu() { PlaySound(); }
    public void PreviousMapRequestedInMapMenu() { PlaySound(); }
    public void MenuScreenAppearAnimation(MenuAnimationControllerUniversal screen) { PlaySound(); }
    public void MenuScreenDisappearAnimation(MenuAnimationControllerUniversal screen) { PlaySound(); }
    public void LoadingStartButtonPlaceholder_ForDescriptionScreen_Appearing() { PlaySound(); }
    public void UserRequestedGameStart_LeaveMenu() { PlaySound(); }
    public void UserRequestedGameQuit_LeaveGame() { PlaySound(); }
    public void GameRestart_LeaveLastGame() { PlaySound(); }
    public void GameRestart_NewGameAppearing() { PlaySound(); }
    public void GamePaused() { paused = true; PlaySound(); }

    //the menus also unpause on entering mode select; only a pause that was on is heard ending
    public void GameResumedAfterPause()
    {
        if (paused)
        {
            PlaySound();
        }
        paused = false;
    }

    public void GameStartCountdownUpdated(int value, bool isFirst, bool isGo) { PlaySound(); }
    public void GameResumeCountdownUpdated(int value, bool isFirst, bool isGo) { PlaySound(); }
    public void GameRestartCountdownUpdated(int value, bool reachedZero) { PlaySound(); }
    public void GameWinnerDecided(bool nearlyNewRecord, bool newRecord) { PlaySound(); }
    public void AvatarIsDestroyed(PlayerBody body) { PlaySound(); }
    public void AvatarIsDestroyed_Final(PlayerBody body) { PlaySound(); }

    public void DroppletSpawning(InkDroppletScript dropplet, bool duringInitialSpawn) { PlaySound(); }
    public void DroppletStartsColorChange(InkDroppletScript dropplet, ColorContainer color) { PlaySound(); }
    public void DroppletIsDoneWithColorChange(InkDroppletScript dropplet, ColorContainer color) { PlaySound(); }
    public void DroppletHitWall(InkDroppletScript dropplet) { if (collisionSound) PlaySound(); }
    public void BlastMadeDroppletChangeColor_OutsideTrailsMode(InkDroppletScript dropplet, BlastScript blast, ColorContainer color) { PlaySound(); }
    public void AvatarCollectedDroppletInTrailsMode(PlayerAvatarScript avatar, InkDroppletScript dropplet) { PlaySound(); }
    public void BlastMadeDroppletFollowNewAvatar_InTrailsMode(InkDroppletScript dropplet, PlayerAvatarScript avatar, BlastScript blast) { PlaySound(); }
    public void DroppletIsShotInTrailsMode(InkDroppletScript dropplet) { PlaySound(); }
    public void DroppletIsPreparedForShootingInTrailsMode(InkDroppletScript dropplet) { PlaySound(); }
    public void DroppletLoosesMaster_AfterShotAndWallHit_InTrailsMode(InkDroppletScript dropplet) { PlaySound(); }
    public void DroppletExplodesAfterGoalHit(InkDroppletScript dropplet) { PlaySound(); }

    public void GoalWallExplodes(GoalWall wall) { PlaySound(); }
    public void GoalWallExplodes_Last(GoalWall wall) { PlaySound(); }
    public void RainWallExplodes(RainPointWall wall) { PlaySound(); }
    public void RainWallExplodes_Final(RainPointWall wall) { PlaySound(); }
}

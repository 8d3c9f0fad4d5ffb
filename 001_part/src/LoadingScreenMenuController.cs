using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class LoadingScreenMenuController : MonoBehaviour
{
	public GameObject LoadingScreenParent;
	
	public FocusGuardianNormal LoadingScreenForusGuardian;
	FocusGuardianNormal currentGuardian;
	
	public MenuAnimationControllerUniversal LoadingScreenAnimationController;
	public GameObject LoadingScreen_Start_Button;
	
	public LoadingDescriptionButtonCombiner startButtonCombiner;
	int updatesPassedSinceStartup;
	
	public LoadingScreenFadeController fadeController;
	public GameObject fadeInCover;

	public List<Camera> allCameras;

	public List<MenuBackgroundCircleVertexAdjustment> allMenuBackgroundCircles = new List<MenuBackgroundCircleVertexAdjustment>();
	public List<PreviewInkDroppletScale> allMenuInkDropplets = new List<PreviewInkDroppletScale>();
	public List<PreviewAvatarScale> allMenuPreviewAvatars = new List<PreviewAvatarScale>();
	public List<BackgroundCircleCutoff> allButtonCutoffs = new List<BackgroundCircleCutoff>();





	public static bool loadingSceneWasUsed = false;
	public static LoadingScreenMenuController instance;

	int framesPassedSinceLoadingMessageAppeared = -1;
	void Update()
	{

		if(!musicStarted) //play music after start, as onreverbzone must be executed after onmousesensor awake()-calls, so that it can be modified there
		{

			musicStarted = true;
			MagicallyPlayMainMusic ();
		}

		//Input action checks
		if (MainMenuController.UserStartInput())
		{
			startUserInputAction();
		} else if (MainMenuController.UserAcceptInput())
		{
			acceptUserInputAction();
		} else if((Input.touchCount > 0) && (MainMenuController.currentControlMethod != ControlMethod.touch)) //before any button is pressed the input system must be reset to be able to switch input modes later on
		{
			MainMenuController.currentControlMethod = ControlMethod.touch;
		}

		//mouse movement handling
		if (MainMenuController.changedAwayFromMouseLastFrame > 0) {
			MainMenuController.changedAwayFromMouseLastFrame--;
		} else if(!Input.mousePosition.Equals(MainMenuController.lastMousePosition))
		{
			if(MainMenuController.CurrentControlMethod != ControlMethod.mouse) //current control method should be active method
			{
				MainMenuController.CurrentControlMethod = ControlMethod.mouse;
				if(currentGuardian != null)
				{
					currentGuardian.InputChangedToMouse();
				} 
			}
			if(currentGuardian != null)
			{
				currentGuardian.mouseMoved(); //invoke effect function of current guardian
			} 
			
		}
		MainMenuController.lastMousePosition = Input.mousePosition;

		if(framesPassedSinceLoadingMessageAppeared != -1)
		{
			if(framesPassedSinceLoadingMessageAppeared < 10)
				framesPassedSinceLoadingMessageAppeared++;

			if(framesPassedSinceLoadingMessageAppeared == 5)
			{
				LoadMainMenu();
				frameOfLoadingFinish = Time.frameCount;
			}
		}
	
	}
	int frameOfLoadingFinish = int.MaxValue;
	void acceptUserInputAction() //user pressed Enter key
	{
		if(currentGuardian != null)
		{
			currentGuardian.userAcceptAction();
		}
	}
	
	void startUserInputAction() //user pressed Start/Escape
	{
		if(currentGuardian != null)
		{
			currentGuardian.userEscapeAction(true);
		}
	}
	public MusicEvent mainMenuMusicEvent;
	
	void Awake()
	{
		if(PlatformHelper.IsIOSPlattform())
		{
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 60;
			QualitySettings.vSyncCount = 0;
		}else if(PlatformHelper.IsMobilePlattform())
		{
			Application.targetFrameRate = 60;
		}



		MainMenuController.setScreenOrientationChangeAllowed(true);

		instance = this;
		loadingSceneWasUsed = true;

		DontDestroyOnLoad(LoadingScreenParent);

		//init
		for(int i=0; i < allMenuBackgroundCircles.Count; i++)
		{
			if(allMenuBackgroundCircles[i] == null)
				continue;
			allMenuBackgroundCircles[i].CustomStart(); //moved here to create mesh collider once on loading first level, as opposed to loading every single mainmenu
			allMenuBackgroundCircles[i].updateMeshes();				
		}

		for(int i=0; i < allMenuInkDropplets.Count; i++)
		{
			if(allMenuInkDropplets[i] == null)
				continue;
			allMenuInkDropplets[i].CustomStart();
			allMenuInkDropplets[i].updateMeshes();				
		}

		for(int i=0; i < allMenuPreviewAvatars.Count; i++)
		{
			if(allMenuPreviewAvatars[i] == null)
				continue;
			allMenuPreviewAvatars[i].CustomStart();
			allMenuPreviewAvatars[i].updateMeshes();				
		}

		for(int i=0; i < allButtonCutoffs.Count; i++)
		{
			if(allButtonCutoffs[i] == null)
				continue;
			allButtonCutoffs[i].CustomStart();
			allButtonCutoffs[i].updateMeshes();				
		}





		LoadingScreenForusGuardian.CustomStart ();
		currentGuardian = LoadingScreenForusGuardian; //at this point forcus guardian is always of FocusGuardianNormal class. This var should make it not necessary to constantly typecast it from FocusGuardian to FocusGuardianNormal
		
		LoadingScreenAnimationController.CustomStart ();
		

		LanguageDataController.ForceLanguageUpdate ();


		fadeInCover.SetActive(true);
		fadeController.StartFade();

	}

	bool executedLateStart = false;

	void LateUpdate() //moved here because apparently awake or start can be called faster than late update
	{
		if(!executedLateStart)
		{
			LateStart();
			executedLateStart = true;
		}
	}
	bool musicStarted = false;
	void LateStart()
	{
	}

	public void ShowLoadingScreen()
	{
		currentGuardian = LoadingScreenForusGuardian;
		currentGuardian.prepareForActivation();
		
		LoadingScreenAnimationController.appearOverTime();
		fadeInCover.SetActive(false);
	}
	public void StartButtonPressed()
	{
		if(Time.frameCount - 5 > frameOfLoadingFinish && !mainMenuTransitionStarted)
		{
			goto_MainGame();
			AudioManager.Instance.ButtonActivated ();
		}

	}
	bool mainMenuTransitionStarted = false;
	void goto_MainGame()
	{
		mainMenuTransitionStarted = true;
		LoadingScreenAnimationController.disappearOverTime (MainMenuController.Instance.firstMenuAnimationController);
		
		//now perform the transition to the main menu
		currentGuardian.deactivate ();
		
		currentGuardian = null;
		
	}
	internal void menuScreenAppeared ()
	{
		framesPassedSinceLoadingMessageAppeared = 0;
	}
	void LoadMainMenu()
	{
		
		Application.LoadLevel("PreloadingScene");
		if(currentGuardian == null)
		{
			Debug.Log("isnull");
		}
		currentGuardian.activate ();
		updatesPassedSinceStartup++;
		LoadingScreenAnimationController.gameOrMenuLoadingCompleted();
		
	}

	public void MagicallyPlayMainMusic()
	{
		AudioManager.musicVolume = MusicVolumeDataController.getCurrentlySetVolume ();
		if (AudioManager.musicVolume == 0)
			return;
		SoundConnection connection = SoundManager.CreateSoundConnection(mainMenuMusicEvent.triggerEvent.ToString() + 0,mainMenuMusicEvent.playMethod,mainMenuMusicEvent.music.ToArray());
		
		SoundManager.AddSoundConnection(connection);
		if(connection != null && connection.soundsToPlay.Count > 0)
		{
			SoundManager.SetCrossDuration(1.3f);
			SoundManager.SetVolumeMusic(mainMenuMusicEvent.volume * AudioManager.musicVolume * 0.5f);
			SoundManager.PlayConnection(connection,false,0); //i tried doing this during fade of logo, but then the cross fade effect sounded slower.
			
			SoundManager.SetCrossDuration(mainMenuMusicEvent.fadeTimeToEvent);
			SoundManager.PlayConnection(connection,false,0);
			
			AudioManager.nextCrossDuration = mainMenuMusicEvent.fadeTimeWithinEvent;
			
			SoundManager.Instance.OnSongEnd = null;
			SoundManager.SetCrossDuration(AudioManager.nextCrossDuration);
			SoundManager.PlayConnection(connection,false,0);
		
			AudioManager.currentConnection = connection;
		}

		
		
		
	}
	
}

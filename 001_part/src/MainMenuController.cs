/*
 * Runs the game's menu as a set of screens that hand control to each other through animations.
 * Awake starts every collaborator in a fixed order while all screen parents are briefly active,
 * then hides them again. A button press goes through ButtonPressed, which records the chosen mode
 * and calls one goto_ transition. Each transition deactivates the current focus guardian, prepares
 * the next one and tells an animation controller to disappear toward a successor. The controllers
 * report back through menuScreenDisappeared and menuScreenAppeared, which start the next
 * animation, load, restart or leave the game level, activate the prepared guardian and report
 * screen types to the one-switch manager. Update polls keyboard, gamepad, touch and mouse to track
 * the static control-method state and forwards escape and accept input to the current guardian.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


public class MainMenuController : MonoBehaviour
{
	/// <summary>
	/// Input-manager button names read with Input.GetButtonDown. The start button pauses the game
	/// or escapes a menu, and the accept button confirms through the current guardian.
	/// </summary>
	public const string gamepadStartString = "Pause Button";
	public const string gamepadAcceptString = "Menu Button";
	
	/// <summary>
	/// Keyboard counterparts of the two gamepad buttons: Escape acts like the start button and
	/// Return like the accept button.
	/// </summary>
	public const KeyCode keyboardStartKeyCode = KeyCode.Escape;
	public const KeyCode keyboardAcceptKeyCode = KeyCode.Return;
	
	/// <summary>
	/// PlayerPrefs key read by ShouldCameraBeRotated. When the key has never been saved, the camera
	/// counts as not rotated.
	/// </summary>
	public const string CameraRotatedSaveKey = "CameraRotatedKey";
	
	#region public static settings
	public static readonly string SliderKey = "touchBorderWidthSliderPosition";
	
	#region game mode types
	/// <summary>
	/// Chosen by the Play or Practice button on the first screen. setupGameMode combines it with
	/// GameModeMenu into GlobalData.GameMode, and it also decides which mode-selection screen the
	/// game returns to.
	/// </summary>
	public enum GeneralModeMenu
	{
		Practice,
		Play
	}
	/// <summary>
	/// Goal can only be chosen from the Play mode-selection screen, because the training screen has
	/// buttons for Arena, Trails and Rain only.
	/// </summary>
	public enum GameModeMenu
	{
		Arena,
		Trails,
		Rain,
		Goal
	}
	public GameModeMenu GameModeMenuPart
	{
		get
		{
			return gameMode;
		}
	}
	public GeneralModeMenu GeneralMode
	{
		get
		{
			return generalMode;
		}
	}
	
	/// <summary>
	/// Holds the first enum value, Arena, until a mode button sets it. goto_Options_Menu also reads
	/// it to pick the options variant.
	/// </summary>
	private GameModeMenu gameMode;
	/// <summary>
	/// Starts as Play, so a quit or reset before any choice falls back to the Play mode-selection
	/// screen.
	/// </summary>
	private GeneralModeMenu generalMode = GeneralModeMenu.Play;
	#endregion
	
	#region screens
	public GameObject PlayerSelectScreenParent;
	public GameObject OptionsScreenParent;
	public GameObject FirstScreenParent;
	public GameObject ModeSelectionScreenParent;
	public GameObject ModeSelectionTrainingScreenParent;
	public GameObject LevelSelectScreenParent;
	public GameObject DescriptionLoadingScreenParent;
	public GameObject GeneralOpticsParent;
	public GameObject GamePauseMainParent;
	
	/// <summary>
	/// Filled in Awake with the eight screen parents. All of them are switched on so their
	/// components can start, then all are switched off.
	/// </summary>
	private List<GameObject> allScreens;
	#endregion
	
	#region focus guardians
	public FocusGuardianNormal FirstScreenGuardian;
	public FocusGuardianNormal ModeSelectionGuardian;
	public FocusGuardianNormal ModeSelectionTrainingGuardian;
	public FocusGuardianNormal MapSelectionGuardian;
	
	public FocusGuardianNormal PlayerSelectionGuardian;
	public FocusGuardianNormal OptionsMainGuardian;
	public FocusGuardianNormal DescriptionLoadingGuardian;
	public FocusGuardianNormal GamePauseMainGuardian;

	/// <summary>
	/// The guardian that receives escape, accept and mouse events. It is null during gameplay and
	/// right after leaving the pause screen. The goto_ methods that call deactivate on it without a
	/// check expect a guardian to be set.
	/// </summary>
	public FocusGuardianNormal currentGuardian;
	
	/// <summary>
	/// Collects every guardian, including those returned by optionMenuSelector. Awake uses it only
	/// to start each one and then deactivate it.
	/// </summary>
	private List<FocusGuardianNormal> focusGuardians = new List<FocusGuardianNormal>();
	#endregion
	
	#region functional objects
	public AudioManager audioManager;
	public OptionsMenuSelector optionMenuSelector;
	public MenuAnimationControllerUniversal firstMenuAnimationController;
	public MenuAnimationControllerUniversal modeSelectAnimationController;
	public MenuAnimationControllerUniversal modeSelectTrainingAnimationController;
	public MenuAnimationControllerUniversal mapSelectAnimationController;
	public MenuAnimationControllerUniversal playerSelectAnimationController;
	public MenuAnimationControllerUniversal optionsMainAnimationController;
	public MenuAnimationControllerUniversal descriptionLoadingAnimationController;
	public MenuAnimationControllerUniversal fadeInAndOutOfGameAnimationController;
	public MenuAnimationControllerUniversal GamePauseMainAnimationController;
	
	public PlayerSelectScreen playerSelector;
	public GameObject touchBorder;
	public MicroButtonManager microButtonManager;
	
	public NoTochscreenBackground noTouchscreenBackgroundManager;
	
	public MapManager mapManager;
	public GlobalVariablesSetter globalVariablesSetter;
	public MapPresenter mapPresenter;
	public OneSwitchManager oneSwitchManager;
	#endregion
	
	#region buttons
	public GameObject Main_Play_Button;
	public GameObject Main_Practice_Button;
	public GameObject Main_Options_Button;
	public GameObject Main_Quit_Button;
	
	public ButtonNormal Main_Quit_Button_Button;
	
	public GameObject Mode_Arena_Button;
	public GameObject Mode_Trails_Button;
	public GameObject Mode_Goal_Button;
	public GameObject Mode_Rain_Button;
	public GameObject Mode_Back_Button;
	
	public GameObject ModeTraining_Arena_Button;
	public GameObject ModeTraining_Trails_Button;
	public GameObject ModeTraining_Rain_Button;
	public GameObject ModeTraining_Back_Button;
	
	public GameObject PlayerSelect_StartGame_Button;
	public GameObject PlayerSelect_Back_Button;
	
	public GameObject MapSelect_Back_Button;
	public GameObject MapSelect_Next_Button;
	public GameObject MapSelect_Modifier_Button;
	
	public GameObject DescripionLoading_Start_Button;
	
	public GameObject Options_Back_Button;
	public GameObject Options_Back_ButtonArena;
	public GameObject Options_Back_ButtonTrails;
	public GameObject Options_Back_ButtonRain;
	public GameObject Options_Back_ButtonGoal;

	public GameObject GamePause_Resume_Button;
	public GameObject GamePause_RestartSameMap_Button;
	public GameObject GamePause_RestartRandomMap_Button;
	public GameObject GamePause_Quit_Button;
	
	public GameObject theWholeMenu;
	public GameObject PauseGui;
	#endregion
	
	#region graphics and objects
	public ScoreBoard ScoreBoardVersus;
	
	public GameplayCamera gameplayCamera;
	public MenuBackgroundCamera menuBackgroundCamera;
	public PracticeScorePersistanceManager practiceScorePersistanceManager;
	public UniversalGameController universalGameController;
			
	public GameObject pauseButton;
	
	public MenuBackgroundRailGraphic menuBackgroundRailGraphic;
	
	public List<Camera> allCameras;
	#endregion
	
	public List<MenuBackgroundCircleVertexAdjustment> allMenuBackgroundCircles = new List<MenuBackgroundCircleVertexAdjustment>();
	public List<PreviewInkDroppletScale> allMenuInkDropplets = new List<PreviewInkDroppletScale>();
	public List<PreviewAvatarScale> allMenuPreviewAvatars = new List<PreviewAvatarScale>();
	public List<MenuGoalWall> allMenuGoalWalls = new List<MenuGoalWall>();
	public List<BackgroundCircleCutoff> allButtonCutoffs = new List<BackgroundCircleCutoff>();
	
	
	#region input modes
	/// <summary>
	/// Setting a method other than mouse locks the cursor and sets mouseActiveSinceXFrames to -1.
	/// Setting mouse unlocks the cursor and starts that count at 0. Both cases store the current
	/// mouse position and open a 10-frame window in which Update does not check mouse movement.
	/// </summary>
	public static ControlMethod CurrentControlMethod
	{
		get
		{
			return currentControlMethod;
		}
		set
		{
			if (value != ControlMethod.mouse)
			{
				Screen.lockCursor = true;
				mouseActiveSinceXFrames = -1;
			}
			else
			{
				Screen.lockCursor = false;
				mouseActiveSinceXFrames = 0;
			}
			
			currentControlMethod = value;
			lastMousePosition = Input.mousePosition;
			changedAwayFromMouseLastFrame = 10;
		}
	}
	
	/// <summary>
	/// Backing field, and it is public. Update writes touch straight to it, which skips the setter:
	/// the cursor lock, the position snapshot and the 10-frame window all stay as they were.
	/// </summary>
	public static ControlMethod currentControlMethod;
	
	/// <summary>
	/// Update counts this down by one each frame. While it is above zero, mouse movement is not
	/// checked, so the method cannot flip back to mouse during the first frames after a change.
	/// </summary>
	public static int changedAwayFromMouseLastFrame;
	
	/// <summary>
	/// Counts frames since the method became mouse, up to 60, and is -1 otherwise. ButtonPressed
	/// drops mouse-button presses while the count is below 2. For example, the setter gives 0 in
	/// the switching frame, the same Update raises it to 1, and only from the next Update on is it
	/// 2.
	/// </summary>
	public static int mouseActiveSinceXFrames;
	
	/// <summary>
	/// Refreshed at the end of every Update, so the mouse-movement check compares the position with
	/// the previous frame.
	/// </summary>
	public static Vector3 lastMousePosition;

	/// <summary>
	/// Static, so it keeps its value for the whole run. It stays false until the first screen has
	/// fully appeared, and until then Space also counts as accept.
	/// </summary>
	private static bool enteredFirstMenuAtLeastOnce;
	#endregion
	
	private bool startedMainMenuMusicFirstTime;
	
	/// <summary>
	/// Set by the focus-loss and pause callbacks. Update consumes it one frame later and presses
	/// the pause button then.
	/// </summary>
	private bool shouldPauseNextFrameDueToFocusLoss;
	
	/// <summary>
	/// Assigned in Awake. If several instances woke, the last one to do so would be the one
	/// returned.
	/// </summary>
	private static MainMenuController mainMenuInstance;

	/// <summary>
	/// Frame number recorded once the level has loaded under the description screen. Starting at
	/// int.MaxValue makes the start-button check fail until a load has happened. For example, a
	/// load at frame 100 lets the start button work from frame 103 on.
	/// </summary>
	private int frameOfLastLevelLoadingFininsh = int.MaxValue;
	
	public static MainMenuController Instance
	{
		get
		{
			return mainMenuInstance;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Settings are restored before audio and global variables start, because those may read them.
	/// Mesh-based menu graphics are built while theWholeMenu is active. If no loading scene ran,
	/// the first screen is shown at once; otherwise menuScreenDisappeared shows it when the loading
	/// screen disappears.
	/// </summary>
	private void Awake()
	{
		GlobalData.RestoreSavedSettings();
		
		audioManager.CustomStart();
		
		globalVariablesSetter.customStart();
		
		GlobalColors.initializeColorScores();
		
		mainMenuInstance = this;
		
		PauseGui.SetActive(false);
		
		gameplayCamera.deactivateCamera();
		menuBackgroundCamera.clearBackgroundWhite();
		
		theWholeMenu.SetActive(true);
		
		// this loop has to occur before the screen is deactivated
		for (int i = 0; i < allMenuBackgroundCircles.Count; i++)
		{
			// Null entries in these inspector lists are skipped instead of throwing.
			if (allMenuBackgroundCircles[i] == null)
			{
				continue;
			}
			
			allMenuBackgroundCircles[i].CustomStart();
			allMenuBackgroundCircles[i].updateMeshes();
		}
		
		for (int i = 0; i < allMenuInkDropplets.Count; i++)
		{
			if (allMenuInkDropplets[i] == null)
			{
				continue;
			}
			
			allMenuInkDropplets[i].CustomStart();
			allMenuInkDropplets[i].updateMeshes();
		}
		
		for (int i = 0; i < allMenuPreviewAvatars.Count; i++)
		{
			if (allMenuPreviewAvatars[i] == null)
			{
				continue;
			}
			
			allMenuPreviewAvatars[i].CustomStart();
			allMenuPreviewAvatars[i].updateMeshes();
		}
		
		for (int i = 0; i < allMenuGoalWalls.Count; i++)
		{
			if (allMenuGoalWalls[i] == null)
			{
				continue;
			}
			
			allMenuGoalWalls[i].CustomStart();
			allMenuGoalWalls[i].updateMeshes();
		}
		
		for (int i = 0; i < allButtonCutoffs.Count; i++)
		{
			if (allButtonCutoffs[i] == null)
			{
				continue;
			}
			
			allButtonCutoffs[i].CustomStart();
			allButtonCutoffs[i].updateMeshes();
		}
		
		// Each screen parent must be active while the CustomStart calls below run on objects
		// beneath it. The loop near the end of Awake switches them off again.
		allScreens = new List<GameObject>();
		allScreens.Add(PlayerSelectScreenParent);
		allScreens.Add(OptionsScreenParent);
		allScreens.Add(FirstScreenParent);
		allScreens.Add(ModeSelectionScreenParent);
		allScreens.Add(ModeSelectionTrainingScreenParent);
		allScreens.Add(LevelSelectScreenParent);
		allScreens.Add(DescriptionLoadingScreenParent);
		allScreens.Add(GamePauseMainParent);
		
		for (int i = 0; i < allScreens.Count; i++)
		{
			allScreens[i].SetActive(true);
		}
		
		optionMenuSelector.CustomStart();
		
		focusGuardians.Add(FirstScreenGuardian);
		focusGuardians.Add(MapSelectionGuardian);
		focusGuardians.Add(ModeSelectionGuardian);
		focusGuardians.Add(ModeSelectionTrainingGuardian);
		
		focusGuardians.Add(PlayerSelectionGuardian);
		
		focusGuardians.Add(DescriptionLoadingGuardian);		
		focusGuardians.Add(GamePauseMainGuardian);
		
		// The options menu supplies its own guardians, one for each options variant chosen in
		// goto_Options_Menu.
		focusGuardians.AddRange(optionMenuSelector.getFocusGuardians());
		
		// Every guardian is started and left inactive. Only the guardian a transition prepares is
		// activated later, in menuScreenAppeared.
		for (int i = 0; i < focusGuardians.Count; i++)
		{
			focusGuardians[i].CustomStart();
			focusGuardians[i].deactivate();
		}
		
		// The scoreboard is reset and then hidden until a game is running.
		ScoreBoardVersus.newGame();
		
		ScoreBoardVersus.gameObject.SetActive(false);
		
		microButtonManager.CustomStart();
		
		noTouchscreenBackgroundManager.CustomStart();
		
		noTouchscreenBackgroundManager.deactivate();
		
		// The gameplay camera object is switched on with a cleared background but stays
		// deactivated, as set above, until player selection or a game needs it.
		gameplayCamera.gameObject.SetActive(true);
		gameplayCamera.ClearBackground();
		
		mapPresenter.CustomStart();
		
		mapManager.customStart();
		
		practiceScorePersistanceManager.CustomStart();
		
		universalGameController.customStart();
		
		playerSelector.CustomStart();
		
		firstMenuAnimationController.CustomStart();
		modeSelectAnimationController.CustomStart();
		modeSelectTrainingAnimationController.CustomStart();
		mapSelectAnimationController.CustomStart();
		fadeInAndOutOfGameAnimationController.CustomStart();
		
		optionsMainAnimationController.CustomStart();
		descriptionLoadingAnimationController.CustomStart();
		
		playerSelectAnimationController.CustomStart();
		
		GamePauseMainAnimationController.CustomStart();
		
		// The map manager is hidden until setupAndLoadGameLevel switches it on.
		mapManager.gameObject.SetActive(false);
		
		for (int i = 0; i < allScreens.Count; i++)
		{
			allScreens[i].SetActive(false);
		}
		
		LanguageDataController.ForceLanguageUpdate();
		
		// Platforms without a quit option, and demo mode, hide the quit button.
		if (PlatformHelper.PlatformHasNoQuit() || DemoMode.HideQuitButton())
		{
			Main_Quit_Button_Button.Deactivate();
		}
		
		if (!LoadingScreenMenuController.loadingSceneWasUsed)
		{
			goto_StartScreen_Initially();
		}
	}
	
	/// <summary>
	/// The first branch that applies wins each frame: a deferred pause, then start input, then
	/// accept input, then touch. Mouse detection runs separately after that and is skipped during
	/// the countdown window or when no guardian is active, such as during play.
	/// </summary>
	private void Update()
	{
		if (shouldPauseNextFrameDueToFocusLoss)
		{
			// sets pausing to occur one frame after the game has lost and regained focus
			// otherwise it leads to bugs with the sound
			shouldPauseNextFrameDueToFocusLoss = false;
			
			if (pauseButton.activeSelf)
			{
				ButtonPressed(pauseButton);
			}
		}
		else if (UserStartInput())
		{
			// Reports whether the gamepad button, rather than Escape, caused this press. The
			// result is passed on to the guardian's escape handling.
			bool byGamePad = Input.GetButtonDown(gamepadStartString);
			startUserInputAction(byGamePad);
		}
		else if (UserAcceptInput())
		{
			acceptUserInputAction();
		}
		else if (Input.touchCount > 0 && currentControlMethod != ControlMethod.touch)
		{
			// Writes the field directly, so the cursor lock and the countdown window that the
			// property would set do not happen here.
			currentControlMethod = ControlMethod.touch;
		}
		
		if (changedAwayFromMouseLastFrame > 0)
		{
			changedAwayFromMouseLastFrame--;
		}
		else if (currentGuardian != null)
		{
			// Any mouse movement or a held left button switches to mouse and tells the guardian.
			// If the method was already mouse but the cursor is locked, the cursor is only
			// unlocked. In both cases the guardian is told the mouse moved.
			if (!Input.mousePosition.Equals(lastMousePosition) || Input.GetMouseButton(0))
			{
				if (CurrentControlMethod != ControlMethod.mouse)
				{
					CurrentControlMethod = ControlMethod.mouse;
					
					if (currentGuardian != null)
					{
						currentGuardian.InputChangedToMouse();
					}
				}
				else if (Screen.lockCursor)
				{
					Screen.lockCursor = false;
				}
				
				if (currentGuardian != null)
				{
					currentGuardian.mouseMoved();
				}
			}
		}
		
		lastMousePosition = Input.mousePosition;
		
		// Capped at 60. Only the thresholds below 2 are read, in ButtonPressed.
		if (currentControlMethod == ControlMethod.mouse && mouseActiveSinceXFrames < 60)
		{
			mouseActiveSinceXFrames++;
		}
	}
	
	/// <summary>
	/// Losing focus outside the editor schedules a pause for the next frame instead of pausing now.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if (!(focusStatus || Application.isEditor))
		{
			shouldPauseNextFrameDueToFocusLoss = true;
		}
	}
	
	/// <summary>
	/// Being suspended outside the editor schedules the same deferred pause as losing focus.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{		
		if (pauseStatus && !Application.isEditor)
		{
			shouldPauseNextFrameDueToFocusLoss = true;
		}
	}
	
	/// <summary>
	/// Matches the pressed object by reference against each known button and runs at most one
	/// transition. Afterwards it plays either the normal button sound or the spinner sound, or no
	/// sound at all.
	/// </summary>
	public void ButtonPressed(GameObject pressedButton)
	{
		if (Input.GetMouseButton(0))
		{
			// A mouse press in the first frames after switching to mouse, while the method is
			// controller or mouse, is ignored entirely, with no sound.
			if ((currentControlMethod == ControlMethod.controller || currentControlMethod == ControlMethod.mouse) && mouseActiveSinceXFrames < 2)
			{
				return;
			}
		}
		
		bool normalSound = false;
		
		bool spinnerOnPauseButton = false;
		
		// Every button except the map presenter object gets the normal sound, unless a branch
		// below clears it again.
		if (pressedButton != mapPresenter.gameObject)
		{
			normalSound = true;
		}
		#region checking buttons
		if (pressedButton == Main_Options_Button)
		{
			goto_Options_Menu(false);
		}
		else if (pressedButton == MapSelect_Modifier_Button)
		{
			goto_Options_Menu(true);
		}
		else if (pressedButton == Main_Play_Button)
		{
			generalMode = GeneralModeMenu.Play;
			goto_ModeSelection_From_FirstScreen();
		}
		else if (pressedButton == Main_Practice_Button)
		{
			generalMode = GeneralModeMenu.Practice;
			goto_ModeTrainingSelection_From_FirstScreen();
		}
		else if (pressedButton == Mode_Arena_Button)
		{
			gameMode = GameModeMenu.Arena;
			// GlobalData.GameMode is set as soon as a mode is chosen, so it is already correct on
			// the map-selection screen.
			setupGameMode();
			goto_MapSelect_From_ModeSelection();
		}
		else if (pressedButton == Mode_Trails_Button)
		{
			gameMode = GameModeMenu.Trails;
			setupGameMode();
			goto_MapSelect_From_ModeSelection();
		}
		else if (pressedButton == Mode_Rain_Button)
		{
			gameMode = GameModeMenu.Rain;
			setupGameMode();
			goto_MapSelect_From_ModeSelection();
		}
		else if (pressedButton == Mode_Goal_Button)
		{
			gameMode = GameModeMenu.Goal;
			setupGameMode();
			goto_MapSelect_From_ModeSelection();
		}
		else if (pressedButton == ModeTraining_Arena_Button)
		{
			gameMode = GameModeMenu.Arena;
			setupGameMode();
			goto_MapSelect_From_ModeSelectionTraining();
		}
		else if (pressedButton == ModeTraining_Trails_Button)
		{
			gameMode = GameModeMenu.Trails;
			setupGameMode();
			goto_MapSelect_From_ModeSelectionTraining();
		}
		else if (pressedButton == ModeTraining_Rain_Button)
		{
			gameMode = GameModeMenu.Rain;
			setupGameMode();
			goto_MapSelect_From_ModeSelectionTraining();
		}
		else if (pressedButton == PlayerSelect_Back_Button)
		{
			goto_MapSelect_From_PlayerSelection();
		}
		else if (pressedButton == Options_Back_Button)
		{
			// Only the back button of the main-menu options saves settings. The four per-mode back
			// buttons return to map selection without calling SaveOptions.
			SaveOptions();
			goto_StartScreen_From_Options();
		}
		else if (pressedButton == Options_Back_ButtonArena)
		{
			goto_MapSelect_From_Options();
		}
		else if (pressedButton == Options_Back_ButtonTrails)
		{
			goto_MapSelect_From_Options();
		}
		else if (pressedButton == Options_Back_ButtonRain)
		{
			goto_MapSelect_From_Options();
		}
		else if (pressedButton == Options_Back_ButtonGoal)
		{
			goto_MapSelect_From_Options();
		}
		else if (pressedButton == Mode_Back_Button)
		{
			goto_StartScreen_From_ModeSelection();
		}
		else if (pressedButton == ModeTraining_Back_Button)
		{
			goto_StartScreen_From_ModeTrainingSelection();
		}
		else if (pressedButton == PlayerSelect_StartGame_Button)
		{
			// Pins the screen to its current orientation before the game is entered.
			setScreenOrientationChangeAllowed(false);
			
			goto_LoadingDescriptionScreen_From_PlayerSelection();
		}
		else if (pressedButton == DescripionLoading_Start_Button)
		{
			// we need to wait a little for nan errors
			// for some reason in some situations when the game start button is pressed and
			// a large amount of points on the player trail have been created
			// actually in the 4.2 version there were no problems
			// but there beeing no problems just happens to not produce errors anyway
			
			// with the frame option there seem to be no nan errors arising
			// still theoretically there might be a time option necessary, but
			// it is hard to test if that is really true
			if (Time.frameCount - 2 > frameOfLastLevelLoadingFininsh)
			{
				goto_Game_From_DescriptonLoading();
			}
			else
			{
				normalSound = false;
			}
		}
		else if (pressedButton == GamePause_Quit_Button)
		{
			// Quit leads back to the mode-selection screen of the current general mode.
			if (generalMode == GeneralModeMenu.Play)
			{
				goto_ModeSelection_From_GamePauseMain();
			}
			else
			{
				goto_ModeTrainingSelection_From_GamePauseMain();
			}
		}
		else if (pressedButton == GamePause_RestartSameMap_Button)
		{
			setScreenOrientationChangeAllowed(false);
			
			goto_GameRestartSameMap_From_GamePauseMain();
		}
		else if (pressedButton == GamePause_RestartRandomMap_Button)
		{
			setScreenOrientationChangeAllowed(false);
			
			goto_GameRestartRandomMap_From_GamePauseMain();
		}
		else if (pressedButton == GamePause_Resume_Button)
		{
			setScreenOrientationChangeAllowed(false);
			
			goto_Game_From_GamePauseMain();
		}
		else if (pressedButton == MapSelect_Next_Button)
		{
			setScreenOrientationChangeAllowed(false);
			
			goto_PlayerSelect_From_MapSelect();
		}
		else if (pressedButton == MapSelect_Back_Button)
		{
			goto_ModeSelection_From_MapSelection();
		}
		else if (pressedButton == Main_Quit_Button)
		{
			Debug.Log("quit1");
			
			// On iPhone, Android and WP8 players this button does nothing beyond logging.
			if (Application.platform != RuntimePlatform.IPhonePlayer &&
			    Application.platform  != RuntimePlatform.Android &&
			    Application.platform  != RuntimePlatform.WP8Player)
			{
				Debug.Log("quit2");
				Application.Quit();
			}
		}
		else if (pressedButton == pauseButton)
		{
			// When a primary mouse press reaches the pause button while the cursor is locked, the
			// first press only unlocks the cursor and plays the spinner sound. A later press opens
			// the pause screen.
			if (PlatformHelper.primaryMouseButtonPressed())
			{
				if (Screen.lockCursor)
				{
					normalSound = false;
					
					spinnerOnPauseButton = true;
					
					Screen.lockCursor = false;
				}
				else
				{
					goto_GamePauseMain_From_Game();
				}
			}
			else
			{
				goto_GamePauseMain_From_Game();
			}
		}
		#endregion
		
		if (normalSound)
		{
			AudioManager.Instance.ButtonActivated(pressedButton);
		}
		else if (spinnerOnPauseButton)
		{
			AudioManager.Instance.SpinnerButtonActivated();
		}
	}
	
	/// <summary>
	/// Public entry to pause. It acts only while the pause button is visible, that is, during play,
	/// and clears any deferred pause so Update does not act on it.
	/// </summary>
	public void PauseGame()
	{
		if (pauseButton.activeSelf)
		{
			shouldPauseNextFrameDueToFocusLoss = false;
			goto_GamePauseMain_From_Game();
		}
	}
	
	public bool GameCouldBePaused()
	{
		return pauseButton.activeSelf;
	}
	
	/// <summary>
	/// Does nothing on iOS. Allowing rotation limits auto-rotation to the two landscape
	/// orientations. Forbidding it reads Screen.orientation, stores the value and assigns it back,
	/// which fixes the screen to that value.
	/// </summary>
	public static void setScreenOrientationChangeAllowed(bool isAllowed)
	{
		if (PlatformHelper.IsIOSPlattform())
		{
			return;
		}
		
		if (isAllowed)
		{
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		else
		{
			lastAutomaticallyChosenScreenOrientation = Screen.orientation;
			
			Screen.orientation = lastAutomaticallyChosenScreenOrientation;
		}
	}
	
	private static ScreenOrientation lastAutomaticallyChosenScreenOrientation;
	
	/// <summary>
	/// Tears the game down and restores the menu. It prepares, but does not activate, the guardian
	/// of the mode-selection screen matching generalMode. menuScreenAppeared activates it once that
	/// screen is shown.
	/// </summary>
	private void resetAfterGameEnded()
	{
		gameplayCamera.ClearBackground();
		
		ScoreBoardVersus.gameObject.SetActive(false);
		
		GlobalPrefabManager.deactivateAllGameObjects();
		
		Resources.UnloadUnusedAssets();
		
		universalGameController.quitGame();
		
		ScoreBoardVersus.gameObject.SetActive(false);
		
		mapManager.disableAllMaps();
		
		mapManager.gameObject.SetActive(false);
		
		theWholeMenu.SetActive(true);
		microButtonManager.restoreButtonsAndRestoreSizeForMenu();
		
		microButtonManager.gameObject.SetActive(false);
		
		if (generalMode == GeneralModeMenu.Play)
		{
			currentGuardian = ModeSelectionGuardian;
		}
		else
		{
			currentGuardian = ModeSelectionTrainingGuardian;
		}
		
		currentGuardian.prepareForActivation();
	}
	
#region menu options
	private void SaveOptions()
	{
		GlobalData.SaveSettings();
	}
#endregion
	
#region gameloading
	/// <summary>
	/// Persists between games. It is passed to getRandomMapIdentifier as the previous map, and a
	/// same-map restart reuses it unchanged.
	/// </summary>
	private string selectedMap;
	
	private enum GameRestartSheduled
	{
		none,
		randomMap,
		sameMap,
		normal
	}
	
	/// <summary>
	/// Set by the goto_ methods. menuScreenDisappeared reads it to tell a quit from a restart, and
	/// setupAndLoadGameLevel reads it to choose the map.
	/// </summary>
	private GameRestartSheduled gameRestartSheduled;
	
	/// <summary>
	/// Map choice: a new game takes a random map or the presented one. A restart takes a random map
	/// for randomMap, keeps the old map for sameMap, and for normal takes a random one only if
	/// random is selected. Any other value, in practice none, takes a random map. Setup then runs
	/// in a fixed order from game data through game objects to camera and background.
	/// </summary>
	private void setupAndLoadGameLevel(bool completelyNewGame)
	{
		setupGameMode();

		if (completelyNewGame)
		{
			// choose new random map, when a map is selected
			// on DescriptionLoadingScreen
			if (mapPresenter.RandomMapSelected())
			{
				selectedMap = mapPresenter.MapManagerCopy.getRandomMapIdentifier(selectedMap);
			}
			else
			{
				// otherwise load selected map
				selectedMap = mapPresenter.getCurrentMapIdentifier();
			}
		}
		else if (gameRestartSheduled == GameRestartSheduled.randomMap)
		{
			selectedMap = mapPresenter.MapManagerCopy.getRandomMapIdentifier(selectedMap);
		}
		else if (gameRestartSheduled != GameRestartSheduled.sameMap)
		{
			if (gameRestartSheduled == GameRestartSheduled.normal)
			{
				if(mapPresenter.RandomMapSelected())
				{
					selectedMap = mapPresenter.MapManagerCopy.getRandomMapIdentifier(selectedMap);
				}
			}
			else
			{
				selectedMap = mapPresenter.MapManagerCopy.getRandomMapIdentifier(selectedMap);
			}
		}
		
		GlobalData.setChosenMap(selectedMap);
		
		#region go through other screens
		playerSelector.gameObject.SetActive(false);
		
		microButtonManager.setupWhetherBigButtonsInUse();
		
		GlobalData.setupDataForGame();

		PlayerBody.setupAvatarGameMode();
		
		InkDroppletScript.setupInkDroppletGameMode();
		
		BlastScript.setupBlastGameMode();
		
		universalGameController.gameObject.SetActive(true);
		
		microButtonManager.gameObject.SetActive(true);
		
		microButtonManager.PrepareForGame();
		
		// Only a new game highlights all micro buttons; a restart stops any highlighting.
		if (completelyNewGame)
		{
			microButtonManager.highlightEverythingInitially();
		}
		else
		{
			microButtonManager.stopAllHighlighting();
		}
		
		gameplayCamera.activateCamera();
		gameplayCamera.init();
		
		// With big buttons in use the gameplay camera clears its background. Without them it does
		// not clear, and the no-touchscreen background is activated below instead.
		if (microButtonManager.anyBigButtonsInUse())
		{
			gameplayCamera.ClearBackground();
		}
		else
		{
			gameplayCamera.DoNotClearBackground();
		}

		Resources.UnloadUnusedAssets();

		mapManager.gameObject.SetActive(true);
		
		universalGameController.setupGame();
		
		if (!microButtonManager.anyBigButtonsInUse())
		{
			noTouchscreenBackgroundManager.activate();
			noTouchscreenBackgroundManager.InitializeForNewGame();
		}
		else
		{
			noTouchscreenBackgroundManager.deactivate();
		}
		
		// Tells the description screen that loading has finished.
		descriptionLoadingAnimationController.gameOrMenuLoadingCompleted();
		#endregion
	}
	
	/// <summary>
	/// Maps the pair of general mode and menu mode to a GameMode value. A pair with no match, such
	/// as Practice with Goal, leaves GlobalData.GameMode as it was.
	/// </summary>
	private void setupGameMode()
	{
		if (generalMode == GeneralModeMenu.Practice)
		{
			if (gameMode == GameModeMenu.Arena)
			{
				GlobalData.GameMode = GameMode.ArenaPractice;	
			}
			else if (gameMode.Equals(GameModeMenu.Trails))
			{
				GlobalData.GameMode = GameMode.TrailsPractice;
			}
			else if (gameMode.Equals(GameModeMenu.Rain))
			{
				GlobalData.GameMode = GameMode.RainPractice;
			}
			else if (gameMode.Equals(GameModeMenu.Goal))
			{
				GlobalData.GameMode = GameMode.GoalPractice;
			}
		}
		else if (generalMode == GeneralModeMenu.Play)
		{
			if (gameMode == GameModeMenu.Arena)
			{
				GlobalData.GameMode = GameMode.ArenaPlay;	
			}
			else if (gameMode.Equals(GameModeMenu.Trails))
			{
				GlobalData.GameMode = GameMode.TrailsPlay;
			}
			else if (gameMode.Equals(GameModeMenu.Rain))
			{
				GlobalData.GameMode = GameMode.RainPlay;
			}
			else if (gameMode.Equals(GameModeMenu.Goal))
			{
				GlobalData.GameMode = GameMode.GoalPlay;
			}
		}
	}
	#endregion
	
#region animation module
	/// <summary>
	/// Called when a screen animation has finished disappearing. It starts the successor's
	/// appearance, or loads, quits or restarts the game. It then reports a pair of screens to
	/// MenuTransitionMiddle, whose successor may differ from the one passed in, such as the fade
	/// controller on restart or resume.
	/// </summary>
	public void menuScreenDisappeared(MenuAnimationControllerUniversal whatDisappeared, MenuAnimationControllerUniversal successor)
	{
		MenuAnimationControllerUniversal resultingFirstDisappearedMenu;
		
		MenuAnimationControllerUniversal resultingSuccessor;
		
		bool adsCouldBeShown = true;
		
		if (whatDisappeared == firstMenuAnimationController)
		{
			oneSwitchManager.MainMenuLeft();
		}
		
		// The main loading screen's parent is destroyed and the first screen is shown. Processing
		// continues through the branches below with the same arguments.
		if (whatDisappeared.isMainLoadingScreen)
		{
			// cleanup
			Destroy(LoadingScreenMenuController.instance.LoadingScreenParent);
			
			goto_StartScreen_Initially();
		}
		

		if (whatDisappeared == firstMenuAnimationController || whatDisappeared == modeSelectAnimationController ||
			whatDisappeared == modeSelectTrainingAnimationController || whatDisappeared == mapSelectAnimationController ||
			whatDisappeared == optionsMainAnimationController || whatDisappeared == playerSelectAnimationController)
		{
			resultingFirstDisappearedMenu = whatDisappeared;
			resultingSuccessor = successor;
			
			// Player selection switches on the micro buttons and the gameplay camera and stops the
			// menu background camera from clearing. Any other successor except the description
			// screen switches the gameplay camera off again.
			if (successor == playerSelectAnimationController)
			{
				microButtonManager.gameObject.SetActive(true);
				gameplayCamera.activateCamera();
				menuBackgroundCamera.doNotClear();
			}
			else if (successor != descriptionLoadingAnimationController)
			{
				gameplayCamera.deactivateCamera();
			}
			
			if (whatDisappeared == playerSelectAnimationController)
			{
				menuBackgroundCamera.clearBackgroundWhite();
			}
			
			successor.appearOverTime();
		}
		else if (whatDisappeared == descriptionLoadingAnimationController)
		{
			resultingFirstDisappearedMenu = whatDisappeared;
			resultingSuccessor = successor;
			
			// Moving from description to gameplay starts the game, fades it in and hides the whole
			// menu.
			if (successor == fadeInAndOutOfGameAnimationController)
			{
				AudioManager.Instance.UserRequestedGameStart_GameAppearing();

				universalGameController.startGame();
				fadeInAndOutOfGameAnimationController.appearOverTime();
				theWholeMenu.SetActive(false);
			}
			else
			{
				successor.appearOverTime();
			}
		}
		else if (whatDisappeared == GamePauseMainAnimationController)
		{
			if (successor == modeSelectAnimationController ||  successor == modeSelectTrainingAnimationController)
			{
				// game shall be abandoned by the player
				if (gameRestartSheduled == GameRestartSheduled.none)
				{	
					resultingFirstDisappearedMenu = whatDisappeared;
					resultingSuccessor = successor;
					
					noTouchscreenBackgroundManager.deactivate();
					
					gameplayCamera.deactivateCamera();
					menuBackgroundCamera.clearBackgroundWhite();
					
					AudioManager.Instance.UserRequestedGameQuit_MenuAppearing();
					
					resetAfterGameEnded();
					
					if (generalMode == GeneralModeMenu.Play)
					{
						modeSelectAnimationController.useLongerAppearingDurationNextTime();
						modeSelectAnimationController.appearOverTime();
					}
					else
					{
						modeSelectTrainingAnimationController.useLongerAppearingDurationNextTime();
						modeSelectTrainingAnimationController.appearOverTime();
					}
				}
				else
				{
					resultingFirstDisappearedMenu = whatDisappeared;
					resultingSuccessor = fadeInAndOutOfGameAnimationController;
					
					restartGame();
				}
			}
			else
			{
				// otherwise lead back to game
				adsCouldBeShown = false;
				
				resultingFirstDisappearedMenu = whatDisappeared;
				resultingSuccessor = fadeInAndOutOfGameAnimationController;
				
				universalGameController.PauseScreenDisappeared();
				
				Instance.DisableMouseDuringGame();
			}
		}
		else if (whatDisappeared == fadeInAndOutOfGameAnimationController)
		{
			// resume game already behind screen
			GlobalData.unPauseGame();
			
			if (gameRestartSheduled != GameRestartSheduled.none)
			{
				restartGame();
				
				resultingFirstDisappearedMenu = whatDisappeared;
				resultingSuccessor = fadeInAndOutOfGameAnimationController;
			}
			else
			{
				resultingFirstDisappearedMenu = whatDisappeared;
				resultingSuccessor = successor;
			}
		}
		else
		{
			resultingFirstDisappearedMenu = whatDisappeared;
			resultingSuccessor = successor;
		}
		
		MenuTransitionMiddle(resultingFirstDisappearedMenu, resultingSuccessor, adsCouldBeShown);
	}
	
	/// <summary>
	/// Unpauses and resets scores before reloading, so the reloaded level starts with fresh scores.
	/// It then fades the new game in and hides the menu.
	/// </summary>
	private void restartGame()
	{
		GlobalData.unPauseGame();
		
		GlobalData.resetPlayerScores();
		
		setupAndLoadGameLevel(false);
		
		universalGameController.startGame();
		
		fadeInAndOutOfGameAnimationController.gameObject.SetActive(true);
		fadeInAndOutOfGameAnimationController.appearOverTime();
		
		theWholeMenu.SetActive(false);
		
		AudioManager.Instance.GameRestart_NewGameAppearing();
	}
	
	/// <summary>
	/// Called when a screen has finished appearing. It activates the guardian that the preceding
	/// goto_ call prepared; that guardian is null when gameplay appears.
	/// </summary>
	public void menuScreenAppeared(MenuAnimationControllerUniversal whatAppeared)
	{
		MenuTransitionEnd(whatAppeared);
		
		if (whatAppeared == firstMenuAnimationController)
		{
			oneSwitchManager.MainMenuEntered();
		}
		
		if (whatAppeared == playerSelectAnimationController)
		{
			playerSelector.ScreenAppearedCompletely();
		}
		
		// Rotation is allowed again on mode selection, pause, map selection and the first screen.
		// Player selection, description and gameplay keep the orientation pinned when they were
		// entered.
		if (whatAppeared == modeSelectAnimationController || whatAppeared == modeSelectTrainingAnimationController
			|| whatAppeared == GamePauseMainAnimationController
			|| whatAppeared == mapSelectAnimationController
			|| whatAppeared == firstMenuAnimationController)
		{
			setScreenOrientationChangeAllowed(true);
		}
		
		if (whatAppeared == firstMenuAnimationController)
		{
			enteredFirstMenuAtLeastOnce = true;
			
			startedMainMenuMusicFirstTime = true;
		}
		
		// activate new guardian
		if (currentGuardian != null)
		{
			currentGuardian.activate();
		}
		
		if (whatAppeared == modeSelectAnimationController || whatAppeared == modeSelectTrainingAnimationController)
		{
			GlobalData.unPauseGame();
		}
		
		// The level is loaded while the description screen is visible, and its frame number is
		// recorded for the start-button delay in ButtonPressed.
		if (whatAppeared == descriptionLoadingAnimationController)
		{
			setupAndLoadGameLevel(true);
			
			frameOfLastLevelLoadingFininsh = Time.frameCount;
		}
		else if (whatAppeared == fadeInAndOutOfGameAnimationController)
		{
			// The pause button appears only after the game has fully faded in.
			pauseButton.SetActive(true);
		}
	}
	#endregion
	
#region transition functions
	/// <summary>
	/// Hides the pause button, which also stops further pause presses and PauseGame calls, pauses
	/// the game and gives input to the pause guardian. A locked cursor is freed when playing with
	/// the mouse.
	/// </summary>
	private void goto_GamePauseMain_From_Game()
	{
		pauseButton.SetActive(false);
		
		GlobalData.pauseGame();
		
		PauseGui.SetActive(true);
		
		if (currentGuardian != null)
		{
			currentGuardian.deactivate();
		}
		
		currentGuardian = GamePauseMainGuardian;
		currentGuardian.prepareForActivation();
		
		if (currentControlMethod == ControlMethod.mouse && Screen.lockCursor)
		{
			Screen.lockCursor = false;
		}
		
		GamePauseMainAnimationController.appearOverTime();
	}

	/// <summary>
	/// With null as successor, menuScreenDisappeared takes its resume-to-game path.
	/// </summary>
	private void goto_Game_From_GamePauseMain()
	{
		currentGuardian.deactivate();
		currentGuardian = null;
		
		GamePauseMainAnimationController.disappearOverTime(null); // leads to resume game behind screen
	}
	
	/// <summary>
	/// The goto_ transitions between menu screens share a pattern: activate the target screen
	/// parent, swap and prepare the guardian, then let the old screen's animation disappear toward
	/// the new one.
	/// </summary>
	private void goto_StartScreen_From_ModeSelection()
	{
		FirstScreenParent.SetActive(true);
		
		currentGuardian.deactivate();
		currentGuardian = FirstScreenGuardian;
		currentGuardian.prepareForActivation();
		
		modeSelectAnimationController.disappearOverTime(firstMenuAnimationController);
	}
	
	private void goto_StartScreen_From_ModeTrainingSelection()
	{
		FirstScreenParent.SetActive(true);
		
		currentGuardian.deactivate();
		currentGuardian = FirstScreenGuardian;
		currentGuardian.prepareForActivation();
		
		modeSelectTrainingAnimationController.disappearOverTime(firstMenuAnimationController);
	}
	
	private void goto_StartScreen_From_Options()
	{
		FirstScreenParent.SetActive(true);
		
		currentGuardian.deactivate();
		currentGuardian = FirstScreenGuardian;
		currentGuardian.prepareForActivation();
		
		optionsMainAnimationController.disappearOverTime(firstMenuAnimationController);
	}
	
	/// <summary>
	/// Public because the path after the loading screen uses it as well as Awake. It sets the
	/// guardian without deactivating a previous one.
	/// </summary>
	public void goto_StartScreen_Initially()
	{
		AudioManager.Instance.FinishedInitialMenuLoading();
		
		FirstScreenParent.SetActive(true);
		
		currentGuardian = FirstScreenGuardian;
		currentGuardian.prepareForActivation();
		
		firstMenuAnimationController.appearOverTime();
	}
	
	/// <summary>
	/// Clearing the restart state makes the later fade-out count as a plain start, not a restart.
	/// </summary>
	private void goto_Game_From_DescriptonLoading()
	{
		AudioManager.Instance.UserRequestedGameStart_LeaveMenu();
			
		gameRestartSheduled = GameRestartSheduled.none;
		
		descriptionLoadingAnimationController.disappearOverTime(fadeInAndOutOfGameAnimationController);
		
		currentGuardian.deactivate();
		currentGuardian = null;
	}

	/// <summary>
	/// The player choices are written to global data before the screen leaves.
	/// </summary>
	private void goto_LoadingDescriptionScreen_From_PlayerSelection()
	{
		playerSelector.updateGlobalPlayerDataAndStopAcceptingChanges();

		playerSelectAnimationController.disappearOverTime(descriptionLoadingAnimationController);
		
		currentGuardian.deactivate();
		currentGuardian = DescriptionLoadingGuardian;
		currentGuardian.prepareForActivation();
	}
	
	private void goto_MapSelect_From_ModeSelection()
	{
		LevelSelectScreenParent.SetActive(true);
		
		modeSelectAnimationController.disappearOverTime(mapSelectAnimationController);

		currentGuardian.deactivate();
		currentGuardian = MapSelectionGuardian;
		currentGuardian.prepareForActivation();
	}
	
	private void goto_MapSelect_From_ModeSelectionTraining()
	{
		LevelSelectScreenParent.SetActive(true);
		
		modeSelectTrainingAnimationController.disappearOverTime(mapSelectAnimationController);
		
		currentGuardian.deactivate();
		currentGuardian = MapSelectionGuardian;
		currentGuardian.prepareForActivation();
	}
	
	/// <summary>
	/// Player choices are committed here too, and the player selector object is hidden when going
	/// back.
	/// </summary>
	private void goto_MapSelect_From_PlayerSelection()
	{
		LevelSelectScreenParent.SetActive(true);
		
		playerSelector.updateGlobalPlayerDataAndStopAcceptingChanges();

		playerSelectAnimationController.disappearOverTime(mapSelectAnimationController);
		
		currentGuardian.deactivate();
		currentGuardian = MapSelectionGuardian;
		currentGuardian.prepareForActivation();
		
		playerSelector.gameObject.SetActive(false);
	}
	
	private void goto_MapSelect_From_Options()
	{
		LevelSelectScreenParent.SetActive(true);
		
		optionsMainAnimationController.disappearOverTime(mapSelectAnimationController);
		
		currentGuardian.deactivate();
		currentGuardian = MapSelectionGuardian;
		currentGuardian.prepareForActivation();
	}
	
	private void goto_ModeSelection_From_FirstScreen()
	{
		ModeSelectionScreenParent.SetActive(true);
		
		firstMenuAnimationController.disappearOverTime(modeSelectAnimationController);
		
		currentGuardian.deactivate();
		currentGuardian = ModeSelectionGuardian;
		currentGuardian.prepareForActivation();
	}
	
	private void goto_ModeTrainingSelection_From_FirstScreen()
	{
		ModeSelectionTrainingScreenParent.SetActive(true);
		
		firstMenuAnimationController.disappearOverTime(modeSelectTrainingAnimationController);
		
		currentGuardian.deactivate();
		currentGuardian = ModeSelectionTrainingGuardian;
		currentGuardian.prepareForActivation();
	}
	
	/// <summary>
	/// From map selection the options variant follows gameMode, and any value other than Arena,
	/// Trails or Rain falls through to Goal. From the first screen the main-menu variant is used.
	/// </summary>
	private void goto_Options_Menu(bool calledFromMapSelect)
	{
		FocusGuardianNormal selectedGuardian;
		
		if (calledFromMapSelect)
		{
			if (gameMode == GameModeMenu.Arena)
			{
				selectedGuardian = optionMenuSelector.selectMenuType(OptionsMenuSelector.OptionsMenuType.Arena);
			}
			else if (gameMode == GameModeMenu.Trails)
			{
				selectedGuardian = optionMenuSelector.selectMenuType(OptionsMenuSelector.OptionsMenuType.Trails);
			}
			else if (gameMode == GameModeMenu.Rain)
			{
				selectedGuardian = optionMenuSelector.selectMenuType(OptionsMenuSelector.OptionsMenuType.Rain);
			}
			else
			{
				selectedGuardian = optionMenuSelector.selectMenuType(OptionsMenuSelector.OptionsMenuType.Goal);
			}
		}
		else
		{
			selectedGuardian = optionMenuSelector.selectMenuType(OptionsMenuSelector.OptionsMenuType.MainMenu);
		}
		
		OptionsScreenParent.SetActive(true);
		
		if (calledFromMapSelect)
		{
			mapSelectAnimationController.disappearOverTime(optionsMainAnimationController);
		}
		else
		{
			firstMenuAnimationController.disappearOverTime(optionsMainAnimationController);
		}
		
		currentGuardian.deactivate();
		currentGuardian = selectedGuardian;
		currentGuardian.prepareForActivation();
	}
	
	/// <summary>
	/// Returns to whichever mode-selection screen matches generalMode, with its guardian.
	/// </summary>
	private void goto_ModeSelection_From_MapSelection()
	{
		(generalMode == GeneralModeMenu.Play ? ModeSelectionScreenParent : ModeSelectionTrainingScreenParent).SetActive(true);
		
		currentGuardian.deactivate();
		
		if (generalMode == GeneralModeMenu.Play)
		{
			currentGuardian = ModeSelectionGuardian;
			currentGuardian.prepareForActivation();
			 
			mapSelectAnimationController.disappearOverTime(modeSelectAnimationController);
		}
		else
		{
			currentGuardian = ModeSelectionTrainingGuardian;
			currentGuardian.prepareForActivation();
			
			mapSelectAnimationController.disappearOverTime(modeSelectTrainingAnimationController);
		}
	}
	
	/// <summary>
	/// Setting none makes menuScreenDisappeared treat the pause screen's exit as a quit to Play
	/// mode selection.
	/// </summary>
	private void goto_ModeSelection_From_GamePauseMain()
	{
		AudioManager.Instance.UserRequestedGameQuit_LeaveGame();
		
		currentGuardian.deactivate(); // immediatly to avoid null reference exception from pressing escape
		currentGuardian = null;
		
		gameRestartSheduled = GameRestartSheduled.none;

		GamePauseMainAnimationController.disappearOverTime(modeSelectAnimationController, true, false);
		pauseButton.SetActive(false);
	}

	/// <summary>
	/// Public restart path used while a game runs. It schedules a normal restart and fades the game
	/// out. Because the fade controller is the one disappearing, menuScreenDisappeared restarts
	/// instead of showing mode selection.
	/// </summary>
	public void goto_GameRestart_From_GameCountdown()
	{
		pauseButton.SetActive(false);
		
		if (currentGuardian != null)
		{
			currentGuardian.deactivate();
		}
		
		currentGuardian = null;
		
		gameRestartSheduled = GameRestartSheduled.normal;
		
		fadeInAndOutOfGameAnimationController.disappearOverTime(modeSelectAnimationController, false, true);
		
		AudioManager.Instance.GameRestart_LeaveLastGame();
	}
	
	/// <summary>
	/// The pause screen disappears toward mode selection, but the randomMap schedule makes
	/// menuScreenDisappeared restart with a new random map.
	/// </summary>
	private void goto_GameRestartRandomMap_From_GamePauseMain()
	{
		// deactivate to avoid null reference exception from pressing escape
		currentGuardian.deactivate(); 
		currentGuardian = null;
		
		gameRestartSheduled = GameRestartSheduled.randomMap;
		
		GamePauseMainAnimationController.disappearOverTime(modeSelectAnimationController, false, true);
		pauseButton.SetActive(false);
		
		AudioManager.Instance.GameRestart_LeaveLastGame();
	}
	
	/// <summary>
	/// Same route as the random restart, but sameMap keeps selectedMap for the reload.
	/// </summary>
	private void goto_GameRestartSameMap_From_GamePauseMain()
	{
		// deactivate to avoid null reference exception from pressing escape
		currentGuardian.deactivate(); 
		currentGuardian = null;
		
		gameRestartSheduled = GameRestartSheduled.sameMap;

		GamePauseMainAnimationController.disappearOverTime(modeSelectAnimationController, false, true);
		pauseButton.SetActive(false);
		
		AudioManager.Instance.GameRestart_LeaveLastGame();
	}
	
	private void goto_ModeTrainingSelection_From_GamePauseMain()
	{
		AudioManager.Instance.UserRequestedGameQuit_LeaveGame();
		
		currentGuardian.deactivate(); // immediatly to avoid null reference exception from pressing escape
		currentGuardian = null;
		
		gameRestartSheduled = GameRestartSheduled.none;
		
		GamePauseMainAnimationController.disappearOverTime(modeSelectTrainingAnimationController, true, false);
		pauseButton.SetActive(false);
	}

	/// <summary>
	/// The player selector is reactivated before its guardian is prepared, and pressed micro-button
	/// state is cleared before player selection.
	/// </summary>
	private void goto_PlayerSelect_From_MapSelect()
	{
		PlayerSelectScreenParent.SetActive(true);
		
		currentGuardian.deactivate();
		currentGuardian = PlayerSelectionGuardian;
		
		playerSelector.reactivate();
		currentGuardian.prepareForActivation();
		
		mapSelectAnimationController.disappearOverTime(playerSelectAnimationController);
		microButtonManager.resetPressedState();
	}
#endregion

#region user inputs
	/// <summary>
	/// During play, start input presses the pause button directly. In menus, the guardian first
	/// handles escape itself; if it reports nothing done, its generic menu-escape is used.
	/// </summary>
	private void startUserInputAction(bool byGamepad)
	{		
		if (pauseButton.activeSelf)
		{
			// set to false, so game eventually pauses only one frame after pause button has been triggered
			// otherwise some layout problems or similar might occur
			shouldPauseNextFrameDueToFocusLoss = false;
			
			ButtonPressed(pauseButton);
		}
		else
		{
			if (currentGuardian != null)
			{
				bool escapeActionTriggeredByGuardian = currentGuardian.userEscapeAction(byGamepad);
				
				if (!escapeActionTriggeredByGuardian)
				{
					currentGuardian.userRequestedMenuEscapeByKeyOrButton();
				}
			}
		}
	}

	private void acceptUserInputAction()
	{
		if (currentGuardian != null)
		{
			currentGuardian.userAcceptAction();
		}
	}
	
	/// <summary>
	/// Always false on iPhone, Android and WP8 players. Elsewhere it is true on the frame the start
	/// button or Escape goes down.
	/// </summary>
	public static bool UserStartInput()
	{		
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WP8Player)
		{
			return false;
		}
		return (Input.GetButtonDown(gamepadStartString) || Input.GetKeyDown(keyboardStartKeyCode));
	}
	
	/// <summary>
	/// Same check as UserStartInput.
	/// </summary>
	public static bool UserReturnToPreviousMenuInput()
	{			
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WP8Player)
		{
			return false;
		}
		return (Input.GetButtonDown(gamepadStartString) || Input.GetKeyDown(keyboardStartKeyCode));
	}
	
	/// <summary>
	/// Space counts as accept only until the first screen has appeared once.
	/// </summary>
	public static bool UserAcceptInput()
	{
		return (Input.GetButtonDown(gamepadAcceptString) || Input.GetKeyDown(keyboardAcceptKeyCode) ||
		        (!enteredFirstMenuAtLeastOnce && Input.GetKeyDown(KeyCode.Space)));
	}
#endregion
	
	/// <summary>
	/// Returns the saved flag when the key exists and false otherwise.
	/// </summary>
	public static bool ShouldCameraBeRotated()
	{
		if (PlayerPrefs.HasKey(CameraRotatedSaveKey))
		{
			bool cameraShouldBeRotated = PlayerPrefsX.GetBool(CameraRotatedSaveKey);
			
			return cameraShouldBeRotated;
		}
		
		return false;
	}
	
	/// <summary>
	/// Used when returning from the pause screen to the game.
	/// </summary>
	internal void DisableMouseDuringGame()
	{
		Screen.lockCursor = true;
	}
	
	/// <summary>
	/// Maps each animation controller to a screen type. FirstIntroScreen is never returned here. A
	/// null or unknown controller logs a message and gives Unknown.
	/// </summary>
	private MenuScreenType DetermineScreen(MenuAnimationControllerUniversal animationController)
	{
		if (animationController == firstMenuAnimationController)
		{
			return MenuScreenType.Main;
		}
		else if (animationController == modeSelectAnimationController)
		{
			return MenuScreenType.ModeSelectPlay;
		}
		else if (animationController == modeSelectTrainingAnimationController)
		{
			return MenuScreenType.ModeSelectPractice;
		}
		else if (animationController == mapSelectAnimationController)
		{
			return MenuScreenType.MapSelect;
		}
		else if (animationController == playerSelectAnimationController)
		{
			return MenuScreenType.PlayerSelect;
		}
		else if (animationController == optionsMainAnimationController)
		{
			return MenuScreenType.Options;
		}
		else if (animationController == descriptionLoadingAnimationController)
		{
			return MenuScreenType.LoadingDescription;
		}
		else if (animationController == fadeInAndOutOfGameAnimationController)
		{
			return MenuScreenType.Gameplay;
		}
		else if (animationController == GamePauseMainAnimationController)
		{
			return MenuScreenType.Pause;
		}
		
		Debug.Log("unknown menu type");
		return MenuScreenType.Unknown;
	}
	
	public enum MenuScreenType
	{
		FirstIntroScreen,
		Main,
		Options,
		ModeSelectPlay,
		ModeSelectPractice,
		MapSelect,
		PlayerSelect,
		LoadingDescription,
		Pause,
		Gameplay,
		Unknown
	}

	/// <summary>
	/// An ad attempt is started as a coroutine only when the new screen is gameplay and the caller
	/// allows it, which excludes resuming from pause. Both screens are then reported as types to
	/// the one-switch manager.
	/// </summary>
	private void MenuTransitionMiddle(MenuAnimationControllerUniversal oldMenu, MenuAnimationControllerUniversal newMenu, bool adsCouldBeShown)
	{
		if (newMenu == fadeInAndOutOfGameAnimationController && adsCouldBeShown)
		{
			StartCoroutine(AdvertisementManager.GetInstance ().TryToShowAd ());
		}
		
		MenuScreenType oldScreen = DetermineScreen(oldMenu);
		MenuScreenType newScreen = DetermineScreen(newMenu);
		
		oneSwitchManager.MenuTransitionMiddle(oldScreen, newScreen);
	}
	
	/// <summary>
	/// Reports the type of the screen that has just finished appearing to the one-switch manager.
	/// </summary>
	private void MenuTransitionEnd(MenuAnimationControllerUniversal newMenu)
	{
		MenuScreenType newScreen = DetermineScreen(newMenu);
		
		oneSwitchManager.MenuTransitionEnd(newScreen);
	}
}

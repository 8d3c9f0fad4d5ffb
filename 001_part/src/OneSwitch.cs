/*
 * Runs the one-switch mode, in which the game is driven by one key tracked through
 * SingleKeyPressManager. On the main menu, enough separate releases of the key turn the mode on,
 * and a long hold turns it off. While the mode is on, a shorter hold pauses any pausable game.
 * Switching swaps options-menu spinners, adds or removes a player selector and saves the flag to
 * PlayerPrefs. Each Update also rewrites two corner labels with localized hints. Other code reads
 * the input delay and scanning speed through the static Instance; both read zero while the mode is
 * off.
 */
using UnityEngine;
using I2.Loc;

public class OneSwitchManager : MonoBehaviour
{

    /// <summary>
    /// The key tracker only advances when this class calls UpdateCustom, which happens on the main
    /// menu or while the mode is on; elsewhere its state stands still.
    /// </summary>
    [SerializeField]
    SingleKeyPressManager space;


    /// <summary>
    /// Counts releases on the main menu; Reset and activation zero it, and it does not grow while
    /// the mode is on.
    /// </summary>
    int spacePressesSinceMainMenuEnter = 0;
    bool enteredMainMenuAtLeastOnce = false;
    public bool isOneSwitchEdition = false;
    public bool oneSwitchModeActive = false;
    
    
    bool showEnableCountdown = false;
    bool showDisableCountdown = false;

    /// <summary>
    /// Seconds the key is held while the mode is on: past 1 the disable countdown shows, and past 4
    /// the mode turns off.
    /// </summary>
    float spacePressedUntilDisableMessage = 1.0f;
    float spacePressedUntilModeSwitchDisable = 4.0f;
    

    /// <summary>
    /// Outside the one-switch edition, the hint appears at the fifth counted release and the mode
    /// turns on at the tenth.
    /// </summary>
    int spacePressedTimesUntilMessage = 5;
    int spacePressedTimesUntilSwitchEnable = 10;

    /// <summary>
    /// Inside the edition, the hint shows from the first release and activation comes at the
    /// fourth.
    /// </summary>
    int spacePressedTimesUntilMessageInOSE = 1;
    int spacePressedTimesUntilSwitchEnableInOSE = 4;

    /// <summary>
    /// True once the key has been seen up after the last toggle. While false, nothing is counted
    /// and no hold disables the mode, so a press left over from a toggle cannot trigger the
    /// opposite switch.
    /// </summary>
    bool spaceDownSinceOneSwitchModeEnabled = true;

    public MoveInPlaceWithCurve messageBarMover;
    public DynamicText topRightLabel;
    public UIAnchor topRightAnchor;

    public DynamicText topLeftLabel;
    public UIAnchor topLeftAnchor;
    
    public GameObject UIParent;

    MainMenuController.MenuScreenType currentMenuScreen = MainMenuController.MenuScreenType.Main;

    // Messages that are shown in the top right corner of aall screens if the mode is active
    public Localize OneSwitchEdition;
    public Localize PressToActivate;
    public Localize ModeActive_OnlyModeActive;
    public Localize ModeActive_KeepPressedToDisable;
    public Localize ModeActive_KeepPressedToPauseOnMenuEntry;
    public Localize ModeActive_PlayerSelectAdvice;
    public Localize ModeActive_PauseGameAdvice;
    public MenuAnimationControllerUniversal firstMenuAnimationController;
    /// <summary>
    /// Makes the bar's first show-or-hide decision happen once, on the first frame after the main
    /// menu starts showing.
    /// </summary>
    bool checkedForShowingMessageBarInitially = false;

    const string IsOneSwitchModeActivatedKEY = "IsOneSwitchModeActivatedKey";

    /// <summary>
    /// Minimum seconds between counted releases; getForcedInputDelay applies it only while the mode
    /// is on.
    /// </summary>
    [SerializeField]
    float forcedInputDelay;

    [SerializeField]
    float scanningSpeed;

    public FocusGuardianNormal optionsMenuFocusGuardian;
    public OptionCircler BorderWidthSpinner;
    public OptionCircler OSE_ScanningSpeedSpinner;
    public OptionCircler AxisInputSpinner;
    public OptionCircler OSE_InputDelaySpinner;

    public OneSwitchSpacePlayerSelector oneSwitchSpacePlayerSelector;
    public FocusGuardianNormal playerSelectionFocusGuardian;
    public UniversalGameController gameController;

    float pressToPauseDuration = 1.5f;
    public float maximumSecondsUntilPressIsNotUsed = 1.5f;
    
    //variables used for signaling in which state we are after an ESC press
    bool pauseRequestedWithoutPause = false;
    
    /// <summary>
    /// Set in Awake, so Instance returns whichever instance woke last.
    /// </summary>
    static OneSwitchManager instance;

    public SingleKeyPressManager Space
    {
        get
        {
            return space;
        }
    }

    public static OneSwitchManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Clears counting, both countdowns and the key tracker. Re-arming
    /// spaceDownSinceOneSwitchModeEnabled lets the very next press count.
    /// </summary>
    void Reset()
    {
        spacePressesSinceMainMenuEnter = 0;
        showEnableCountdown = false;
        showDisableCountdown = false;
        spaceDownSinceOneSwitchModeEnabled = true;
        space.Reset();
    }
    // always reset the space key status when it changes between active or not.
	public void MainMenuEntered(){
        Reset();
        // From the first entry on, UpdateModeState may count presses and toggle the mode.
        enteredMainMenuAtLeastOnce = true;
        UpdateModeState();
    }

	public void MainMenuLeft(){
        // Presses made before leaving are dropped, so counting restarts on the next entry.
        Reset();
        UpdateModeState();
    }

    // Use this for initialization
    void Start () {
        BorderWidthSpinner.CustomStart();
        AxisInputSpinner.CustomStart();

        OSE_InputDelaySpinner.CustomStart();
        OSE_InputDelaySpinner.CustomLocalization();

        OSE_ScanningSpeedSpinner.CustomStart();
        OSE_ScanningSpeedSpinner.CustomLocalization();

        // A saved active flag is re-applied through ActivateOneSwitchMode, which redoes the menu
        // swaps. Its key reset and cleared re-arm flag mean a key already held at launch is not
        // read as a disable hold.
        LoadState();

        if (oneSwitchModeActive)
        {
            ActivateOneSwitchMode();
        }
        UpdateModeState();
        // The bar starts hidden; Update decides its visibility once the main menu starts showing.
        messageBarMover.Hide();
    }

	void Awake(){
        // Unity runs Awake before any Start in the same scene load, so Instance is set before
        // other components' Start methods run.
        instance = this;
	}

    void Update() {

        // Because UpdateCustom is skipped elsewhere, presses on other screens are never counted
        // while the mode is off.
        if (currentMenuScreen == MainMenuController.MenuScreenType.Main || oneSwitchModeActive)
        {
            space.UpdateCustom();
        }

        if (currentMenuScreen == MainMenuController.MenuScreenType.Main)
        {
            UpdateModeState();
        }
        
        // On other screens, with neither flag set, the labels keep whatever was last written to
        // them.
        if(currentMenuScreen==MainMenuController.MenuScreenType.Main || isOneSwitchEdition || oneSwitchModeActive)
        {
            RewriteCornerMessage();
        }

        if (oneSwitchModeActive)
        {
            CheckForPauseRequest();
        }

        if (!checkedForShowingMessageBarInitially && firstMenuAnimationController.hasStartedShowingMainMenuOnce)
        {
            if (isOneSwitchEdition || oneSwitchModeActive)
            {
                messageBarMover.moveToVisiblePosition(0.0f);
            }
            else
            {
                messageBarMover.Hide();
            }
            checkedForShowingMessageBarInitially = true;
        }
        
        // The bar's movement advances every frame, whatever the screen.
        messageBarMover.CustomUpdate();
    }
    
    void CheckForPauseRequest()
    {
        bool screenAllowingPausing = true;
        // A hold of at least 1.5 s pauses the game if MainMenuController allows it. Resetting the
        // tracker restarts the held time, so a continued hold pauses again only after another 1.5
        // s.
        if (oneSwitchModeActive && screenAllowingPausing && space.PressedForXSeconds() >= pressToPauseDuration && MainMenuController.Instance.GameCouldBePaused())
        {
            space.Reset();
            MainMenuController.Instance.PauseGame();
        }
    }

    void UpdateModeState()
    {
        if (currentMenuScreen == MainMenuController.MenuScreenType.Main && enteredMainMenuAtLeastOnce)
        {            
            // Example with the mode on: holding the key for 2 s shows the disable countdown,
            // releasing it hides the countdown again, and a 4.2 s hold turns the mode off.
            if (oneSwitchModeActive)
            {
                if (spaceDownSinceOneSwitchModeEnabled)
                {
                    if (space.PressedForXSeconds() > spacePressedUntilDisableMessage)
                    {
                        showDisableCountdown = true;

                        if (space.PressedForXSeconds() > spacePressedUntilModeSwitchDisable)
                        {
                            DisableOneSwitchMode();
                        }
                    }
                    else
                    {
                        showDisableCountdown = false;
                    }
                }else if (!space.IsPressed())
                {
                    spaceDownSinceOneSwitchModeEnabled = true;
                }
            }else if (spaceDownSinceOneSwitchModeEnabled)
            {
                // While the mode is off the forced delay is zero, so every release counts. Outside
                // the edition, the fifth release shows the hint with 5 left and the tenth
                // activates the mode.
                if (space.PressEndedThisFrame())
                {
                    spacePressesSinceMainMenuEnter++;
                    if ((!isOneSwitchEdition && spacePressesSinceMainMenuEnter >= spacePressedTimesUntilMessage) || (isOneSwitchEdition && spacePressesSinceMainMenuEnter >= spacePressedTimesUntilMessageInOSE))
                    {
                        showEnableCountdown = true;
                        if (!messageBarMover.IsVisible()) // just to make sure. It should already be visible if the code above was executed but if it's not for sme weird reason it could helps
                        {
                            messageBarMover.moveToVisiblePosition(0.0f);
                        }
                    }
                    if ((!isOneSwitchEdition && spacePressesSinceMainMenuEnter >= spacePressedTimesUntilSwitchEnable) || (isOneSwitchEdition && spacePressesSinceMainMenuEnter >= spacePressedTimesUntilSwitchEnableInOSE))
                    {
                        ActivateOneSwitchMode();
                    }
                }
            }
            else
            {
                if (!space.IsPressed())
                {
                    spaceDownSinceOneSwitchModeEnabled = true;
                }
            }
        }      
    }

    void ActivateOneSwitchMode()
    {
        oneSwitchModeActive = true;
        showEnableCountdown = false;
        // Cleared so that no disabling can start until a frame with the key up has been seen.
        spaceDownSinceOneSwitchModeEnabled = false;
        spacePressesSinceMainMenuEnter = 0;
        space.Reset();
        MainMenuController.CurrentControlMethod = ControlMethod.controller;
        // Swaps the border-width and axis-input spinners for the scanning-speed and input-delay
        // spinners; DisableOneSwitchMode swaps them back.
        optionsMenuFocusGuardian.ReplaceMenuItem(BorderWidthSpinner, OSE_ScanningSpeedSpinner);
        optionsMenuFocusGuardian.ReplaceMenuItem(AxisInputSpinner, OSE_InputDelaySpinner);
        optionsMenuFocusGuardian.ReplaceMenuItem(BorderWidthSpinner, OSE_ScanningSpeedSpinner);
        optionsMenuFocusGuardian.ReplaceMenuItem(AxisInputSpinner, OSE_InputDelaySpinner);

        playerSelectionFocusGuardian.AddMenuItem(oneSwitchSpacePlayerSelector);

        // Outside the edition, the bar is brought in on activation; in the edition its visibility
        // is handled by Update and MenuTransitionMiddle.
        if (!isOneSwitchEdition && !messageBarMover.IsVisible())
        {
            messageBarMover.moveToVisiblePosition(0.0f);
        }
        // Saved so that Start restores the mode on the next launch.
        SaveState();
    }

    void DisableOneSwitchMode()
    {
        oneSwitchModeActive = false;
        showDisableCountdown = false;
        // The disabling hold is still down at this point, so it must end before releases count
        // toward re-enabling.
        spaceDownSinceOneSwitchModeEnabled = false;
        space.Reset();
        optionsMenuFocusGuardian.ReplaceMenuItem(OSE_ScanningSpeedSpinner, BorderWidthSpinner);
        optionsMenuFocusGuardian.ReplaceMenuItem(OSE_InputDelaySpinner, AxisInputSpinner);
        optionsMenuFocusGuardian.ReplaceMenuItem(OSE_ScanningSpeedSpinner, BorderWidthSpinner);
        optionsMenuFocusGuardian.ReplaceMenuItem(OSE_InputDelaySpinner, AxisInputSpinner);
        playerSelectionFocusGuardian.RemoveMenuItem(oneSwitchSpacePlayerSelector);

        // In the edition, the bar stays in place after disabling.
        if ( !isOneSwitchEdition && messageBarMover.IsVisible())
        {
            messageBarMover.moveToInvisiblePosition();
        }

        SaveState();
    }

    void RewriteCornerMessage()
    {
        // While the bar slides out, the labels keep their last text.
        if (messageBarMover.IsDisappearing())
        {
            return;
        }

        string rightString = string.Empty;
        string leftString = string.Empty;

        // The left label names the active mode, or the edition when the mode is off.
        if (oneSwitchModeActive)
        {
            leftString+=LocalizationManager.GetTermTranslation(ModeActive_OnlyModeActive.Term)+"\n";
        }else if (isOneSwitchEdition)
        {
            leftString+=LocalizationManager.GetTermTranslation(OneSwitchEdition.Term)+"\n";
        }
        if (currentMenuScreen == MainMenuController.MenuScreenType.Main) {
            // The press prompt shows in the edition while the mode is off, and in any build once
            // the enable countdown has started.
            if ((isOneSwitchEdition && !oneSwitchModeActive) || showEnableCountdown)
            {
                rightString += LocalizationManager.GetTermTranslation(PressToActivate.Term);
            }

            if (oneSwitchModeActive && currentMenuScreen == MainMenuController.MenuScreenType.Main)
            {
                rightString += LocalizationManager.GetTermTranslation(ModeActive_KeepPressedToDisable.Term);
            }

            if (showEnableCountdown)
            {
                int pressesNeeded;
                if (isOneSwitchEdition)
                {
                    pressesNeeded = spacePressedTimesUntilSwitchEnableInOSE;
                }
                else
                {
                    pressesNeeded = spacePressedTimesUntilSwitchEnable;
                }
                // Example outside the edition: after six releases the label ends in "  -  4".
                int countDownNumber = pressesNeeded - spacePressesSinceMainMenuEnter;
                rightString += "  -  " + countDownNumber;
            }

            if (showDisableCountdown)
            {
                // A 1.5 s hold gives (int)(1 + 4 − 1.5) = 3, 2.5 s gives 2 and 3.5 s gives 1, so
                // the count runs 3, 2, 1 before the mode turns off.
                int countdownNumber = (int)(1 + spacePressedUntilModeSwitchDisable - space.PressedForXSeconds());
                rightString +="  -  " + countdownNumber;
            }
        }
        else if (currentMenuScreen == MainMenuController.MenuScreenType.ModeSelectPractice || currentMenuScreen == MainMenuController.MenuScreenType.ModeSelectPlay || currentMenuScreen == MainMenuController.MenuScreenType.MapSelect || currentMenuScreen == MainMenuController.MenuScreenType.Options)
        {
            if (oneSwitchModeActive) {
                rightString += LocalizationManager.GetTermTranslation(ModeActive_KeepPressedToPauseOnMenuEntry.Term);
            }
        }
        else if (currentMenuScreen == MainMenuController.MenuScreenType.PlayerSelect)
        {
            if (oneSwitchModeActive) {
                rightString += LocalizationManager.GetTermTranslation(ModeActive_PlayerSelectAdvice.Term);
            }
        }
        else if (currentMenuScreen == MainMenuController.MenuScreenType.Gameplay)
        {
            if (oneSwitchModeActive)
            {
                rightString += LocalizationManager.GetTermTranslation(ModeActive_PauseGameAdvice.Term);
            }
        }

        // The labels stay hidden while they are empty and until the main menu has started showing.
        if (leftString == string.Empty || !firstMenuAnimationController.hasStartedShowingMainMenuOnce)
        {         
            topLeftLabel.gameObject.SetActive(false);
        }
        else
        {
            topLeftLabel.SetText(leftString);
            topLeftLabel.gameObject.SetActive(true);
        }

        if (rightString == string.Empty || !firstMenuAnimationController.hasStartedShowingMainMenuOnce)
        {
            topRightLabel.gameObject.SetActive(false);
        }
        else
        {
            topRightLabel.SetText(rightString);
            topRightLabel.gameObject.SetActive(true);
        }
    }
    void SaveState()
    {
        PlayerPrefsX.SetBool(IsOneSwitchModeActivatedKEY, oneSwitchModeActive);
    }

    void LoadState()
    {
        oneSwitchModeActive = PlayerPrefsX.GetBool(IsOneSwitchModeActivatedKEY, false);
        // The read is followed by PlayerPrefs.Save, which writes any pending preference changes to
        // disk.
        PlayerPrefs.Save();        
    }

    internal void SetForcedInputDelay(float forcedInputDelay)
    {
        this.forcedInputDelay = forcedInputDelay;
    }

    public float getForcedInputDelay()
    {
        // Returns zero while the mode is off, which makes SingleKeyPressManager count every
        // release.
        if (oneSwitchModeActive)
        {
            return forcedInputDelay;
        }
        else
        {
            return 0;
        }
    }

    internal void SetScanningSpeed(float scanningSpeed)
    {
        this.scanningSpeed = scanningSpeed;
    }

    public float getScanningSpeed()
    {
        if (oneSwitchModeActive)
        {
            return scanningSpeed;
        }
        else
        {
            return 0;
        }
    }

    public void MenuTransitionMiddle(MainMenuController.MenuScreenType oldScreen, MainMenuController.MenuScreenType newScreen)
    {
        // The screen switches here, halfway through the transition, so the label text and press
        // counting follow the new screen before it has fully appeared.
        currentMenuScreen = newScreen;

        if (!oneSwitchModeActive &&  !isOneSwitchEdition)
        {
            // without one switch there will only be a message before the first menu appears
            if (messageBarMover.IsVisible())
            {
                messageBarMover.moveToInvisiblePosition();
            }
        }
        else
        {
            if (newScreen == MainMenuController.MenuScreenType.LoadingDescription)
            {
                // This needs to happen because of another weird behaviour explained in handleEscapeDown.
                // Else, newhoighlight object may happen while the bar is just visible while disappearin. And the bar will then not appear on button highlighting events again for ever after.
                messageBarMover.moveToInvisiblePosition();
            }else if (!messageBarMover.IsVisible())
            {
                // On every other screen, the bar is brought back if it is not visible.
                messageBarMover.moveToVisiblePosition(0.0f);
            }
        }
    }

    public void MenuTransitionEnd(MainMenuController.MenuScreenType newScreen)
    {
        currentMenuScreen = newScreen;
    }
}

/// <summary>
/// Tracks one key through UpdateCustom, which its owner calls once per frame. Held time builds up
/// in unscaled seconds, and a release is flagged only if it comes more than OneSwitchManager's
/// forced input delay after the last flagged release. IsPressed reads Input live; the other queries
/// return state from the last UpdateCustom.
/// </summary>
public class SingleKeyPressManager : MonoBehaviour
{
    public KeyCode key = KeyCode.Space;
    bool pressedInLastFrame = false; 
    bool pressEndedThisFrame = false;
    /// <summary>
    /// −1 marks that there has been no press since Reset.
    /// </summary>
    float pressedForXSeconds = -1;
    float timeOfLastPressEnd = -1;
    float durationOfLastPressEvent;
    public float minDelayBetweenPresses=0.25f;

    internal void Reset()
    {
        pressedInLastFrame = false;
        pressedForXSeconds = -1;
        pressEndedThisFrame = false;
        timeOfLastPressEnd = -1;
    }

    public void UpdateCustom()
    {
        // Cleared on every call, so a release stays flagged for one update only.
        pressEndedThisFrame = false;
        if (Input.GetKey(key))
        {
            if (pressedInLastFrame)
            {
                // Unscaled time keeps hold timing independent of Time.timeScale, so it still runs
                // when the time scale is zero.
                pressedForXSeconds += Time.unscaledDeltaTime;
            }
            else
            {
                pressedInLastFrame = true;
                pressedForXSeconds = Time.unscaledDeltaTime;
            }
        }
        else
        {
            if (pressedInLastFrame)
            {
                pressedInLastFrame = false;
            
                // Example with a 0.5 s delay: after a flagged release at 10.0 s, a release at 10.3
                // s is dropped without moving timeOfLastPressEnd, so a release at 10.6 s is
                // flagged.
                if (Time.unscaledTime- timeOfLastPressEnd>OneSwitchManager.Instance.getForcedInputDelay())
                {
                    pressEndedThisFrame = true;
                    timeOfLastPressEnd = Time.unscaledTime;
                    durationOfLastPressEvent = pressedForXSeconds;
                    
                }
            }
        }
    }

    public bool IsPressed()
    {
        return Input.GetKey(key);
    }

    public float PressedForXSeconds()
    {
        // A released key reads 0, even though the field still holds the length of the last hold.
        if (!IsPressed())
        {
            return 0;
        }

        return pressedForXSeconds;
    }

    public float DurationOfLastPressEvent()
    {
        // Holds the length of the last flagged press only; dropped releases leave it unchanged.
        return durationOfLastPressEvent;
    }


    public bool PressEndedThisFrame()
    {
        return pressEndedThisFrame;
    }
}

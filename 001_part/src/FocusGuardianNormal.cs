/*
 * Decides which menu item on one screen holds focus. Mouse hover, arrow keys, presses and
 * one-switch scanning all change focus through focusNowOn, which removes focus from every other
 * listed holder and gives it to one item. Accepted actions go through NotifyMenuOfButtonAction to
 * either the loading screen controller or the main menu controller. prepareForActivation chooses
 * the starting focus before activate enables input, and deactivate hides the screen and saves
 * data. Navigation follows each item's selectOn links and skips at most one inactive neighbour.
 * Items can be replaced, added or removed at runtime, and their links are rewired.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FocusGuardianNormal : MonoBehaviour, FocusGuardInterface
{
	public bool isMainLoadingScreen;
	public LoadingScreenMenuController loadingScreenController;
	public MenuAnimationControllerUniversal animationController;

	public ModeDescriptionController modeDescriptionController;
	private bool modeDescriptionPresent;

	/// <summary>
	/// Every item that loses focus when another gains it. focusGoneForAll clears all of them.
	/// </summary>
	public List<MenuItemInterface> possibleFocusHolders = new List<MenuItemInterface>();
	/// <summary>
	/// Items that can take focus but are never stored as lastNormalFocusHolder. With
	/// onlyActivateIfAlreadyInFocus they act on the first press.
	/// </summary>
	public List<MenuItemInterface> possibleFocusHoldersButNoKeepers = new List<MenuItemInterface>();
	
	public bool alwaysKeepFocusOnOne;
	public bool onlyActivateIfAlreadyInFocus;
	public MenuItemInterface currentFocusHolder;
	public MenuItemInterface initialFocusHolder;
	public MenuItemInterface lastNormalFocusHolder;
	public bool rememberLastFocusHolder;
	/// <summary>
	/// When true, the remembered holder is updated on accepted actions in NotifyMenuOfButtonAction
	/// instead of on focus changes.
	/// </summary>
	public bool rememberLastSelectionNotFocus;
	public bool startWithInitialFocusHolderInFocus;
	/// <summary>
	/// When true, focusGoneForAll does nothing, so the current item stays highlighted.
	/// </summary>
	public bool oneButtonOutAllTheTime;
	public GameObject backButton;
	public ButtonNormal quitButton;
	public bool reactToUserBackAction;
	
	public bool activated;
	public bool mouseMovedSinceActivation;
	public bool waitForAnimationEndBeforeMouseHighlighting;
	public bool alwaysActivateInitialFocusHolderOnPress;
	public bool isMapSelectScreen;
	public MapPresenter mapPresenter;
	
	public ButtonNormal modifierButton;
	public GameObject nextButtonMover;
	public UnityEngine.Vector3 nextButtonMoverStandardPosition;
	public UnityEngine.Vector3 nextButtonMoverPracticePosition;
	
	public MenuItemInterface startButton;
	public PlayerSelectScreen playerSelectController;
	public SavingDataController savingDataController;

	private float lastSwitchScanningActionTime;
	private enum SwitchScanState {Scan, CircleThroughOptions};
	/// <summary>
	/// In Scan, timed steps move focus downward. In CircleThroughOptions, timed steps cycle the
	/// values of the focused option control instead.
	/// </summary>
	private SwitchScanState switchScanState;
	/// <summary>
	/// Becomes true on the first frame Space is seen up after activate, so a press held from before
	/// activation does not count as an action.
	/// </summary>
	private bool spaceWasDownAtLeastOnce;

	/// <summary>
	/// Set by prepareForActivation and cleared by activate, so hover can set focus during the gap
	/// between the two calls.
	/// </summary>
	private bool waitingForActivation;
	private MenuItemInterface lastHoveredMouseButtonBeforeMouseMove;
	
	public void CustomStart()
	{
		modeDescriptionPresent =  modeDescriptionController != null;
		if (modeDescriptionPresent)
		{
			modeDescriptionController.CustomStart();
		}

		for (int i = 0; i < possibleFocusHolders.Count; i++)
		{
			if (possibleFocusHolders[i] != mapPresenter)
			{
				possibleFocusHolders[i].CustomStart();
			}
		}
	}
	
	void Update()
	{
		// Keeps this object selected every frame so that key events sent to the selected object,
		// such as OnKey, reach this guardian.
		UICamera.selectedObject = gameObject;
		if (OneSwitchManager.Instance != null && OneSwitchManager.Instance.oneSwitchModeActive)
		{
			// A press counts only when it ends this frame and was shorter than the manager's
			// maximum. Longer holds are ignored.
			if (OneSwitchManager.Instance.Space.PressEndedThisFrame() && OneSwitchManager.Instance.Space.DurationOfLastPressEvent() < OneSwitchManager.Instance.maximumSecondsUntilPressIsNotUsed)
			{
				// Action
				if (spaceWasDownAtLeastOnce)
				{
					// Act
					if (switchScanState == SwitchScanState.Scan)
					{
						if (currentFocusHolder is OptionCircler)
						{
							switchScanState = SwitchScanState.CircleThroughOptions;
							((OptionCircler)currentFocusHolder).ButtonPressed(false);
						}
                        else if (currentFocusHolder is MapPresenter)
                        {
                            switchScanState = SwitchScanState.CircleThroughOptions;
                            ((MapPresenter)currentFocusHolder).ButtonPressed(false);
                        }
                        else if (currentFocusHolder is ButtonNormal)
						{
							// A normal button is activated through the same path as the accept
							// key.
							userAcceptAction();
						}
						else if (currentFocusHolder is OneSwitchSpacePlayerSelector)
						{
							playerSelectController.ComputeKeyboardInput(KeyCode.Space);
						}
						
					}
					// Or choose option?
					else if (switchScanState == SwitchScanState.CircleThroughOptions)
					{
						switchScanState = SwitchScanState.Scan;
					}
					// Each action restarts the scan timer, so the next automatic step waits a full
					// interval.
					lastSwitchScanningActionTime = Time.unscaledTime;
				}
			}
			// Reset yourself because space is down
			else if (OneSwitchManager.Instance.Space.IsPressed())
			{
				// Holding Space keeps resetting the timer, which pauses scanning.
				lastSwitchScanningActionTime = Time.unscaledTime;
			}
			if (!OneSwitchManager.Instance.Space.IsPressed())
				spaceWasDownAtLeastOnce = true;
			// Time for action
			{
			// A step happens once the unscaled time since the last action exceeds the scanning
			// speed. With a speed of 1.5 and a last action at 10.0, the first step comes on the
			// first frame after 11.5.
			if (Time.unscaledTime - lastSwitchScanningActionTime > OneSwitchManager.Instance.getScanningSpeed())
			{
				// No current focus, but should not be the case really
				if (currentFocusHolder == null)
				{
					focusNowOn(initialFocusHolder);
				}
				else if (initialFocusHolder != null)
				{
					if (switchScanState == SwitchScanState.Scan)
					{
						if (currentFocusHolder.selectOnDown != null)
						{
							if (currentFocusHolder.selectOnDown.IsActive)
								focusNowOn(currentFocusHolder.selectOnDown);
							else if (currentFocusHolder.selectOnDown.selectOnDown != null && currentFocusHolder.selectOnDown.selectOnDown.IsActive)
								focusNowOn(currentFocusHolder.selectOnDown.selectOnDown);
						}
					}
					// Or choose option?
					else if (switchScanState == SwitchScanState.CircleThroughOptions)
					{
						if (currentFocusHolder is OptionCircler)
						{
							((OptionCircler)currentFocusHolder).ButtonPressed(false);
						}
                        else if (currentFocusHolder is MapPresenter)
                        {
                            ((MapPresenter)currentFocusHolder).ButtonPressed(false);
                        }
						else
						{
							// Focus moves back to the initial item and scanning starts over.
							focusNowOn(initialFocusHolder);
							switchScanState = SwitchScanState.Scan;
						}
					}
				}
				lastSwitchScanningActionTime = Time.unscaledTime;
			}
			}
		}
	}
	
	public void activate()
	{
		gameObject.SetActive(true);
		activated = true;
		waitingForActivation = false;
		mouseMovedSinceActivation = false;
		spaceWasDownAtLeastOnce = false;
		// Scanning starts timed from the moment of activation.
		lastSwitchScanningActionTime = Time.unscaledTime;
		switchScanState = SwitchScanState.Scan;
	}
	
	public void prepareForActivation()
	{

		if (isMapSelectScreen)
		{
			if (MainMenuController.Instance.GeneralMode == MainMenuController.GeneralModeMenu.Play)
			{
				// In Play mode the modifier button is shown and the next-button group sits at its
				// standard position. In any other mode the modifier button is hidden and the group
				// moves to the practice position.
				modifierButton.Activate();
				nextButtonMover.transform.localPosition = nextButtonMoverStandardPosition;
			}
			else
			{
				modifierButton.Deactivate();
				nextButtonMover.transform.localPosition = nextButtonMoverPracticePosition;
			}
		}
		
		if (mapPresenter != null)
		{
			mapPresenter.initializeForCurrentMode();
		}
		waitingForActivation = true;
		mouseMovedSinceActivation = false;
		lastHoveredMouseButtonBeforeMouseMove = null;
		// Focus is preset for keyboard or controller input, for alwaysKeepFocusOnOne, and in
		// one-switch mode. With mouse or touch, nothing starts highlighted.
		if ((MainMenuController.CurrentControlMethod != ControlMethod.mouse && MainMenuController.CurrentControlMethod != ControlMethod.touch) || alwaysKeepFocusOnOne || ( OneSwitchManager.Instance != null && OneSwitchManager.Instance.oneSwitchModeActive) )
		{
			// One-switch mode always starts from the initial item, even if a remembered holder
			// exists.
			if ( (OneSwitchManager.Instance == null || !OneSwitchManager.Instance.oneSwitchModeActive) && rememberLastFocusHolder && lastNormalFocusHolder != null)
			{
				// duringPreperation is true here, so no focus-gain sound plays while the screen is
				// being set up.
				focusNowOn(lastNormalFocusHolder, true);
			}
			else if (initialFocusHolder.IsActive)
			{
				focusNowOn(initialFocusHolder, true);
			}
			else
			{
				// An inactive initial item passes the starting focus to its lower neighbour.
				focusNowOn(initialFocusHolder.selectOnDown, true);
			}
		}
		else
		{
			focusGoneForAll();
		}
		if (modeDescriptionPresent)
		{
			modeDescriptionController.prepareForVisibility();
		}
	}
	
	public void deactivate()
	{
		gameObject.SetActive(false);
		activated = false;
		mouseMovedSinceActivation = false;
		lastHoveredMouseButtonBeforeMouseMove = null;
		if (savingDataController != null)
		{
			savingDataController.SaveData();
		}
	}
	
	public void hoverStartOnMenuItem_Call(MenuItemInterface button)
	{

		// Hovers are accepted while waiting for activation. hoverEndOnMenuItem_Call requires full
		// activation.
		if (!activated && !waitingForActivation)
		{
			return;
		}
		if (waitForAnimationEndBeforeMouseHighlighting && !mouseMovedSinceActivation && MainMenuController.CurrentControlMethod == ControlMethod.mouse )
		{
			// Under mouse control, a hover that arrives before the mouse has moved is only stored.
			// mouseMoved replays it later.
			lastHoveredMouseButtonBeforeMouseMove = button;
			return;
		}

		if (MainMenuController.CurrentControlMethod != ControlMethod.mouse )
		{
			return;
		}
		
		focusNowOn(button);
		
	}
	
	public void hoverEndOnMenuItem_Call(MenuItemInterface button)
	{
		if (!activated)
		{
			return;
		}
		
		if (MainMenuController.CurrentControlMethod != ControlMethod.mouse )
		{
			return;
		}
		
		if (!alwaysKeepFocusOnOne)
		{
			focusGoneForAll();
		}
	}
	
	private void focusNowOn(MenuItemInterface button)
	{
		focusNowOn(button, false);
	}
	
	/// <summary>
	/// Every listed holder except the new one loses focus first, so at most one of them stays
	/// highlighted. An item that is not in the list still receives focus.
	/// </summary>
	private void focusNowOn(MenuItemInterface button, bool duringPreperation)
	{
		if (modeDescriptionPresent)
		{
			modeDescriptionController.newHighlightingEvent(button.gameObject);
		}

		for (int i = 0; i < possibleFocusHolders.Count; i++)
		{
			if (!possibleFocusHolders[i].Equals(button))
				possibleFocusHolders[i].looseFocus();
		}
		
		button.getFocus(duringPreperation);
		currentFocusHolder = button;

		// The remembered holder tracks focus only for keeper items and only when remembering by
		// selection is off.
		if (rememberLastFocusHolder && !possibleFocusHoldersButNoKeepers.Contains(currentFocusHolder) && !rememberLastSelectionNotFocus)
		{
			lastNormalFocusHolder = currentFocusHolder;
		}
	}
	
	private void focusGoneForAll()
	{
		if (oneButtonOutAllTheTime)
		{
			return;
		}
		for (int i = 0; i < possibleFocusHolders.Count; i++)
		{
			possibleFocusHolders[i].looseFocus();
		}
		
		currentFocusHolder = null;
	}
	
	/// <summary>
	/// On a player select screen, left and right do not count as directional. They neither switch
	/// to controller control nor set the first focus.
	/// </summary>
	private bool IsDirectionalKey(KeyCode key)
	{
		if (IsPlayerSelectFocusGuardian())
		{
			return key == KeyCode.UpArrow || key == KeyCode.DownArrow;
		}

		return key == KeyCode.UpArrow || key == KeyCode.DownArrow || key == KeyCode.LeftArrow || key == KeyCode.RightArrow;
	}
	
	private bool IsPlayerSelectFocusGuardian() {
		return playerSelectController != null;
	}
	
	public void OnKey(KeyCode key)
	{
		if (!activated)
		{
			return;
		}
		if (IsDirectionalKey(key))
		{
			MainMenuController.CurrentControlMethod = ControlMethod.controller;
		}

		if (currentFocusHolder == null)
		{
			if (IsDirectionalKey(key))
			{
				// When nothing has focus, the first directional key only sets focus on the initial
				// item and does not move on from it.
				focusNowOn(initialFocusHolder);
			}
		}
		else
		{
			// Every key goes to the focused item first. Left and right are handled only there,
			// because this method moves focus only up and down.
			currentFocusHolder.handleKeyCodeInput(key);
			switch (key)
			{
				case KeyCode.UpArrow:
					if (currentFocusHolder.selectOnUp != null)
					{
						// One inactive neighbour is skipped. If A points up to an inactive B and
						// B's up item is active, focus lands on that item. If both are inactive,
						// focus stays on A.
						if (currentFocusHolder.selectOnUp.IsActive)
							focusNowOn(currentFocusHolder.selectOnUp);
						else if (currentFocusHolder.selectOnUp.selectOnUp != null && currentFocusHolder.selectOnUp.selectOnUp.IsActive)
							focusNowOn(currentFocusHolder.selectOnUp.selectOnUp);
					}
					break;
				case KeyCode.DownArrow:
					if (currentFocusHolder.selectOnDown != null)
					{
						if (currentFocusHolder.selectOnDown.IsActive)
							focusNowOn(currentFocusHolder.selectOnDown);
						else if (currentFocusHolder.selectOnDown.selectOnDown != null && currentFocusHolder.selectOnDown.selectOnDown.IsActive)
							focusNowOn(currentFocusHolder.selectOnDown.selectOnDown);
					}
					break;
			}
		}
	}
	
	public void OnPress(bool isPressed)
	{
		if (!activated)
		{
			return;
		}
	}
	
	public void userAcceptAction()
	{
		if (!activated)
		{
			return;
		}
		MainMenuController.CurrentControlMethod = ControlMethod.controller;

		if (alwaysActivateInitialFocusHolderOnPress)
		{
			// With this flag set, the initial item is activated no matter which item has focus.
			NotifyMenuOfButtonAction(initialFocusHolder.gameObject);
		}
		else if (currentFocusHolder != null && currentFocusHolder.GetComponent<OptionCircler>() == null)
		{
			NotifyMenuOfButtonAction(currentFocusHolder.gameObject);
		}
	}
	
	/// <summary>
	/// Returns true only when the back button handled the action, which tells the caller the escape
	/// was used.
	/// </summary>
	public bool userEscapeAction(bool byGamepad)
	{
		if (!activated)
		{
			return false;
		}
		if (byGamepad)
		{
			MainMenuController.CurrentControlMethod = ControlMethod.controller;
		}

		if (reactToUserBackAction && backButton != null)
		{
			NotifyMenuOfButtonAction(backButton);
			return true;
		}
		return false;
	}
	
	public void userRequestedMenuEscapeByKeyOrButton()
	{
		if (!activated)
		{
			return;
		}
		MainMenuController.CurrentControlMethod = ControlMethod.controller;
		// first give the back button a chance
		if (backButton != null)
		{
			NotifyMenuOfButtonAction(backButton);
		}
		else if (quitButton != null && quitButton.IsActive)
		{
			// Without a back button, escape only moves focus to an active quit button and does not
			// press it.
			focusNowOn(quitButton);
		}
	}
	
	private void NotifyMenuOfButtonAction(GameObject button)
	{
		
		// this is the way to save the last focus for a one item focusguardian
		if (rememberLastFocusHolder && !possibleFocusHoldersButNoKeepers.Contains(currentFocusHolder) && rememberLastSelectionNotFocus)
		{
			ButtonNormal buttonNew = button.GetComponent<ButtonNormal>();
			if (buttonNew != null && !possibleFocusHoldersButNoKeepers.Contains(buttonNew))
			{
				lastNormalFocusHolder = buttonNew;
			}
		}
		
		if (startButton != null && button == startButton.gameObject)
		{
			// The start button acts only when the player select controller reports the game can
			// start. Otherwise it shows the requirement message, so playerSelectController must be
			// set whenever startButton is.
			if (playerSelectController.gameCouldBeStarted)
			{
				if (isMainLoadingScreen)
				{
					loadingScreenController.StartButtonPressed();
				} else {
	            	MainMenuController.Instance.ButtonPressed(button);
				}
			}
			else
			{
				playerSelectController.flashPlayerRequirenmentMessage();
			}
		}
		else
		{
			if (isMainLoadingScreen)
			{
				// On the main loading screen, any accepted button starts the game through the
				// loading screen controller.
				loadingScreenController.StartButtonPressed();
			} else {
           		MainMenuController.Instance.ButtonPressed(button); 
			}
		}
	}
	
	public void OnPress(bool isPressed, MenuItemInterface source)
	{
		if (!activated)
		{
			return;
		}
		
		if (activated)
		{
			if (onlyActivateIfAlreadyInFocus)
			{
				// With onlyActivateIfAlreadyInFocus, the first press on an unfocused keeper only
				// focuses it. A second press, or a press on a no-keeper item, activates it.
				if (currentFocusHolder != source)
				{
					// used for all the main screen jump buttons that should not be activated directly by first time click
					if (!possibleFocusHoldersButNoKeepers.Contains(source))
					{
						focusNowOn(source);
						if (rememberLastFocusHolder)
						{
							lastNormalFocusHolder = source;
						}
					}
					else
					{
						NotifyMenuOfButtonAction(source.gameObject);
					}
				}
				else
				{
					NotifyMenuOfButtonAction(source.gameObject);
				}
			}
			else
			{
				// The pressed item is remembered only if it is listed and is a keeper.
				if (rememberLastFocusHolder && possibleFocusHolders.Contains(source) && !possibleFocusHoldersButNoKeepers.Contains(source))
				{
					lastNormalFocusHolder = source;
				}
				
				NotifyMenuOfButtonAction(source.gameObject);
				
			}
		}
		
	}
	
	public void InputChangedToMouse()
	{
		focusGoneForAll();
	}

	internal void simplePlayButtonPressed()
	{
		if (!activated)
		{
			return;
		}

		if (activated && rememberLastFocusHolder && lastNormalFocusHolder != null)
		{
			// Does nothing when there is no remembered holder or remembering is off.
			NotifyMenuOfButtonAction(lastNormalFocusHolder.gameObject);
		}
	}

	internal void mouseMoved()
	{
		if (!activated)
		{
			return;
		}

		// Only the first mouse move after activation replays the stored hover. Later moves change
		// nothing here.
		if (activated && !mouseMovedSinceActivation)
		{
			mouseMovedSinceActivation = true;
			if (lastHoveredMouseButtonBeforeMouseMove != null)
			{
				hoverStartOnMenuItem_Call(lastHoveredMouseButtonBeforeMouseMove);
			}
		}
	}
	
	public void reactivateButton(ButtonNormal button)
	{
		if (!button.IsActive)
		{
			button.Activate();
		}
	}

	public void deactivateButton(ButtonNormal button)
	{
		if (button.IsActive)
		{
			if (currentFocusHolder != null && currentFocusHolder.gameObject == button.gameObject)
			{
				// Under controller control, focus first moves down, away from the button being
				// removed. OnKey also passes DownArrow to that button's handleKeyCodeInput.
				if (MainMenuController.CurrentControlMethod == ControlMethod.controller)
				{
					OnKey(KeyCode.DownArrow);
				}
			}
			
			button.Deactivate();
		}
	}
	
	public void ReplaceMenuItem(MenuItemInterface oldItem, MenuItemInterface newItem)
	{
		oldItem.gameObject.SetActive(false);
		newItem.gameObject.SetActive(true);
		newItem.CustomStart();
		
		// Focus is dropped instead of moved when the old item held it.
		if (currentFocusHolder == oldItem)
		{
			currentFocusHolder = null;
		}
		
		for ( int i = 0; i < possibleFocusHolders.Count; i++)
		{
			if (possibleFocusHolders[i] != null)
			{
				MenuItemInterface item = possibleFocusHolders[i];
				if (item != oldItem && item != newItem)
				{
					// All four links of the other items are rewired to the new item. The new item
					// keeps its own links, and the old item's list slot is replaced in place.
					if (item.selectOnDown == oldItem)
						item.selectOnDown = newItem;
					if (item.selectOnLeft == oldItem)
						item.selectOnLeft = newItem;
					if (item.selectOnRight == oldItem)
						item.selectOnRight = newItem;
					if (item.selectOnUp == oldItem)
						item.selectOnUp = newItem;
				}
				else if (item == oldItem)
				{
					possibleFocusHolders[i] = newItem;
				}
			}
		}
	}
	
	public void AddMenuItem(MenuItemInterface newItem)
	{
		newItem.gameObject.SetActive(true);
		newItem.CustomStart();
		for ( int i = 0; i < possibleFocusHolders.Count; i++)
		{
			if (possibleFocusHolders[i] != null)
			{
				MenuItemInterface item = possibleFocusHolders[i];
				
				// The new item's up and down links must already be set, because the back-links
				// come from them. For a new item N with up link A and down link B, A's down link
				// and B's up link become N.
				if (newItem.selectOnDown == item)
					item.selectOnUp = newItem;
				if (newItem.selectOnUp == item)
					item.selectOnDown = newItem;
			}
		}
		possibleFocusHolders.Add(newItem);
	}
	
	public void RemoveMenuItem(MenuItemInterface oldItem)
	{
		oldItem.gameObject.SetActive(false);
		for ( int i = 0; i < possibleFocusHolders.Count; i++)
		{
			if (possibleFocusHolders[i] != null)
			{
				MenuItemInterface item = possibleFocusHolders[i];
				
				// Only up and down links are spliced. In a chain A, old, B, A's down link becomes
				// B and B's up link becomes A. Left and right links still point at the old item.
				if (item.selectOnDown == oldItem)
					item.selectOnDown = oldItem.selectOnDown;
				if (item.selectOnUp == oldItem)
					item.selectOnUp = oldItem.selectOnUp;
			}
		}
		possibleFocusHolders.Remove(oldItem);
	}
}

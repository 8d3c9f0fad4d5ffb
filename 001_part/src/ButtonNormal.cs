/*
 * Menu button that slides itself, or a pair of side pieces, along x when it gains or loses focus,
 * and passes hover and press input to its FocusGuardian. The guardian decides which item has focus
 * and calls getFocus or looseFocus. Those calls set an animation state that Update advances over
 * 0.1 s of real time, and they repeat the same call on every button in buttonsThatMimicThisOne. A
 * dummy button forwards hover, press and click to its dummyFor button before handling them itself.
 * Rest and highlight positions are captured once by initialize, and the label is translated again
 * whenever the localization manager raises its event.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;


public class ButtonNormal : MenuItemInterface
{
	private const float totalFocusAnimationTime = 0.1f;
	/// <summary>
	/// A focus-gain sound plays only if at least this many Update calls have passed since the last
	/// focus loss.
	/// </summary>
	private const int updatesBetweenFocusLostAndFocusGainedAudioEvent = 2;
	
	private Vector3 localPositionStandard;
	private Vector3 localPositionHighlighted;
	private Vector3 leftSpreadLocalPositionStandard;
	private Vector3 leftSpreadLocalPositionHighlighted;
	private Vector3 rightSpreadLocalPositionStandard;
	private Vector3 rightSpreadLocalPositionHighlighted;
	private bool leftSpreaderPresent;
	private bool rightSpreaderPresent;
	private bool initialized;
	
	/// <summary>
	/// A dummy button forwards its input to dummyFor and never plays the focus-gain sound itself.
	/// </summary>
	public bool isDummyButton;
	public ButtonNormal dummyFor;
	
	public float moveInXdirectionWhenHighlighted;
	public float spreadInXDirectionWhenHighlighted;
	
	public FocusGuardianNormal FocusGuardian;
	
	public enum FocusAnimationState {infocus, gainingFocus, loosingFocus, outOfFocus};
	public FocusAnimationState focusAnimationState = FocusAnimationState.outOfFocus;
	public float focusAnimationTimePassed;
	
	public List<ButtonNormal> buttonsThatMimicThisOne = new List<ButtonNormal>();
	
	public GameObject leftSpreader;
	public GameObject rightSpreader;
	
	public Localize localizationTerm;
	public DynamicText dynamicLabel;
	public Font font;
	public float fontSize = 29;

	public enum Trigger{OnClick, OnPress};
	public Trigger mouseTrigger = Trigger.OnPress;
	
	/// <summary>
	/// Reset to 0 when focus is lost and incremented every Update. It starts at 1, so a button that
	/// has never lost focus reaches the threshold after a single Update.
	/// </summary>
	private int updatesSinceLastFocusLost = 1;
	
	private bool isActive = true;

	/// <summary>
	/// Runs in the editor. It copies the font and size into the label only when a font and a label
	/// are set and the size is positive.
	/// </summary>
	void OnValidate()
	{
		if (font != null && fontSize > 0 && dynamicLabel != null)
		{
			dynamicLabel.font = font;
			dynamicLabel.size = fontSize;
		}
	}

	public void OnPress(bool isPressed)
	{
		// Touch IDs -2 and -3 are ignored completely, so they are neither forwarded to dummyFor
		// nor reported to the guardian.
		if (UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3)
			return;
		
		if (isDummyButton)
			dummyFor.OnPress(isPressed);
		
		// In OnPress mode the guardian is told on press-down only. Releases and disabled
		// components do nothing.
		if(enabled && isPressed && mouseTrigger == Trigger.OnPress)
			notifyFocusGuardian();
	}


	public void OnClick()
	{
		if (UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3)
			return;
		
		if (isDummyButton)
			dummyFor.OnClick();
		
		if(enabled && mouseTrigger == Trigger.OnClick)
			notifyFocusGuardian();
	}
	
	public void notifyFocusGuardian()
	{
		FocusGuardian.OnPress(true, this);
	}
	
	public override void CustomStart()
	
	{
		initialize(false);
		// Unsubscribed in OnDestroy, so a destroyed button no longer receives translation events.
		LocalizationManager.OnLocalizeEvent += CustomLocalization;
	}

	void CustomLocalization()
	{
		if (localizationTerm != null)
		{
			// dynamicLabel must be set whenever localizationTerm is set.
			dynamicLabel.SetText(LocalizationManager.GetTermTranslation(localizationTerm.Term));
		}
	}

	void OnDestroy()
	{
		LocalizationManager.OnLocalizeEvent -= CustomLocalization;
	}
	
	/// <summary>
	/// Records the current local positions as the rest positions. A forced call made mid-animation
	/// would record a partly moved position as the rest position.
	/// </summary>
	public void initialize(bool forced)
	{
		if (!initialized || forced)
		{
			localPositionStandard = transform.localPosition;
			localPositionHighlighted = localPositionStandard + new Vector3(moveInXdirectionWhenHighlighted, 0, 0);
			
			if (leftSpreader != null)
			{
				leftSpreaderPresent = true;
				leftSpreadLocalPositionStandard = leftSpreader.transform.localPosition;
				// With a spread of 10, a left piece at x = -50 moves to -60 and a right piece at x
				// = 50 moves to 60.
				leftSpreadLocalPositionHighlighted = leftSpreadLocalPositionStandard + new Vector3(-spreadInXDirectionWhenHighlighted, 0, 0);
			}
			
			if (rightSpreader != null)
			{
				rightSpreaderPresent = true;
				rightSpreadLocalPositionStandard = rightSpreader.transform.localPosition;
				rightSpreadLocalPositionHighlighted = rightSpreadLocalPositionStandard + new Vector3(spreadInXDirectionWhenHighlighted, 0, 0);
			}
			
			initialized = true;
		}
		
	}

	void Update()
	{	
		updatesSinceLastFocusLost++;
		if (focusAnimationState != FocusAnimationState.infocus && focusAnimationState != FocusAnimationState.outOfFocus)
		{
			focusAnimationTimePassed += GlobalData.getRealTimePassed();
			// Vector3.Lerp clamps progress to 1. With a 0.04 s frame after 0.08 s, progress is
			// 1.2, so the piece lands exactly on its end position and the state then ends.
			float progress = focusAnimationTimePassed / totalFocusAnimationTime;
			switch (focusAnimationState)
			{
				case FocusAnimationState.gainingFocus:
					// When either side piece exists, the button itself stays still and only the
					// pieces move.
					if (leftSpreaderPresent || rightSpreaderPresent)
					{
						if (leftSpreaderPresent)
							leftSpreader.transform.localPosition = Vector3.Lerp(leftSpreadLocalPositionStandard, leftSpreadLocalPositionHighlighted, progress);
						if (rightSpreaderPresent)
							rightSpreader.transform.localPosition = Vector3.Lerp(rightSpreadLocalPositionStandard, rightSpreadLocalPositionHighlighted, progress);
					}
					else
						transform.localPosition = Vector3.Lerp(localPositionStandard, localPositionHighlighted, progress);
					
					if (focusAnimationTimePassed > totalFocusAnimationTime)
						focusAnimationState = FocusAnimationState.infocus;
					
					break;
				case FocusAnimationState.loosingFocus:
					if (leftSpreaderPresent || rightSpreaderPresent)
					{
						if (leftSpreaderPresent)
							leftSpreader.transform.localPosition = Vector3.Lerp(leftSpreadLocalPositionHighlighted, leftSpreadLocalPositionStandard, progress);
						if (rightSpreaderPresent)
							rightSpreader.transform.localPosition = Vector3.Lerp(rightSpreadLocalPositionHighlighted, rightSpreadLocalPositionStandard, progress);
					}
					else
						transform.localPosition = Vector3.Lerp(localPositionHighlighted, localPositionStandard, progress);
					
					if (focusAnimationTimePassed > totalFocusAnimationTime)
						focusAnimationState = FocusAnimationState.outOfFocus;
					
					break;
			}
		}
	}
	
	public override void OnHover(bool isOver)
	{
		if (isDummyButton)
			dummyFor.OnHover(isOver);
		
		// Called here as well as in CustomStart, so the positions exist even if hover arrives
		// first.
		initialize(false);
		if (isOver)
			FocusGuardian.hoverStartOnMenuItem_Call(this);
		else
			FocusGuardian.hoverEndOnMenuItem_Call(this);
	}
	
	public override void getFocus(bool duringPreperation)
	{
		switch (focusAnimationState)
		{
			case FocusAnimationState.infocus:
			{
				//nothing to do
				break;
			}
			case FocusAnimationState.outOfFocus:
			{
				//start animation to focused
				focusAnimationState = FocusAnimationState.gainingFocus;
				focusAnimationTimePassed = 0;
				// No sound plays while focus is being set up before activation or for a dummy
				// button.
				if (!isDummyButton && !duringPreperation)
					NotifyAudioManagerOfFocusGain();
				break;
			}
			case FocusAnimationState.gainingFocus:
			{
				//continue animation to focused
				break;
			}
			case FocusAnimationState.loosingFocus:
			{
				//reverse animation to focused (while mainting progress)
				focusAnimationState = FocusAnimationState.gainingFocus;
				// Mirrors the elapsed time so the motion turns back from where it is. For example,
				// 0.07 s spent losing focus becomes 0.03 s of gaining, which gives the same
				// position.
				focusAnimationTimePassed =  totalFocusAnimationTime - focusAnimationTimePassed; // to continue animation to its state
				
				if (!isDummyButton && !duringPreperation)
					NotifyAudioManagerOfFocusGain();
				break;
			}
		}
		
		hasFocus = true;
		// Mirrored buttons receive the same duringPreperation flag.
		for (int i = 0; i < buttonsThatMimicThisOne.Count; i++)
			buttonsThatMimicThisOne[i].getFocus(duringPreperation);
	}
	
	public override void looseFocus()
	{
		switch (focusAnimationState)
		{
			case FocusAnimationState.infocus:
			{ 
				//start animation to not focused
				focusAnimationState = FocusAnimationState.loosingFocus;
				focusAnimationTimePassed = 0;
				updatesSinceLastFocusLost = 0;
				break;
			}
			case FocusAnimationState.outOfFocus:
			{
				//nothing to do
				break;
			}
			case FocusAnimationState.gainingFocus:
			{
				//reverse animation to not focused (while mainting progress)
				focusAnimationState = FocusAnimationState.loosingFocus;
				focusAnimationTimePassed = totalFocusAnimationTime - focusAnimationTimePassed; // to continue the animation to its endstate
				updatesSinceLastFocusLost = 0;
				break;
			}
			case FocusAnimationState.loosingFocus:
			{
				//continue animation to not focused
				break;
			}
		}
		hasFocus = false;
		for (int i = 0; i < buttonsThatMimicThisOne.Count; i++)
			buttonsThatMimicThisOne[i].looseFocus();
	}

	private void NotifyAudioManagerOfFocusGain()
	{
		// The sound plays only after the guardian's menu animation has finished, while the
		// guardian is activated, and once the loss-to-gain gap is large enough.
		if (FocusGuardian.animationController.animationState == MenuAnimationControllerUniversal.AnimationState.done && FocusGuardian.activated && updatesSinceLastFocusLost >= updatesBetweenFocusLostAndFocusGainedAudioEvent)
			AudioManager.Instance.ButtonGainingFocus(this);
	}
	
	public override void handleKeyCodeInput(KeyCode key)
	{
		
	}

	public override bool IsActive {
		get {
			return isActive;
		}
	}

	/// <summary>
	/// The button is hidden and the guardian's navigation skips it through IsActive. Activate does
	/// not restore focus.
	/// </summary>
	internal void Deactivate()
	{
		isActive = false;
		gameObject.SetActive(false);
		looseFocus();
	}

	public void Activate()
	{
		isActive = true;
		gameObject.SetActive(true);
	}
}

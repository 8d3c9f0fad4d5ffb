/*
 * Menu item that only recolors its labels: gaining focus applies the one-switch color, and losing
 * focus restores the original. Hover and key input are ignored, and isActive is never changed
 * here, so IsActive always returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneSwitchSpacePlayerSelector : MenuItemInterface 
{
	public FocusGuardianNormal guardian;
	public List<DynamicText> textsToModify = new List<DynamicText>();
	public Color originalPlayerSelectTextColor;
	public Color oneSwitchPlayerSelectTextColor;
	bool isActive = true;

	void ColorAllLabels(Color color)
	{
		for (int i = 0; i < textsToModify.Count; i++)
		{
			textsToModify[i].color = color;
		}
	}

	/// <summary>
	/// Focus is read from the guardian, not stored locally.
	/// </summary>
	public bool hasFocus ()
	{
		return guardian.currentFocusHolder == this;
	}

	public override void OnHover (bool isOver)
	{
	}

	public override void getFocus (bool duringPreperation)
	{
		ColorAllLabels(oneSwitchPlayerSelectTextColor);
	}

	public override void looseFocus ()
	{
		ColorAllLabels(originalPlayerSelectTextColor);
	}
	
	public override void handleKeyCodeInput(KeyCode key)
	{
	}

	public override void CustomStart()
	{
	}
	
	public override bool IsActive 
	{
		get 
		{
			return isActive;
		}
	}
}

/*
 * Forwards NGUI hover, press, release or click events to MainMenuController, filtered by the
 * selected trigger, with this GameObject identifying the button.
 */
using UnityEngine;

public class notifyMainMenuScript : MonoBehaviour {
	
	public enum Trigger {OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease}
	public Trigger trigger;
	
	void OnHover (bool isOver) {
		if(enabled) {
			// Hover is not filtered by mouse button, unlike press and click.
			if((isOver&& trigger==Trigger.OnMouseOver) || (!isOver && trigger==Trigger.OnMouseOut)) {
				doYourThing();
			}
		}
	}

	void OnPress (bool isPressed) {
		// In NGUI, touch IDs -2 and -3 are the right and middle mouse buttons, so only left clicks
		// and touches get through.
		if(UICamera.currentTouchID==-2 || UICamera.currentTouchID==-3) {
			return;
		}
		
		if(enabled) {
			if((isPressed&& trigger==Trigger.OnPress) || (!isPressed && trigger==Trigger.OnRelease)) {
				doYourThing();
			}
		}
	}
	
	void OnClick () {
		if(UICamera.currentTouchID==-2 || UICamera.currentTouchID==-3) {
			return;
		}
		
		if(enabled && trigger==Trigger.OnClick) {
			doYourThing();
		}
	}

	public void doYourThing() {
		MainMenuController.Instance.ButtonPressed(gameObject);
	}
}

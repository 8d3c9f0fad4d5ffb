/*
 * Widens its box collider to a given width plus 25 units and, on press-down, asks the focus
 * guardian to act on its remembered choice.
 */
using UnityEngine;

public class ChooseModeButton : MonoBehaviour
{
	private const int addToWidthFromView = 25;
	public FocusGuardianNormal focusGuardian;
	
	private BoxCollider buttonCollider;
	
	public void setColliderWidth(float initialWidth)
	{
		if (buttonCollider == null)
			buttonCollider = GetComponent<BoxCollider>();
		
		buttonCollider.size = new Vector3(initialWidth + addToWidthFromView, buttonCollider.size.y, buttonCollider.size.z);
	}
	
	void OnPress(bool isPressed)
	{
		if (enabled && isPressed)
			focusGuardian.simplePlayButtonPressed();
	}
	

}

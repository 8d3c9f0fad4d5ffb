/*
 * Places the object distanceToLeftBorder inside the left screen edge, in units where the screen
 * height is 500. At 1920x1080, xMaxValue is about 888.9, so x is -444.4 plus the distance.
 */
using UnityEngine;

public class MapAndModifierDisplay : MonoBehaviour 
{
	public float distanceToLeftBorder;
	
	public void CustomStart()
	{
		float relativeScreenHeight = 500f;
		float verticalStretch = Screen.height / relativeScreenHeight;
		float xMaxValue = Screen.width / verticalStretch;

		transform.localPosition = new Vector3(-xMaxValue/2 + distanceToLeftBorder, transform.localPosition.y, transform.localPosition.z);
	}
}

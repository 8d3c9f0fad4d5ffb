/*
 * Toggles this object's own camera between clearing to solid white and not clearing at all, which
 * leaves the previous frame's pixels in place.
 */
using UnityEngine;

public class MenuBackgroundCamera : MonoBehaviour {
	public Camera backgroundCamera;

	public void clearBackgroundWhite()
	{
		this.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		this.GetComponent<Camera>().backgroundColor = Color.white;
	}

	public void doNotClear()
	{
		this.GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
	}
}

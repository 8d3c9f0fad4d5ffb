/*
 * Records the object's world x scale and the screen height, storing new values in any frame where
 * either one has changed.
 */
using UnityEngine;

public class MenuBackgroundCircle : MonoBehaviour 
{
	int lastScreenHeight;
	float zoom;

	void Start () 
	{
		zoom = transform.lossyScale.x;
	}

	void Update () 
	{
		if (transform.lossyScale.x != zoom || Screen.height != lastScreenHeight)
		{
			zoom = transform.lossyScale.x;
			lastScreenHeight = Screen.height;
		}
	}
}

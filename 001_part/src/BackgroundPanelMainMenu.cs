/*
 * Animates the background panel's stretch from full size (1) down to 0.8 and back, one step per
 * fixed update. zoomIn and zoomOut only set the state. FixedUpdate then applies the size for the
 * current phase, resizes the black border to match, and moves the phase until it leaves 0..5,
 * which ends the animation.
 */
using UnityEngine;

public class BackgroundPanelMainMenu : MonoBehaviour
{
	private const  int totalZoomDuration = 5;
	private const float backgroundBorderWidth = 0.04f;
	/// <summary>
	/// Runs 0..5. It is left at 6 after zooming in and at -1 after zooming out, so the next
	/// animation's first tick repeats the end size, because Mathf.Lerp clamps t.
	/// </summary>
	private int currentZoomPhase = 0;
	public UIStretch BackgroundStretcher;
	
	private float maximumZoom = 1;
	private float zoomForPlayerSelectScreen = 0.8f;
	
	public enum BackgroundPanelZoomState{
		zoomingIn,zoomingOut,done,
	}
	public BackgroundPanelZoomState zoomState = BackgroundPanelZoomState.done;
	public GameObject BackgroundBlackBorder;
	public void zoomIn()
	{
		zoomState = BackgroundPanelZoomState.zoomingIn;
	}
	public void zoomOut()
	{
		zoomState = BackgroundPanelZoomState.zoomingOut;
	}
	
	void FixedUpdate ()
	{
		if(zoomState != BackgroundPanelZoomState.done) //if stretch animation is happening
		{

			float lerpValue = (float)currentZoomPhase/(float)totalZoomDuration;
			// Phase 2 gives t 0.4 and a size of 0.92.
			float newStretchSize = Mathf.Lerp(maximumZoom,zoomForPlayerSelectScreen,lerpValue);
			BackgroundStretcher.relativeSize.x = newStretchSize;
			BackgroundStretcher.relativeSize.y = newStretchSize;

			BackgroundBlackBorder.transform.localScale = new Vector3(BackgroundStretcher.transform.localScale.x + backgroundBorderWidth, BackgroundStretcher.transform.localScale.y + backgroundBorderWidth, 0);

			if(zoomState == BackgroundPanelZoomState.zoomingOut)
			{
				currentZoomPhase--;
				if(currentZoomPhase < 0)
					zoomState = BackgroundPanelZoomState.done;
			}else if(zoomState == BackgroundPanelZoomState.zoomingIn)
			{
				currentZoomPhase++;
				if(currentZoomPhase > totalZoomDuration)
					zoomState = BackgroundPanelZoomState.done;
			}


		}
		
	}
	
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}

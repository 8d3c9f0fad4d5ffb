/*
 * Fades a RageSpline fill from opaque to transparent over fadeDuration seconds, then tells the
 * loading controller to show its screen and deactivates itself. StartFade starts the fade, and -1
 * marks it as idle.
 */
using UnityEngine;

public class LoadingScreenFadeController : MonoBehaviour
{
	public RageSpline spline;
	public LoadingScreenMenuController loadingController;
	public float fadeDuration = 0.5f;
	float fadeTimePassed = -1;

	public void StartFade()
	{
		gameObject.SetActive(true);
		fadeTimePassed = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		if(fadeTimePassed >= 0)
		{
			fadeTimePassed += Time.deltaTime;


			// With a 0.5 s duration, 0.25 s gives 127.5, which is cast to 127.
			float alphaTransparency = (255-255*(fadeTimePassed/fadeDuration));

			Color32 curCol = spline.GetFillColor1();
			curCol.a = (byte)alphaTransparency;
			spline.SetFillColor1(curCol);
			spline.RefreshMesh(false,false,false);

			if(fadeTimePassed > fadeDuration)
			{
				loadingController.ShowLoadingScreen();
				gameObject.SetActive(false);
				fadeTimePassed = -1;
			}
		}
	}


}

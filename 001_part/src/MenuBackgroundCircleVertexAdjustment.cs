/*
 * Sets the vertex density and anti-aliasing width of this object's spline, either copied from
 * another spline or chosen from its on-screen size. CustomStart must run before updateMeshes
 * because it caches the spline.
 */
using UnityEngine;

public class MenuBackgroundCircleVertexAdjustment : MonoBehaviour 
{
	const float aliasingAdjustmentForColoredBackgroundAt500 = 0.45f;
	const float aliasingAdjustmentForColoredBackgroundAt1080 = 0.1f;

	RageSpline spline;

	int lastScreenHeight;
	float zoom;

	public float fixedZoom = 0;
	public bool hasColoredGraphicsInBackground;
	public bool shouldUpdateAfterZoom;
	public bool shamelesslyStealValuesFromAnotherSpline;
	public RageSpline splineToStealFrom;

	public void CustomStart () 
	{
		spline = GetComponent<RageSpline>();
	}

	public void updateMeshes()
	{
		if (shamelesslyStealValuesFromAnotherSpline)
		{
			spline.VertexDensity = splineToStealFrom.VertexDensity;
			// The source's width is divided by the source's world x scale before it is applied
			// here.
			spline.antiAliasingWidth = splineToStealFrom.antiAliasingWidth / splineToStealFrom.transform.lossyScale.x;
			spline.RefreshMesh();
		}
		else
		{
			zoom = transform.lossyScale.x;
			lastScreenHeight = Screen.height;
			DensityAndAliasingChooser chooser = DensityAndAliasingChooser.getMenuBackgroundCircleChooser();
			// A fixedZoom of 0 means the real world scale is used; that zoom times the screen
			// height selects the density data.
			float relevantZoomForCalculating = fixedZoom == 0? zoom : fixedZoom;
			DensityAndAliasingData data = chooser.getBestDensityAndAliasingDataFor(relevantZoomForCalculating * lastScreenHeight);

			if (hasColoredGraphicsInBackground)
			{
				// Mathf.Lerp clamps t, so the extra width is 0.45 at height 500 or below and 0.1
				// at 1080 or above. At 790, t is 0.5, giving 0.275.
				float adjustment = Mathf.Lerp(aliasingAdjustmentForColoredBackgroundAt500,aliasingAdjustmentForColoredBackgroundAt1080,(Screen.height - 500f) / 580f );
				spline.antiAliasingWidth = data.AliasingWidth + adjustment;
			}
			else spline.antiAliasingWidth = data.AliasingWidth;
			spline.VertexDensity = data.VertexDensity;
			spline.RefreshMesh();
		}
	}
}

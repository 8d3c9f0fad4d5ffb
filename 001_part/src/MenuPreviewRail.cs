/*
 * Chooses vertex density and anti-aliasing width for two RageSpline circles from their on-screen
 * size. It recomputes at start and whenever the screen height changes, then rebuilds each mesh.
 */
using UnityEngine;

public class MenuPreviewRail : MonoBehaviour {
    /// <summary>
    /// World units spanning the full screen height, used to convert world scale into pixels.
    /// </summary>
    const float screenHeightInWorldUnits = 500f;
    const float avatarScaleFactor = 1f;

	public RageSpline mainCircle;
	public RageSpline centerCircle;

	private int screenHeight;
    private void Start()
    {
        // Forced so both meshes are set up at start regardless of the cached height.
        Update(true);
    }

    private void Update()
    {
        Update(false);
    }

    private void Update (bool forcedUpdate) {
        if (screenHeight != Screen.height || forcedUpdate)
        {
            DensityAndAliasingChooser chooser = DensityAndAliasingChooser.getRailChooser();

            // Only the x component of world scale is used.
            float scaleLength = mainCircle.transform.lossyScale.x;
            // Example: on a 1000 pixel tall screen this gives 2 pixels per unit, so a circle with
            // x scale 100 measures 200 pixels.
            float pixelPerWorldUnit = avatarScaleFactor * (Screen.height / screenHeightInWorldUnits);
            float scaleLengthInPixel = scaleLength * pixelPerWorldUnit;
            DensityAndAliasingData data = chooser.getBestDensityAndAliasingDataFor(scaleLengthInPixel);
            mainCircle.VertexDensity = data.VertexDensity;
            mainCircle.antiAliasingWidth = data.AliasingWidth;
            mainCircle.RefreshMesh();

            scaleLength = centerCircle.transform.lossyScale.x;
            scaleLengthInPixel = scaleLength * pixelPerWorldUnit;
            data = chooser.getBestDensityAndAliasingDataFor(scaleLengthInPixel);
            centerCircle.VertexDensity = data.VertexDensity;
            centerCircle.antiAliasingWidth = data.AliasingWidth;
            centerCircle.RefreshMesh();

            // Cached after both circles are refreshed, so later frames skip the work until the
            // height changes.
            screenHeight = Screen.height;
        }
	}
}

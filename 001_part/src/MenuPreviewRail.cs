using UnityEngine;

public class MenuPreviewRail : MonoBehaviour {
    const float screenHeightInWorldUnits = 500f;
    const float avatarScaleFactor = 1f;

	public RageSpline mainCircle;
	public RageSpline centerCircle;

	private int screenHeight;
    private void Start()
    {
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

            float effectiveChordLength = mainCircle.transform.lossyScale.x;
            float viewportChordLength = avatarScaleFactor * (Screen.height / screenHeightInWorldUnits);
            float unitToViewportConversionFactor = effectiveChordLength * viewportChordLength;
            DensityAndAliasingData data = chooser.getBestDensityAndAliasingDataFor(unitToViewportConversionFactor);
            mainCircle.VertexDensity = data.VertexDensity;
            mainCircle.antiAliasingWidth = data.AliasingWidth;
            mainCircle.RefreshMesh();

            effectiveChordLength = centerCircle.transform.lossyScale.x;
            unitToViewportConversionFactor = effectiveChordLength * viewportChordLength;
            data = chooser.getBestDensityAndAliasingDataFor(unitToViewportConversionFactor);
            centerCircle.VertexDensity = data.VertexDensity;
            centerCircle.antiAliasingWidth = data.AliasingWidth;
            centerCircle.RefreshMesh();

            screenHeight = Screen.height;
        }
	}
}

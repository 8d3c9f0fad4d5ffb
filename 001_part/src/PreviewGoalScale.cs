/*
 * Whenever the screen height differs from the one last applied, rebuilds this object's RageSpline.
 * It uses a vertex density (times three) and an antialiasing width from the rail chooser for
 * 0.5/500 × screen height. screenHeight starts at 0, so the first Update always rebuilds.
 */
using UnityEngine;

public class PreviewGoalScale : MonoBehaviour {
	int screenHeight;
	float screenHeightInWorldUnits = 500;
    RageSpline spline;
    const float avatarScaleFactor = 0.5f;

    void Update () {
		if (screenHeight != Screen.height){
            if (spline==null)
            {
                spline = GetComponent<RageSpline>();
            }
            DensityAndAliasingChooser daac = DensityAndAliasingChooser.getRailChooser();
            float scalingFactor = (avatarScaleFactor / screenHeightInWorldUnits) * Screen.height;
            DensityAndAliasingData newData = daac.getBestDensityAndAliasingDataFor(scalingFactor);
            spline.SetVertexCount(newData.VertexDensity * 3);
            spline.SetAntialiasingWidth(newData.AliasingWidth);
            spline.RefreshMesh();
            screenHeight = Screen.height;
		}
	}
}

/*
 * updateMeshes rebuilds the ink droplet preview spline from the player-avatar chooser at a scale
 * of 0.8/500 × screen height (1.728 at 1080 px), with four times the chosen density. CustomStart
 * must run first to fetch the spline.
 */
using UnityEngine;

public class PreviewInkDroppletScale : MonoBehaviour {
	int screenHeight;
	float screenHeightInWorldUnits = 500;
	RageSpline spline;
	const float avatarScaleFactor = 0.8f;

    public void CustomStart()
    {
        spline = GetComponent<RageSpline>();
    }

    public void updateMeshes()
    {
        DensityAndAliasingChooser daac = DensityAndAliasingChooser.getPlayerAvatarChooser();
        float scalingFactor = (avatarScaleFactor / screenHeightInWorldUnits) * Screen.height;
        DensityAndAliasingData newData = daac.getBestDensityAndAliasingDataFor(scalingFactor);
        spline.SetVertexCount(newData.VertexDensity * 4);
        spline.SetAntialiasingWidth(newData.AliasingWidth);
        spline.RefreshMesh();
        screenHeight = Screen.height;
    }
}

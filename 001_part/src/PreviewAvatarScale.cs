/*
 * Rebuilds the menu's player avatar preview for the current screen height. updateMeshes turns
 * avatarScaleFactor into pixels per unit and asks the player-avatar chooser for a vertex density.
 * It asks again, with a smoothing-adjusted scale, for the antialiasing width. The centre and arrow
 * splines get both values; the trail splines get only a width, looked up at 1.4 times the scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreviewAvatarScale : MonoBehaviour
{
    public RageSpline center;
    public RageSpline arrow;
    public List<RageSpline> followingTrailSplines=new List<RageSpline>();
    public List<OpticalFollowingTrailComponent> followingTrailComponents;


    public int screenHeight;
    float screenHeightInWorldUnits=500;
    public float avatarScaleFactor = 0.5f;

    // It appears that the small screen density calculations ar a little off which means that unlike other preview graphics this one need to have a higher linesmoothing value
    float smoothingFactorAt500 = 1.1f;
    float smoothingFactorAt1080 = 0.65f;


    public void CustomStart()
    {
    }

    public void updateMeshes()
    {
        var avatarChooser = DensityAndAliasingChooser.getPlayerAvatarChooser();
        // At 1080 px this is 0.5/500×1080 = 1.08.
        float scalingFactor = (avatarScaleFactor / screenHeightInWorldUnits) * Screen.height;
        var data = avatarChooser.getBestDensityAndAliasingDataFor(scalingFactor);

        // A clamped fade from 1.1 at 500 px to 0.65 at 1080 px; at 1080 px the width lookup uses
        // 0.65×1080/500 ≈ 1.40.
        float smoothinFactor = Mathf.Lerp(smoothingFactorAt500, smoothingFactorAt1080, (Screen.height - 500) / 580.0f);
        var aliasingData = avatarChooser.getBestDensityAndAliasingDataFor((smoothinFactor * Screen.height / screenHeightInWorldUnits));

        center.SetVertexCount(data.VertexDensity * 4);
        center.SetAntialiasingWidth(aliasingData.AliasingWidth);
        center.RefreshMesh();

        arrow.SetVertexCount(data.VertexDensity * 4);
        arrow.SetAntialiasingWidth(aliasingData.AliasingWidth);
        arrow.RefreshMesh();
        
        // refresh following trails that are whithout components
        DensityAndAliasingData followingTrailSplinesData = DensityAndAliasingChooser.getPlayerAvatarChooser().getBestDensityAndAliasingDataFor(scalingFactor*1.4f);
        for (int i = 0; i < followingTrailSplines.Count; i++)
        {
            followingTrailSplines[i].SetAntialiasingWidth(followingTrailSplinesData.AliasingWidth);
            followingTrailSplines[i].RefreshMesh();
        }

        screenHeight = Screen.height;
    }
	

}

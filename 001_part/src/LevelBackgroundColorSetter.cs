/*
 * When the component starts in the editor outside play mode, fills the background spline with the
 * global level background colour and rebuilds its mesh; during play it leaves the colour alone.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelBackgroundColorSetter : MonoBehaviour {
    public RageSpline backgroundGraphics;

    void Start()
    {
        // For usinng a copy of the game logic in the maplayout editor scene. 
        // Do not set the color when play mode is running (which overrides the editor and play mode changes stay colored like expected in the editor.
        if (Application.isEditor && !Application.isPlaying)
        {
            backgroundGraphics.SetFillColor1(GlobalColors.LevelBackgroundColor.Color);
            backgroundGraphics.RefreshMesh(false, false, false);
        }
    }

}

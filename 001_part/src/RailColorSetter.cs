/*
 * On Awake, in the editor and in play, fills the rail spline with the global rail colour and
 * rebuilds its mesh.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RailColorSetter : MonoBehaviour {
    public RageSpline railGraphics;


    void Awake()
    {
        // For usinng a copy of the game logic in the maplayout editor scene. 
        railGraphics.SetFillColor1(GlobalColors.RailColor.Color);
        railGraphics.RefreshMesh(false, false, false);
    }

}

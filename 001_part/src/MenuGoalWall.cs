/*
 * Sizes a menu goal wall's spline mesh to its size on screen. CustomStart must run first to fetch
 * the spline.
 */
using UnityEngine;

public class MenuGoalWall : MonoBehaviour
{
    private RageSpline spline;

    public void CustomStart()
    {
        spline = GetComponent<RageSpline>();
    }

    public void updateMeshes()
    {
        DensityAndAliasingChooser chooser = DensityAndAliasingChooser.GetGoalChooser();
        float worldUnitsWide = spline.transform.lossyScale.x;
        // Treats the screen height as 500 world units. At 1000 pixels high that is 2 pixels per
        // unit, so a wall 50 units wide counts as 100 pixels when the chooser picks vertex density
        // and antialiasing width.
        float pixelsPerWorldUnit = Screen.height / 500f;
        float sizeInPixels = worldUnitsWide * pixelsPerWorldUnit;
        DensityAndAliasingData dataChosen = chooser.getBestDensityAndAliasingDataFor(sizeInPixels);
        spline.VertexDensity = dataChosen.VertexDensity;
        spline.SetAntialiasingWidth(dataChosen.AliasingWidth);
        spline.RefreshMesh();
    }
}

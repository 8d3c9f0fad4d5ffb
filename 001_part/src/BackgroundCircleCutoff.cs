using UnityEngine;

//a spline cut out of a menu background circle behind a button; like the circle it takes the vertex density
//and antialiasing width that suit its size on the current screen
public class BackgroundCircleCutoff : MonoBehaviour
{
    RageSpline spline;

    public void CustomStart()
    {
        spline = GetComponent<RageSpline>();
    }

    public void updateMeshes()
    {
        DensityAndAliasingData data = DensityAndAliasingChooser.getMenuBackgroundCircleChooser().getBestDensityAndAliasingDataFor(transform.lossyScale.x * Screen.height);
        spline.VertexDensity = data.VertexDensity;
        spline.antiAliasingWidth = data.AliasingWidth;
        spline.RefreshMesh();
    }
}

/*
 * Builds a chamfered-rectangle border outline whose thickness follows screen height, or hides the
 * border object when useBlackBorder is off. AdjustToScreenHeight takes a width interpolated
 * between the 480-high and 1080-high settings. It pushes the outer extents out by the full width
 * and the chamfer points by half of it, then passes the eight points to the spline manipulator.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackBorder : MonoBehaviour {

    public RageSplineManipulator blackBorderManipulator;
    public float blackBorderWidthAt480Height=0.1f;
    public float blackBorderWidthAt1080Height=0.1f;
    public bool useBlackBorder = true;

    public void AdjustToScreenHeight() {
        if (useBlackBorder) {
            blackBorderManipulator.gameObject.SetActive(true);
            float blackBorderWidth = NoTochscreenBackground.LerpBlackBorderWithRegardToScreenHeight(blackBorderWidthAt480Height, blackBorderWidthAt1080Height);
            float originY = 1.0f;
            float innerOriginY = 0.85f;
            float originX = 2.0f;
            float innerOriginX = 1.85f;
            
            // Example: a width of 0.1 gives outer extents of 2.1 by 1.1 and chamfer points at 1.9
            // and 0.9.
            originY = originY + blackBorderWidth;
            innerOriginY = innerOriginY + blackBorderWidth / 2;
            originX = originX + blackBorderWidth;
            innerOriginX = innerOriginX + blackBorderWidth / 2;
            

            // Points run clockwise from the upper end of the left edge, so consecutive points form
            // the edges of the outline.
            List<Vector3> vertices = new List<Vector3>();
            vertices.Add(new Vector3(-originX, innerOriginY));
            vertices.Add(new Vector3(-innerOriginX, originY));
            vertices.Add(new Vector3(innerOriginX, originY));
            vertices.Add(new Vector3(originX, innerOriginY));
            vertices.Add(new Vector3(originX, -innerOriginY));
            vertices.Add(new Vector3(innerOriginX, -originY));
            vertices.Add(new Vector3(-innerOriginX, -originY));
            vertices.Add(new Vector3(-originX, -innerOriginY));

            blackBorderManipulator.setMeshPoints(vertices);
        }
        else {
            blackBorderManipulator.gameObject.SetActive(false);
        }
    }
}

/*
 * Replaces a RageSpline's points with a closed polygon: it resizes the point list to match, then
 * sets each point's handles toward its neighbours, wrapping at both ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class RageSplineManipulator : MonoBehaviour {
	public RageSpline spline;

	public void setMeshPoints(List<Vector3> points) {
		while(spline.GetPointCount() > points.Count) {
			spline.RemovePoint(spline.GetPointCount()-1);
		}
		while(spline.GetPointCount() < points.Count) {
			spline.AddPoint(0, Vector3.one);
		}

		for(int i=0; i<points.Count; i++) {
			Vector3 nextPoint;
			if(points.Count > i+1) {
				nextPoint = points[i+1];
			} else {
				nextPoint = points[0];
			}
			Vector3 previousPoint;
			if(i > 0) {
				previousPoint = points[i-1];
			} else {
				previousPoint = points[points.Count-1];
			}

			// Handles are offsets: a point at (0,0) between (−5,0) and (5,0) gets handles (−5,0)
			// and (5,0).
			spline.SetPoint(i, points[i], previousPoint-points[i], nextPoint-points[i], false);
		}

		spline.RefreshMesh();
	}

}

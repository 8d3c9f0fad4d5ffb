/*
 * Paints a ball's spline with a randomly chosen player colour and rebuilds its mesh when the
 * owning ball calls CustomStart.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BouncingBallGraphic : MonoBehaviour {
    private RageSpline spline;

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    internal void CustomStart()
    {
        spline = GetComponent<RageSpline>();
        List<ColorContainer> colors = GlobalColors.getPlayerColorsCopy();
        // The int overload of Range excludes its upper bound, so the index is 0 to 11; the colour
        // list needs at least 12 entries.
        ColorContainer representativeColor = colors[UnityEngine.Random.Range(0, 12)];
        spline.SetFillColor1(representativeColor.Color);
        spline.RefreshMesh(false, false, false);
    }
}

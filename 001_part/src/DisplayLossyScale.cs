/*
 * Each frame, exposes the object's world x scale, GlobalData's pixels per world unit and their
 * product, which is the number of pixels one local unit spans on screen.
 */
using UnityEngine;

public class DisplayLossyScale : MonoBehaviour {
    public float lossyScaleOfObject;
    public float pixelPerWorldUnit;
    public float lossyScaleOfObjectTimesPixelPerWorldUnit;

	// Update is called once per frame
	void Update () {
        lossyScaleOfObject = transform.lossyScale.x;
        pixelPerWorldUnit = GlobalData.getPixelPerWorldUnit();
        lossyScaleOfObjectTimesPixelPerWorldUnit = lossyScaleOfObject * pixelPerWorldUnit;
    }
}

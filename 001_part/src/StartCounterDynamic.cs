/*
 * Places and sizes a countdown label for a new game. The font size is a chosen fraction of a
 * circle radius taken from a 500-unit height and the vertical margin. The label moves left, centre
 * or right by a quarter of a width value. Order matters: the addon re-reads its origin after the
 * move, and the pixel snap runs after the font restarts at the new size.
 */
using UnityEngine;

public class StartCounterDynamic : MonoBehaviour {

	public enum CountdownPosition {left=0, center=1, right=2};

	public DynamicText textLabel;
	public DynamicTextAddon textAddon;
	public GameObject textLabelParent;
    public float takePercentageOfPlayerCircleRadius;
    public CountdownPosition position = CountdownPosition.center;
	
	public void initializeForNewGame() {
        float height = 500.0f;
		Vector2 borderMargin = GlobalData.getPlayfieldBorderMarginAtCurrentResolution();
		float borderMarginFactorY = borderMargin.y;
        // Example: a 16:9 screen with an X margin of 0.1 gives 500 × 1.778 × 0.9 ≈ 800, so left or
        // right sits about 200 off centre.
        float onePercentageOfWidth = height * ((float)Screen.width/(float)Screen.height)*(1.0f-borderMargin[0]);
        float appliedCircleRadius = height * 0.5f * (1.0f - borderMarginFactorY);
        float releaseZoneSize = appliedCircleRadius * takePercentageOfPlayerCircleRadius;

        float currentSize = 0.0f;
        
        switch (position) {
            case CountdownPosition.center: currentSize = 0.0f; break;
            case CountdownPosition.left: currentSize = (-onePercentageOfWidth/4.0f); break;
            default: currentSize = (onePercentageOfWidth/4.0f); break;
        }
		
		transform.localPosition = new Vector3(currentSize, 0.0f, transform.localPosition.z);
		
		//TextAddon auf neuen Ursprung setzen
		textAddon.updateOriginalPosition();
		
		//setze die Schriftgröße passend
		textLabel.size = (int)releaseZoneSize;
		
		textLabel.Start();
		
		textAddon.updatePixelSnap();
	}
}

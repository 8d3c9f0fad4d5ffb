/*
 * Sizes the start countdown font from the playfield. Half of a 500-unit height, reduced by the
 * vertical border margin factor, becomes the modifier's original size, and then the modifier
 * re-zooms.
 */
using UnityEngine;

public class StartCounter : MonoBehaviour {

	public FontSizeToScreenHeightModifier fontSizeModifier;
	
	public void initializeForNewGame() {
		float height = 500.0f;
		float screenPercentagePisselGradingAt1080Height = 1.0f;
		Vector2 borderMargin = GlobalData.getPlayfieldBorderMarginAtCurrentResolution();
		float borderMarginFactorY = borderMargin.y;
		// Example: a vertical margin factor of 0.1 gives 500 × 0.5 × 0.9 = 225.
		float appliedCircleRadius = height * 0.5f * (1.0f - borderMarginFactorY);
		float releaseZoneSize = appliedCircleRadius * screenPercentagePisselGradingAt1080Height;
		fontSizeModifier.originalSize = (int)releaseZoneSize;
		fontSizeModifier.updateZoom();
	}
	
	void Start () {
	
	}
	
	void Update () {
	}
}

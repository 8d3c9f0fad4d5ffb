/*
 * Converts the slider position into the global GUI border percentage.
 */
using UnityEngine;

public class sliderTouchSize : MonoBehaviour {

	public UISlider slider;
	
	private float maxSliderValue = .35f;
	
	private void Start () {
	}
	
	private void Update () {
		
	}
	
	public void OnSliderChange () {
		// Scales 0..1 to 0..0.35; for example, 0.5 becomes 0.175.
		GlobalData.setGuiBorderPercentage(slider.value*maxSliderValue);
	}
}

/*
 * Slides a vertical strip of mode descriptions so that the one for the highlighted mode button is
 * in view, and keeps the layout fitted to the screen. Update first re-lays out whenever the screen
 * size or its own x position has changed: it shifts itself and the rain and goal previews, and
 * widens the play buttons' colliders. It then moves DescriptionSlider toward targetHeight, faster
 * the farther away it is. newHighlightingEvent picks the target, prepareForVisibility jumps
 * straight to it, and CustomStart gathers the four descriptions into allDescriptions.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ModeDescriptionController : MonoBehaviour {
	const float screenHeightInWorldUnits = 500;
    public ModeDescription ArenaDescription;
    public ModeDescription TrailsDescription;
    public ModeDescription RainDescription;
    public ModeDescription GoalDescription;
    public GameObject RainPreview;
    public GameObject GoalPreview;
    public List<ChooseModeButton> playButtons;
    public GameObject DescriptionSlider;
	/// <summary>
	/// The target heights are 500 apart, one screen height each, with the arena slot at 0 below
	/// them.
	/// </summary>
	float trailsHeight = 500;
	float rainHeight = 1000;
	float goalHeight = 1500;
	public float maximumSliderSpeedPerSecond = 5000;
	public float minimumSliderSpeedPerSecond = 500;
	public float sliderSpeedLerpMultiplyer=1.5f;
	float arenaHeight = 0;
	float targetHeight = 0;
	/// <summary>
	/// The span from arena to goal; dividing the remaining distance by it gives the fraction passed
	/// to Lerp.
	/// </summary>
	float maximumDistance = 1500;
	List<ModeDescription> allDescriptions;
	public int minimumXDistanceFromBorders=100;


    public GameObject ArenaButton;
    public GameObject TrailsButton;
    public GameObject RainButton;
    public GameObject GoalButton;

    public GameObject lastHighlightedButton;

    int screenHeight;
	int screenWidth;
    int screenPosition;

    // Update is called once per frame
    void Update()
    {
        
        if (screenHeight != Screen.height || screenWidth != Screen.width || screenPosition != transform.localPosition.x)
        {
            // Half the visible width in world units: a 1920×1080 screen gives 1920/1080×500/2 ≈
            // 444.4.
            float screenWidthInWorldUnits = ((float)Screen.width) / ((float)Screen.height) * screenHeightInWorldUnits / 2f;
            // The cast happens before the division, so −444.4 becomes −444 and then −222.
            screenPosition = (int)(-screenWidthInWorldUnits) / 2;
            transform.localPosition = new Vector3(screenPosition, transform.localPosition.y, transform.localPosition.z);
            // With the numbers above, the previews get x = −444.4 + 222 = −222.4.
            RainPreview.transform.localPosition = new Vector3(-screenWidthInWorldUnits - screenPosition, RainPreview.transform.localPosition.y, RainPreview.transform.localPosition.z);
            if (GoalPreview != null)
            {
                GoalPreview.transform.localPosition = new Vector3(-screenWidthInWorldUnits - screenPosition, GoalPreview.transform.localPosition.y, GoalPreview.transform.localPosition.z);
            }

            for (int i = 0; i < playButtons.Count; i++)
            {
                playButtons[i].setColliderWidth(screenWidthInWorldUnits);
            }
            screenHeight = Screen.height;
            screenWidth = Screen.width;

        }

        float sliderHeight = DescriptionSlider.transform.localPosition.y;
		if (sliderHeight != targetHeight){
			float difference = targetHeight - sliderHeight;

			float distance = Mathf.Abs(difference);
			// Mathf.Lerp clamps its fraction to 0–1. A 500-unit gap gives 1.5×500/1500 = 0.5 and
			// 2750 units per second, and any gap of 1000 or more moves at the 5000 maximum.
			float speed = Mathf.Lerp (minimumSliderSpeedPerSecond, maximumSliderSpeedPerSecond, sliderSpeedLerpMultiplyer * (distance / maximumDistance));
            float speedPerFrame = Time.deltaTime * speed;
			// Once the remaining gap is smaller than this frame's step, the slider snaps to the
			// target instead of overshooting it and bouncing back.
			if (distance < speedPerFrame) {
				DescriptionSlider.transform.localPosition = new Vector3(DescriptionSlider.transform.localPosition.x, targetHeight, DescriptionSlider.transform.localPosition.z);
			} else {
				float newHeight = sliderHeight + Mathf.Sign (difference) * speedPerFrame;
				DescriptionSlider.transform.localPosition = new Vector3 (DescriptionSlider.transform.localPosition.x, newHeight, DescriptionSlider.transform.localPosition.z);
			}
		}
	}

    internal void CustomStart()
    {
        allDescriptions = new List<ModeDescription>();
        allDescriptions.Add(ArenaDescription);
        allDescriptions.Add(TrailsDescription);
        allDescriptions.Add(RainDescription);
        allDescriptions.Add(GoalDescription);
    }

    public void newHighlightingEvent(GameObject highlightedObject)
    {
		if (highlightedObject == ArenaButton){
			targetHeight = arenaHeight;

		}else if (highlightedObject == TrailsButton){
			targetHeight = trailsHeight;

        }else if (highlightedObject == RainButton){
			targetHeight = rainHeight;


        }else if (highlightedObject == GoalButton){
			targetHeight = goalHeight;

		}else{
            return;
        }
    }

	/// <summary>
	/// Places the slider on the target at once, skipping the slide.
	/// </summary>
	public void prepareForVisibility(){
		DescriptionSlider.transform.localPosition = new Vector3(DescriptionSlider.transform.localPosition.x,targetHeight,DescriptionSlider.transform.localPosition.z);
	}
}

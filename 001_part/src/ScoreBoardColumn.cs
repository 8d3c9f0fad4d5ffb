/*
 * Slides a scoreboard column from invisiblePosition to visiblePosition along appearingCurve, then
 * tells the controller once that it has arrived. setVisiblePosition must run before moveIntoScreen
 * or setIntoScreen.
 */
using UnityEngine;

public class ScoreBoardColumn : MonoBehaviour {
	public ScoreBoardScoreLabels controller;
	Vector3 visiblePosition;
	public Vector3 invisiblePosition;
	MovementState state;
	public float appearingDuration;
	public AnimationCurve appearingCurve;
	float appearingTimePassed;
	
	public void moveIntoScreen() {
		gameObject.SetActive(true);
		transform.localPosition = invisiblePosition;
		state = MovementState.appearing;
		appearingTimePassed = 0;
	}

	internal void setIntoScreen() {
		gameObject.SetActive(true);
		transform.localPosition = visiblePosition;
		state = MovementState.idle;
	}
	
	public void hide() {
		gameObject.SetActive(false);
	}
	
	void Update() {
		if (state == MovementState.appearing) {
			appearingTimePassed += Time.deltaTime;
			// The curve is sampled at elapsed over duration: with a duration of 1, after 0.5
			// seconds it takes curve(0.5).
			transform.localPosition = Vector3.Lerp(invisiblePosition, visiblePosition, appearingCurve.Evaluate(appearingTimePassed / appearingDuration));
			
			// Going idle here makes the controller callback fire only once per slide.
			if (appearingTimePassed > appearingDuration) {
				state = MovementState.idle;
				controller.ScoreBoardColumnMovedIntoPosition(this);
			}
		}
	}
	
	private enum MovementState {
		idle,
		appearing
	}

	internal void setVisiblePosition(Vector3 visiblePosition) {
		this.visiblePosition = visiblePosition;
	}
}

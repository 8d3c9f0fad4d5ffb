/*
 * Drives one player's scoreboard label through two timed animations advanced in Update: a flip
 * about the x axis that swaps the bonus-points view for the new total, then a slide to a new local
 * position. The controller starts each phase with rotateToCurrentScore or moveToNewPositionSlowly
 * and is called back through rotationDone or movementDone when it ends. Each elapsed-time field
 * starts at minus its delay, so the wait before an animation is the time it needs to reach zero.
 * Movement only advances on frames when the flip is idle.
 */
using UnityEngine;

public class FreeForAllScoreLabel : MonoBehaviour, System.IComparable<FreeForAllScoreLabel> {
	[SerializeField] GameObject BonusScoreLabelParent;
	[SerializeField] DynamicText BonusScoreNewPointsLabel;
	
	[SerializeField] GameObject CurrentScoreLabelParent;
	[SerializeField] DynamicText CurrentScoreDynamicText;
	public DynamicTextAddon CurrentScoreDynamicTextAddon;
	
	[SerializeField] RageSpline background;

	[SerializeField] AnimationCurve rotationCurve;
	[SerializeField] float rotationDuration = 2f;
	[SerializeField] float horizontalCurveMultiplyer;
	
	[SerializeField] AnimationCurve movementCurve;
	[SerializeField] float movementDuration = 2f;
	
	[SerializeField] ScoreBoardScoreLabels controller;
	
	int menuGraphicsLayer = 14;
	int menuTextLayer = 31;
	
	RotationState rotationState;
	float rotationTimePassed;

	MovementState movementState;
	float movementTimePassed;
	Vector3 lastPosition;
	Vector3 nextPosition;
	Transform parentAfterMovement;

	PlayerData player;

	internal void reset() {
		movementState = MovementState.idle;
		rotationState = RotationState.idle;
		// Both clocks are parked far below zero; each start method overwrites its clock with minus
		// the delay.
		movementTimePassed = float.MinValue;
		rotationTimePassed = float.MinValue;
	}

	void Update() {
		if (rotationState != RotationState.idle) {
			rotationTimePassed += Time.deltaTime;
			// The curve gives a fraction of a full turn, so 0.25 becomes 90 degrees; the absolute
			// value lets the thresholds work for a curve that turns the label backwards.
			float rotation = rotationCurve.Evaluate(rotationTimePassed / rotationDuration) * 360;
			float rotationAbsolute = Mathf.Abs(rotation);

			setXRotation(rotation);
			if (rotationState == RotationState.bonusVisible) {
				// At 90 and 270 degrees the label is edge-on, so the bonus is hidden at the first
				// and the total shown at the second without the swap being seen.
				if (rotationAbsolute >= 90) {
					BonusScoreLabelParent.SetActive(false);
					rotationState = RotationState.allScoresInvisible;
				}
			} else if (rotationState == RotationState.allScoresInvisible) {
				if (rotationAbsolute >= 270) {
					CurrentScoreLabelParent.SetActive(true);
					CurrentScoreDynamicText.gameObject.layer = menuTextLayer;
					rotationState = RotationState.currentScoreVisible;
				}
			} else if (rotationState == RotationState.currentScoreVisible) {
				if (rotationAbsolute >= 360) {
					// The state goes idle before the callback, so a flip the controller starts
					// from rotationDone is not overwritten.
					rotationState = RotationState.idle;
					controller.rotationDone(this);
					CurrentScoreDynamicTextAddon.updatePixelSnap();
				}
			}
		} else if (movementState == MovementState.moving) {
			movementTimePassed += Time.deltaTime;
			
			// While the clock is still negative the label keeps its place.
			if (movementTimePassed > 0) {
			// x and y take the same curve sample, so the label moves on a straight line and keeps
			// its own z.
			float xPos = Mathf.Lerp(lastPosition.x, nextPosition.x, movementCurve.Evaluate(movementTimePassed / movementDuration));
			float yPos = Mathf.Lerp(lastPosition.y, nextPosition.y, movementCurve.Evaluate(movementTimePassed / movementDuration));
			
				transform.localPosition = new Vector3(xPos, yPos, transform.localPosition.z);
			}
			
			if (movementTimePassed > movementDuration) {
				movementState = MovementState.idle;
				// The reached target becomes the start point for the next slide.
				lastPosition = nextPosition;
				CurrentScoreDynamicTextAddon.updatePixelSnap();
				transform.parent = parentAfterMovement;
				// Restores the text layer that moveToNewPositionSlowly switched to the graphics
				// layer.
				CurrentScoreDynamicText.gameObject.layer = menuTextLayer;

				controller.movementDone(this);
			}
		}
	}
	
	public void hide() {
		gameObject.SetActive(false);
	}

	void setXRotation (float rotation) {
		// The y and z angles are always reset to zero.
		transform.localEulerAngles = new Vector3(rotation, 0, 0);
	}

	private enum MovementState {
		idle,
		moving		
	}

	private enum RotationState {
		idle,
		bonusVisible,
		allScoresInvisible,
		currentScoreVisible
	}

	public void setPlayer(PlayerData player) {
		this.player = player;

		background.SetFillColor1(player.Color.Color);
		background.RefreshMesh();
	}

	internal void setPositonImmediatelyWithXAsZero(Vector3 newPosition) {
		gameObject.SetActive(true);

		newPosition.z = transform.localPosition.z;
		// Only the shown x is forced to zero; both stored positions keep the given x.
		transform.localPosition = new Vector3(0, newPosition.y, newPosition.z);
		nextPosition = newPosition;
		lastPosition = newPosition;
	}

	public void moveToNewPositionSlowly(Vector3 newPosition, float delay, Transform parentWhileMoving, Transform parentAfterMovement) {
		gameObject.SetActive(true);

		newPosition.z = transform.localPosition.z;
		nextPosition = newPosition;
		// A delay of 0.5 sets the clock to -0.5, so the label waits half a second before moving.
		movementTimePassed = -delay;
		CurrentScoreDynamicText.gameObject.layer = menuGraphicsLayer;
		this.parentAfterMovement = parentAfterMovement;
		movementState = MovementState.moving;
	}

	internal void setNewScoreAndShowBonus() {
		updateLabels();

		// Bonus view on and total off, the starting face for rotateToCurrentScore.
		BonusScoreLabelParent.SetActive(true);
		CurrentScoreLabelParent.SetActive(false);
	}

	internal void setScoreToZeroImmediately() {
		CurrentScoreDynamicText.SetText(" 0  ");
		setXRotation(0);

		rotationState = RotationState.idle;
		BonusScoreLabelParent.SetActive(false);
		CurrentScoreLabelParent.SetActive(true);
	}

	public void rotateToCurrentScore(float delay) {
		rotationState = RotationState.bonusVisible;
		rotationTimePassed = -delay;
	}

	public int CompareTo(FreeForAllScoreLabel other) {
		// Labels sort in the order PlayerData.CompareTo gives their players.
		return player.CompareTo(other.player);
	}

	internal void updateLabels() {
		CurrentScoreDynamicText.SetText(player.Score.ToString());
		BonusScoreNewPointsLabel.SetText(player.ScoreGainedThisRound.ToString());
	}
}

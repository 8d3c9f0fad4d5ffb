/*
 * Moves one circle of the trail that follows an avatar, steering its rigidbody toward positions
 * handed in by a controller and spinning it once when the avatar dodges. followAndStartRotation,
 * or its menu variant, sets velocity and heading and may start the spin; advanceDodgeRotation then
 * turns the rotator child a full circle over half a second. turner carries the avatar's heading
 * and rotator carries the spin. stopMoving records the offset to the followed avatar so that
 * adjustDistanceToCenter can restore it after the avatar moves.
 */
using UnityEngine;

public class OpticalFollowingTrailComponent : MonoBehaviour {
	public RageSpline graphics;
	/// <summary>
	/// Static, so every component shares it, and each initialize call overwrites it.
	/// </summary>
	private static Vector3 standardLocalEulerAngles;
	
	public GameObject avatarToFollow;
	public Transform rotator;
	public Transform turner;
	
	/// <summary>
	/// Last heading received; the dodge spin starts from it, and turner is only rewritten when it
	/// changes.
	/// </summary>
	private Vector3 lastAvatarEulerAngles;
	
	private float rotationStartTime;
	private bool rotating;
	
	/// <summary>
	/// How many recorder entries this circle lags behind the avatar; the controller sets it.
	/// </summary>
	private int distanceToAvatar;
	public Vector3 lastDistanceToAvatarToFollow;
	
	public void initializeFirstOne(ColorContainer color){
		// Antialiasing is chosen for half of the global pixels-per-world-unit.
		DensityAndAliasingData data = DensityAndAliasingChooser.getPlayerAvatarChooser().getBestDensityAndAliasingDataFor(GlobalData.getPixelPerWorldUnit()/2);
		
		graphics.SetAntialiasingWidth(data.AliasingWidth);
		graphics.SetFillColor1(color.Color);
		graphics.RefreshMesh();
		
		standardLocalEulerAngles = transform.eulerAngles;
	}

	internal void initializeFirstOneInMenu(Color32 color) {
		// In the menu the density comes from the avatar scale times the screen's pixels per world
		// unit rather than from GlobalData.
		var standardIndicatorScale = CircleAvatar.avatarScaleFactor * 1f * (Screen.height/CircleAvatar.screenHeightInWorldUnits);
		DensityAndAliasingData data = DensityAndAliasingChooser.getPlayerAvatarChooser().getBestDensityAndAliasingDataFor(standardIndicatorScale);
		
		graphics.SetAntialiasingWidth(data.AliasingWidth);
		graphics.SetFillColor1(color);
		graphics.RefreshMesh();
		
		standardLocalEulerAngles = transform.eulerAngles;
	}
	
	public void setAlpha(byte alpha){
		// Keeps the fill's RGB and replaces only its alpha.
		Color32 fColo = graphics.GetFillColor1();
		fColo.a = alpha;
		graphics.SetFillColor1(fColo);
		graphics.RefreshMesh(false, false, false);
	}
	
	public void setColor(Color32 color){
		graphics.SetFillColor1(color);
		graphics.RefreshMesh(false, false, false);
	}
	
	public void setGradient(Color32 firstColor, Color32 secondColor){
		graphics.SetFill(RageSpline.Fill.Gradient);
		graphics.SetFillColor1(firstColor);
		graphics.SetFillColor2(secondColor);
		graphics.RefreshMesh();
	}
	
	public void setScale(float scaleX, float scaleY){
		transform.localScale = new Vector3(scaleX, scaleY, 1);
	}
	
	public void followAndStartRotation(Vector3 nextPosition, bool avatarHasStartetDodgeThisFrame, Vector3 nextEulerAngles){
		// Skipping a zero delta time also avoids dividing by it below.
		if(GlobalData.isGamePaused() || Time.deltaTime == 0){
			return;
		}
		
		// Velocity is chosen to cover the gap in one frame: a gap of 1 unit in x with deltaTime
		// 0.02 gives 50 units per second.
		GetComponent<Rigidbody>().velocity = (nextPosition - transform.localPosition)/Time.deltaTime;
		
		if(lastAvatarEulerAngles != nextEulerAngles){
			turner.eulerAngles = nextEulerAngles;
		}
		lastAvatarEulerAngles = nextEulerAngles;
		
		if(avatarHasStartetDodgeThisFrame){
			startRotation();	
		}
	}

	/// <summary>
	/// duringStart snaps straight to the target, while later frames move by velocity as in the game
	/// path. The heading is not overwritten while a spin runs.
	/// </summary>
	internal void followAndStartRotationInMenu(Vector3 nextPosition, Vector3 nextEulerAngles, bool duringStart) {
		if(duringStart){
			transform.localPosition = nextPosition;
		} else {
			GetComponent<Rigidbody>().velocity = (nextPosition - transform.localPosition)/Time.deltaTime;
		}
		
		if(! rotating && lastAvatarEulerAngles != nextEulerAngles){
			transform.eulerAngles = nextEulerAngles;
		}
		
		lastAvatarEulerAngles = nextEulerAngles;
	}
	
	private void startRotation(){
		rotationStartTime = Time.time;
		rotating = true;
	}
		
	public void advanceDodgeRotation(){
		if(rotating){
			// One full turn takes half a second: after 0.25 s the rotator is 180 degrees around y
			// from the avatar's heading. At the end it snaps back to that heading and the spin
			// ends.
			float totalRotationTime = 0.5f;
			float rotationTimePassed = Time.time - rotationStartTime;
			
			if(rotationTimePassed < totalRotationTime){
				rotator.eulerAngles = lastAvatarEulerAngles;
				rotator.Rotate(0, 360*(rotationTimePassed/totalRotationTime), 0);
			} else {
				rotator.eulerAngles = lastAvatarEulerAngles;
				rotating = false;
			}
		}
	}
		
	public void reset(Vector3 initialPosition, Vector3 initialEulerAngles){
		rotating = false;
		// World angles are cleared first; setPositionImmediately then also clears the local ones
		// and moves to the start point while keeping the current z.
		rotator.eulerAngles = Vector3.zero;
		turner.eulerAngles = Vector3.zero;
		
		setPositionImmediately(initialPosition, initialEulerAngles);
	}
		
	private void setPositionImmediately(Vector3 initialPosition, Vector3 initialEulerAngles){
		transform.localPosition = new Vector3(initialPosition.x, initialPosition.y, transform.localPosition.z);
		rotator.localEulerAngles = Vector3.zero;
		turner.localEulerAngles = Vector3.zero;
	}
	
	public void activate(){
		graphics.Visible = true;
	}
	
	public void deactivate(){
		graphics.Visible = false;
	}
	
	public int DistanceToAvatar {
		get {
			return distanceToAvatar;
		}
		set {
			distanceToAvatar = value;
		}
	}

	internal void stopMoving() {
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		// Stored as avatar minus this position, so adjustDistanceToCenter can subtract it from the
		// avatar's later position.
		lastDistanceToAvatarToFollow = avatarToFollow.transform.localPosition - transform.localPosition;
	}

	public void adjustDistanceToCenter(float mainCircleZoomFactor) {
		// Places the circle at the stored offset from the avatar's current position, on z 0.
		var newPosition = avatarToFollow.transform.localPosition - lastDistanceToAvatarToFollow;
		transform.localPosition = new Vector3(newPosition.x, newPosition.y, 0);
	}

	internal void takeInitialPosition(Vector3 position, Vector3 eulerAngles, Vector3 avatarPosition) {
		transform.localPosition = new Vector3(position.x, position.y, 0);
		// Records the offset from the given avatar position, as stopMoving would.
		lastDistanceToAvatarToFollow = avatarPosition - transform.localPosition;
		lastAvatarEulerAngles = eulerAngles;
		transform.eulerAngles = eulerAngles;
	}
}

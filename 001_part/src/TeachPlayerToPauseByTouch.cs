/*
 * Shows a hint on touch-capable mobile platforms until the player dismisses it, and records the
 * dismissal in PlayerPrefs. Update drives the message's animation through CustomUpdate while it is
 * active, and hides it once it has been visible for over 20 seconds.
 */
using UnityEngine;

public class TeachPlayerToPauseByTouch : MonoBehaviour {

	private float maximumTimeToShowMessage = 20f;
	public MoveInPlaceWithCurve fullMessage;
	float timeStartedShowing;

	/// <summary>
	/// Only the key's presence is checked, not its stored value.
	/// </summary>
	private const string MessageNoLongerNeedsShowingSaveKey = "TeachPlayerPauseByTouchMessageNoLongerNeedsShowing";
	public bool alwaysShowMessageForTestPurposes;
	private	bool messageNoLongerNeedsShowing = false;

	private bool initialized = false;

	// Use this for initialization
	void Start () {
		Initialize ();

	}

	/// <summary>
	/// The guard makes it run once; TriggerMessageIfRequired also calls it in case it runs before
	/// Start.
	/// </summary>
	private void Initialize(){
		if(!initialized){
			if(PlayerPrefs.HasKey(MessageNoLongerNeedsShowingSaveKey)){
				messageNoLongerNeedsShowing=true;
			}
			else{
				messageNoLongerNeedsShowing=false;
			}
			
			initialized = true;
		}
	}

	
	// Update is called once per frame
	void Update () {
	
		if(fullMessage.gameObject.activeInHierarchy&&Time.time-timeStartedShowing>maximumTimeToShowMessage&&fullMessage.state==MoveInPlaceWithCurve.InPlaceState.visible){
			HideMessageOverTime(false);
		}

		if(fullMessage.gameObject.activeInHierarchy){
			fullMessage.CustomUpdate();
		}
	}

	public void TriggerMessageIfRequired(){
		Initialize ();
		// && binds tighter than ||, so the test flag shows the message regardless of platform or
		// saved state.
		if(alwaysShowMessageForTestPurposes||PlatformHelper.IsMobilePlattformWithTouchSupport()&&!messageNoLongerNeedsShowing){
			fullMessage.putAtVisiblePositionImmediately();
			timeStartedShowing = Time.time;
		}
		else{
			fullMessage.gameObject.SetActive(false);
		}
	}

	public void HideMessageOverTime(bool activelyTriggeredByPlayer){

		if(fullMessage.gameObject.activeInHierarchy){
			fullMessage.moveToInvisiblePosition();
		}

		// Only a hide triggered by the player is saved; a timeout hide lets the message appear
		// again next time.
		if(activelyTriggeredByPlayer&&!messageNoLongerNeedsShowing){
			PlayerPrefs.SetInt(MessageNoLongerNeedsShowingSaveKey, 1);
			PlayerPrefs.Save();
			messageNoLongerNeedsShowing = true;
		}

	}

	public bool IsShowing(){
		return fullMessage.gameObject.activeInHierarchy;
	}
}

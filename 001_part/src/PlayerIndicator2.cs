/*
 * Represents one player row on the player select screen. setupAnew binds an input and a color,
 * lays out either a touch-button diagram or a key label, and tints labels and splines. Positions
 * are set through setPositionSlowly, and Update then eases the row toward the target. Rows sort by
 * target height, and on hiding the row reports back to its PlayerSelectScreen.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerIndicator2 : MonoBehaviour, System.IComparable<PlayerIndicator2> {

	public DynamicText keyColorLabel, keyKeyLabel;
	
	public GameObject lineAsAWhole;
	
	public RageSpline underScoreLineWithFade, underScoreLineSolidPart;
	
	
	public GameObject touchRepresentation;
	public RageSpline touchBackgroundBorder;
	public RageSpline touchBackground;
	public RageSpline touchIndicator;
	
	
	private Vector3 targetPosition;
	/// <summary>
	/// Reset by setupAnew so that the first setPositionSlowly after it snaps into place instead of
	/// sliding in.
	/// </summary>
	private bool initialPositionSet=false;
	private SingleButtonInput input;
	private ColorContainer color;
	
	public List<UILabel> labelsToColor= new List<UILabel>();
	public List<RageSpline> splinesToColor= new List<RageSpline>();
	
	
	public float rightMostPosition=77.5f;
	public float upMostPosition=7.5f;
	
	public float maximumMovementSpeedPerSecond=5000f;
	public float minimumMovementSpeedPerSecond=500f;
	public float movementSpeedLerpMultiplyer=1.5f;
	
	/// <summary>
	/// Example: at distance 750, t is 1.5 * 750 / 1500 = 0.75 and the speed is 500 + 4500 * 0.75 =
	/// 3875 per second; at distance 1000 or more, t reaches 1 and the speed is capped at 5000.
	/// </summary>
	private float maximumDistance = 1500f; //used to map [0,maximumDistance] to [minimumMovementSpeedPerSecond,maximumMovementSpeedPerSecond]
	
	public List<SimpleTurner> appearingTurners = new List<SimpleTurner>();
	public float delayBetweenTurnersAppearing=.15f;
	public float delayBetweenTurnersDisppearing=.15f;
	
	private PlayerSelectScreen playerSelectScreen;
	
	public ColorContainer Color {
		get {
			return color;
		}
	}
	
	public SingleButtonInput Input {
		get {
			return input;
		}
	}
	
	private void Update () {
		// Farther targets move faster. When a frame's step would overshoot, the row snaps exactly
		// onto the target, so the inequality check stops firing.
		Vector3 currentLocalPosition = transform.localPosition;
		if(currentLocalPosition!=targetPosition) {
			Vector3 movementVec = targetPosition-currentLocalPosition;
			float distance = Mathf.Abs(movementVec.magnitude);
			float currentSpeed = Mathf.Lerp(minimumMovementSpeedPerSecond,
				maximumMovementSpeedPerSecond,movementSpeedLerpMultiplyer*(distance/maximumDistance));
			
			float moveDistance = Time.deltaTime*currentSpeed;
			if(distance<moveDistance) {
				transform.localPosition=targetPosition;
			} else {
				transform.localPosition=currentLocalPosition+movementVec.normalized*moveDistance;
			}
		}
	}
	
	public void setupAnew (SingleButtonInput input, ColorContainer playerColor, PlayerSelectScreen playerSelectScreen) {
		this.input=input;
		
		this.color=playerColor;
		this.playerSelectScreen=playerSelectScreen;
		initialPositionSet=false;
		
		// Maps screen height 480..800 to 0..1, and Mathf.Lerp clamps values outside that range. At
		// a height of 640 the value is 0.5, which gives a touch background scale of 26.5 by 11.5
		// and a line y-scale of 0.875.
		float percentageAppearance = (Screen.height-480f)/(800f-480f);
		
		if(input is BigTouchButton) {
			touchRepresentation.gameObject.SetActive(true);
			keyKeyLabel.gameObject.SetActive(false);
			keyColorLabel.gameObject.SetActive(true);
			keyColorLabel.SetText(playerColor.getName());
			
			BigTouchButton currentButton=input as BigTouchButton;
			int currentButtonID = currentButton.getID();
			
			
			
			// touchButtons setup => 10 9 8 7 6
			//                       11  0 1 2 3 4 5
			//                       T 7.5f
			float tmpPosX,tmpPosY;
			// Buttons 0 to 4 run left to right along the top row, 5 and 11 sit at the right and
			// left middle, and 6 to 10 run right to left along the bottom row; any other ID falls
			// back to the center.
			float tmpAbsAbove=upMostPosition;
			switch(currentButtonID) {
			case 0: 
				tmpPosX=-rightMostPosition;	
				tmpPosY=tmpAbsAbove;
				break;
			case 1: 
				tmpPosX=-rightMostPosition/2f;			
				tmpPosY=tmpAbsAbove;	
				break;
			case 2: 
				tmpPosX=0;	
				tmpPosY=tmpAbsAbove;	
				break;
			case 3: 
				tmpPosX=rightMostPosition/2f;	
				tmpPosY=tmpAbsAbove;	
				break;
			case 4: 
				tmpPosX=rightMostPosition;	
				tmpPosY=tmpAbsAbove;	
				break;
			case 5: 
				tmpPosX=rightMostPosition;	
				tmpPosY=0;	
				break;
			case 10: 
				tmpPosX=-rightMostPosition;	
				tmpPosY=-tmpAbsAbove;	
				break;
			case 9: 
				tmpPosX=-rightMostPosition/2f;			
				tmpPosY=-tmpAbsAbove;	
				break;
			case 8: 
				tmpPosX=0;	
				tmpPosY=-tmpAbsAbove;	
				break;
			case 7: 
				tmpPosX=rightMostPosition/2f;	
				tmpPosY=-tmpAbsAbove;	
				break;
			case 6: 
				tmpPosX=rightMostPosition;	
				tmpPosY=-tmpAbsAbove;	
				break;
			case 11: 
				tmpPosX=-rightMostPosition;	
				tmpPosY=0;	
				break;
			default: 
				tmpPosX=0;	
				tmpPosY=0;	
				break;
			}
			
			// Lets each turner choose its turning direction from the button's place on the layout.
			for(int i=0;i<appearingTurners.Count;i++) {
				appearingTurners[i].setupTurningDirectionForTouchButton(currentButtonID);
			}
			
			touchIndicator.transform.localPosition=new Vector3(tmpPosX,tmpPosY,touchIndicator.transform.localPosition.z);
			touchIndicator.SetFillColor1(playerColor.Color);
			touchIndicator.RefreshMesh();
			
			touchBackgroundBorder.SetFillColor1(playerColor.Color);
			touchBackgroundBorder.RefreshMesh();
			
			touchBackground.transform.localScale=new Vector3(
				Mathf.Lerp(26,27,percentageAppearance),
				Mathf.Lerp(11,12,percentageAppearance),
				touchBackground.transform.localScale.z);
			
			lineAsAWhole.transform.localScale=new Vector3(
				lineAsAWhole.transform.localScale.x,
				Mathf.Lerp(1f,.75f,percentageAppearance),
				lineAsAWhole.transform.localScale.z);
			
			lineAsAWhole.transform.localPosition=new Vector3(
				lineAsAWhole.transform.localPosition.x,
				Mathf.Lerp(0,.25f,percentageAppearance),
				lineAsAWhole.transform.localPosition.z);
			
		} else {
			touchRepresentation.gameObject.SetActive(false);
			keyColorLabel.gameObject.SetActive(true);
			keyKeyLabel.gameObject.SetActive(true);
			keyColorLabel.SetText(playerColor.getName());
			// Key inputs show both the color name and the input's own description, and the line
			// stays at its base height instead of being raised.
			keyKeyLabel.SetText(input.getDescription());
			
			lineAsAWhole.transform.localScale=new Vector3(
				lineAsAWhole.transform.localScale.x,
				Mathf.Lerp(1f,.75f,percentageAppearance),
				lineAsAWhole.transform.localScale.z);
			
			lineAsAWhole.transform.localPosition=new Vector3(
				lineAsAWhole.transform.localPosition.x,
				0,
				lineAsAWhole.transform.localPosition.z);
			
		}
		
		for(int i=0;i<labelsToColor.Count;i++) {
			labelsToColor[i].color=playerColor.Color;
		}
		for(int i=0;i<splinesToColor.Count;i++) {
			// RGB comes from the player color, while each spline's current alpha (0..1) is
			// rescaled to a byte, so fades already set up in the editor are kept.
			splinesToColor[i].SetFillColor1(new Color32(playerColor.Color.r,playerColor.Color.g,playerColor.Color.b,(byte) (splinesToColor[i].GetFillColor1().a*255f)));
			splinesToColor[i].RefreshMesh();
		}
		
		underScoreLineWithFade.SetFillColor2(playerColor.Color);
		underScoreLineWithFade.RefreshMesh();
	}
	
	/// <summary>
	/// Setting the target as well stops Update from pulling the row back toward an older target.
	/// </summary>
	public void setPositionImmediately (Vector3 newPosition) {
		transform.localPosition=new Vector3(newPosition.x,newPosition.y,newPosition.z);
		targetPosition=transform.localPosition;
	}
	
	/// <summary>
	/// Only the first call after setupAnew snaps; later calls just move the target, and Update
	/// animates the change.
	/// </summary>
	public void setPositionSlowly (Vector3 newPosition) {
		if(!initialPositionSet) {
			setPositionImmediately(newPosition);
			initialPositionSet=true;
		} else {
			targetPosition=newPosition;
		}
	}
	
	internal void setActive (bool p) {
		gameObject.SetActive(p);
	}
	
	/// <summary>
	/// Hides the row at once and notifies the screen, with no staggered animation.
	/// </summary>
	public void disableSlowly() {
		
		lastPartDisappeared();
		
	}
	
	public void enableSlowly() {
		gameObject.SetActive(true);
		// Turner delays grow by delayBetweenTurnersAppearing, giving 0, 0.15, 0.30 and so on with
		// the default value.
		float delay=0f;
		
		for(int i=0;i<appearingTurners.Count;i++) {
			appearingTurners[i].disappear(delay);
			delay+=delayBetweenTurnersAppearing;
			appearingTurners[i].transform.localPosition=appearingTurners[i].transform.localPosition;
		}
		
	}
	
	/// <summary>
	/// Needs playerSelectScreen, which is set in setupAnew.
	/// </summary>
	internal void  lastPartDisappeared () {
		gameObject.SetActive(false);
		playerSelectScreen.disappearedCompletely(this);
	}

	/// <summary>
	/// Rows with a higher target y sort first. The difference is truncated to int, so targets less
	/// than 1 unit apart compare as equal; for example, 40 against 10 gives -30.
	/// </summary>
	public int CompareTo( PlayerIndicator2 other ){
			return (int) (other.targetPosition.y - targetPosition.y);
	}
	
	internal void CustomTranslation () {
		// Re-reads the name from the current color object, which setupAnew must have set.
		keyColorLabel.SetText(color.getName());
	}
}

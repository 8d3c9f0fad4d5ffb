using UnityEngine;

public class OptionCirclerButon : MonoBehaviour 
{
	
	private const float splineReturnDuration=0.4f;
	private const float splineMovement=48;	
	
	/// <summary>
	/// The master OptionCircler. Handles the button-presses.
	/// </summary>
	public OptionCircler master;
	
	/// <summary>
	/// If this button belongs to a map-select-widget.
	/// </summary>
	public bool isMapSelectButton=false;
	
	/// <summary>
	/// The button's MapPresenter if the button belongs to a map-select-widget.
	/// Handles the button-presses.
	/// </summary>
	public MapPresenter mapPresenter;
	
	/// <summary>
	/// true if it's the left button
	/// false if it's the right one.
	/// </summary>
	public bool isLeftButton = true;		
	
	/// <summary>
	/// The moving ragespline.
	/// </summary>
	public RageSpline movingRagespline;	
	
	/// <summary>
	/// The normal spline position.
	/// </summary>
	private Vector3 normalSplinePosition;   
	
	/// <summary>
	/// The activated spline position.
	/// </summary>
	private Vector3 activatedSplinePosition; 
	
	/// <summary>
	/// The animation curve used to return from pressed to idle appearance.
	/// </summary>
	public static AnimationCurve splineReturnCurve;	



	public float mapPresenterSplineMovement=240;
	private float actualSplineMovement;
	
	
	static private Color32 inactiveColor = new Color32(210, 210, 210, 255);
	static private Color32 activeColor = new Color32(255, 255, 0, 255);
	
	
	private enum CirclerButtonState { idle, activated } ;
	
	private CirclerButtonState state;
	
	private float splineMovementTimePassed;
	
	public void CustomStart(){
		
		if(isMapSelectButton){
			actualSplineMovement=mapPresenterSplineMovement*transform.localScale.x;
		}else{
			actualSplineMovement=splineMovement;
		}
		
		
		normalSplinePosition=movingRagespline.transform.localPosition;
		
		float movement;
		
		if(isLeftButton) movement=-actualSplineMovement;
		else movement=actualSplineMovement;
		
		activatedSplinePosition= new Vector3( normalSplinePosition.x + movement,
							 normalSplinePosition.y,
							 normalSplinePosition.z);
		
	}
	
	public void OnHover (bool isOver)
	{
		if(isMapSelectButton)
			mapPresenter.OnHover(isOver);
		else
			master.OnHover(isOver);
			
	}

	public void getFocus()
	{
		this.movingRagespline.SetFillColor1(activeColor);
		this.movingRagespline.RefreshMesh(false, false, false);
	}
  
	public void looseFocus()
	{
		this.movingRagespline.SetFillColor1(inactiveColor);
		this.movingRagespline.RefreshMesh(false, false, false);
	}

	
	public void OnPress(bool isPressed)
	{
		if(this.enabled && isPressed){
			if(isMapSelectButton)
				mapPresenter.ButtonPressed( isLeftButton );
			else
				master.ButtonPressed( isLeftButton );
		}
	}
	
	/// <summary>
	/// Called when button for which this script is instantiated
	/// in the option circler is activated.
	/// </summary>
	public void Activated(){
		state=CirclerButtonState.activated;	
		movingRagespline.transform.localPosition = activatedSplinePosition;
		splineMovementTimePassed = 0;
	}	
	
	private void Update(){
		//return the spline to the normal position if it's been moved to by a click on the corresponding button.
		if(state==CirclerButtonState.activated){
			splineMovementTimePassed += Time.deltaTime;
			
			movingRagespline.transform.localPosition = Vector3.Lerp ( activatedSplinePosition,
			                                                        normalSplinePosition,
			                                                        splineReturnCurve.Evaluate( splineMovementTimePassed / splineReturnDuration ) );
			
			if( splineMovementTimePassed > splineReturnDuration ){
				state = CirclerButtonState.idle;
			}
		}
	}
	
}

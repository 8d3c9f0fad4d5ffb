/*
 * Runs a trail of seven pieces that fade behind the player and respawn at its position.
 * FixedUpdateCustom activates one more piece every eleventh step until all are shown, and it steps
 * every piece on each call. Each piece calls respawn when its own counter ends. FadingColors is
 * filled by the first piece and shared by all.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpticalTrailControler : MonoBehaviour {
	const int numberOfComponents = 7;
	/// <summary>
	/// Seven pieces times 11 steps equals the 77-step lifetime, so activated pieces stay evenly
	/// spaced along the trail.
	/// </summary>
	const int delayBetweenComponentsInFrames = 11;
	
	public const int maximumUpdateCounterUntilRespawnOfComponent = 77;
	
	public OpticalTrailComponent originalTrailComponent;
	public PlayerBody playerBody;
	public GameObject playerArrow;
	
	private List<OpticalTrailComponent> trailComponents;
	private int componentsActivated;
	private int componentActivationCounter;
	
	private List<Color32[]> fadingColors;
	
	public List<Color32[]> FadingColors {
		get {return fadingColors;}
		set {fadingColors = value;}
	}
	
	public void initialize(ColorContainer color){
		trailComponents = new List<OpticalTrailComponent>();
		
		originalTrailComponent.initializeFirstOne(color, this);
		
		trailComponents.Add(originalTrailComponent);
		
		for(int i = 1; i < numberOfComponents; i++){
			GameObject trailArrow = Instantiate(originalTrailComponent.gameObject) as GameObject;
			trailArrow.transform.parent = transform;
			OpticalTrailComponent component = trailArrow.GetComponent<OpticalTrailComponent>();
			component.initializeAdditionalOne();
			
			trailComponents.Add(component);
		}
		
		for(int i = 0; i < trailComponents.Count; i++){
			trailComponents[i].deactivate();
		}
	}
	
	public void FixedUpdateCustom(){
		// The counter is increased before the check, so piece k is shown on step 11*(k+1): piece 0
		// on step 11, piece 6 on step 77.
		if(componentsActivated < numberOfComponents){
			componentActivationCounter++;
			
			if(componentActivationCounter >= delayBetweenComponentsInFrames){
				trailComponents[componentsActivated].activate();
				trailComponents[componentsActivated].reset();
				
				componentActivationCounter = 0;
				componentsActivated++;
			}
		}
		
		// Every piece is stepped, including ones not yet activated.
		for(int i = 0; i < trailComponents.Count; i++){
			trailComponents[i].FixedUpdateCustom();
		}
	}
	
	public void respawn(OpticalTrailComponent component){
		// The player's world x and y become this piece's local position, with z fixed at 11.
		component.transform.localPosition = new Vector3(playerBody.transform.position.x, playerBody.transform.position.y, 11f);
		Vector3 rotation = playerArrow.transform.eulerAngles;
		component.transform.eulerAngles = rotation;
	}
	 
	/// <summary>
	/// Pieces are hidden and activation restarts from the first one; each piece's counter is reset
	/// only when it is activated again.
	/// </summary>
	public void reset(){
		for(int i = 0; i < trailComponents.Count; i++){
			trailComponents[i].deactivate();
		}
		componentActivationCounter = 0;
		componentsActivated = 0;
	}
}

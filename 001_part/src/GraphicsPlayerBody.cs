/*
 * Draws a player avatar's body from spline shapes: a coloured centre, a normal and a grey
 * direction arrow, and an outline used for the death fade. setPropertiesAndInitialize must run
 * first, because it sizes the meshes, records the resting centre position and precomputes one
 * vertex-colour array per death-fade step. resetGraphics then returns everything to the resting
 * look. pressIndicatorOutAndLetReturn, startDodge and endDodge enlarge or restore the arrow, and
 * AdvanceIndicator, called per frame, shrinks it back. fadeToDeath hides the arrows and shows the
 * first fade step, and each advanceFadeToDeath call pushes the next precomputed array into the
 * mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphicsPlayerBody : MonoBehaviour {
	public PlayerAvatarScript avatar;
	
	public RageSpline bodyCenter;
	public RageSpline bodyArrow;
	public RageSpline bodyArrowGrey;
	/// <summary>
	/// Whichever arrow was last shown; AdvanceIndicator animates only this one.
	/// </summary>
	private RageSpline currentBodyArrow;
	
	private Vector3 startIndicatorScaleForPressedOut;
	private Vector3 startIndicatorScale;
	/// <summary>
	/// Zero marks the scale as not captured yet; resetGraphics fills it from the arrow's scale on
	/// its first call and keeps it afterwards.
	/// </summary>
	private Vector3 standardIndicatorScale = Vector3.zero;
	private float buttonPressIndicatorFadeTime = 0.4f;
	/// <summary>
	/// Elapsed time of the shrink-back animation. A value far above buttonPressIndicatorFadeTime
	/// means the arrow is already at rest, so the next AdvanceIndicator snaps it to standard scale.
	/// </summary>
	private float buttonPressIndicatorFadeTimePassed = 5000;
	private bool indicatorShouldGoBackToNormal;
	
	/// <summary>
	/// Vertex colours of deathFadeMesh before the fade loop recolours it; resetGraphics writes them
	/// back when the fade runs on the body centre itself.
	/// </summary>
	private Color32[] standardMainColors;
	private int fadeToDeathPhase;
	/// <summary>
	/// One vertex-colour array per fade step, indexed by fadeToDeathPhase.
	/// </summary>
	private List<Color32[]> deathFadingColors;
	public RageSpline fadeToDeathGraphics;
	private Mesh deathFadeMesh;
	/// <summary>
	/// Selects which mesh the death fade recolours: true uses the outline of fadeToDeathGraphics,
	/// false the fill of bodyCenter.
	/// </summary>
	private bool deathFadeWithEdgeOnly = true;
	private bool fadingToDeath;
	/// <summary>
	/// Static, so one value is shared by every body in the scene.
	/// </summary>
	private static bool evilColorsHaveBeenSetupForThisPrefabManager = false;
	public static bool EvilColorsHaveBeenSetupForThisPrefabManager {
		get {
			return evilColorsHaveBeenSetupForThisPrefabManager;
		}
		set {
			evilColorsHaveBeenSetupForThisPrefabManager = value;
		}
	}
	
	private Vector3 standardCenterLocalPosition;
	
	public void setPropertiesAndInitialize(ColorContainer container){
		// In team mode with this option set, the body takes the team colour rather than the
		// player's.
		if(AlternativeOptions.UseTeamColorForBodyInsteadOfTrail() && GlobalData.CurrentModeIsTeamMode()){
			container = GlobalData.LookupTeamColor(container);
		}
		
		DensityAndAliasingChooser chooser = DensityAndAliasingChooser.getPlayerAvatarChooser();
		
		float pixelPerWorldUnit = GlobalData.getPixelPerWorldUnit();
		DensityAndAliasingData data = chooser.getBestDensityAndAliasingDataFor(pixelPerWorldUnit);
		
		float antialiasingWidth = data.AliasingWidth;
		float vertexDensity = data.VertexDensity;
		
		// Each spline gets ceil(density*4) vertices; a density of 2.3 gives ceil(9.2) = 10.
		bodyCenter.SetVertexCount((int)Mathf.Ceil(vertexDensity*4));
		bodyCenter.SetAntialiasingWidth(antialiasingWidth);
		bodyCenter.SetFillColor1(container.Color);
		bodyCenter.RefreshMesh();
				
		if(deathFadeWithEdgeOnly){
			fadeToDeathGraphics.SetVertexCount((int)Mathf.Ceil(vertexDensity*4));
			fadeToDeathGraphics.SetAntialiasingWidth(antialiasingWidth);
			fadeToDeathGraphics.RefreshMesh();
		}
		
		bodyArrow.SetVertexCount((int)Mathf.Ceil(vertexDensity*4));
		bodyArrow.SetAntialiasingWidth(antialiasingWidth);
		bodyArrow.RefreshMesh();
		
		bodyArrowGrey.SetVertexCount((int)Mathf.Ceil(vertexDensity*4));
		bodyArrowGrey.SetAntialiasingWidth(antialiasingWidth);
		bodyArrowGrey.RefreshMesh();
		
		// Captured here so resetGraphics can put the centre back after fadeToDeath moves it.
		standardCenterLocalPosition = bodyCenter.transform.localPosition;
		
		if(deathFadeWithEdgeOnly){
			deathFadeMesh = fadeToDeathGraphics.Mfilter.mesh;
			// The outline stays visible while its colours are captured below, and it is hidden
			// again at the end of this method.
			fadeToDeathGraphics.Visible = true;
		} else {
			deathFadeMesh = bodyCenter.Mfilter.mesh;
		}
		
		standardMainColors = deathFadeMesh.colors32;
				
		// The fade list gets one entry per colour in this progression, so its length sets how many
		// advanceFadeToDeath steps have data.
		List<Color32> fadingColors = container.getFadeProgression(30, 100);
		
		deathFadingColors = new List<Color32[]>();
		for(int i = 0; i < fadingColors.Count; i++){
			// For each step the colour is applied and the mesh rebuilt, then the resulting vertex
			// colours are stored, so the fade itself only swaps arrays instead of rebuilding the
			// spline.
			if(deathFadeWithEdgeOnly){
				fadeToDeathGraphics.SetOutlineColor1(fadingColors[i]);
				fadeToDeathGraphics.RefreshMesh(false, false, false);
			} else {
				bodyCenter.SetFillColor1(fadingColors[i]);
				bodyCenter.RefreshMesh(false, false, false);
			}
			
			deathFadingColors.Add(deathFadeMesh.colors32);
		}
		
		fadeToDeathGraphics.Visible = false;
		
	}
	
	public void resetGraphics(float opticalLayer){
		// World z moves to the given layer first; local x and y are then zeroed so the body sits
		// on its parent at that depth.
		transform.position = new Vector3(transform.position.x, transform.position.y, opticalLayer);
		transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
		
		// Only the first reset captures the arrow's scale as the resting size and fixes the
		// pressed-out start scale.
		if(standardIndicatorScale.Equals(Vector3.zero)){
			standardIndicatorScale = new Vector3(bodyArrow.transform.localScale.x, bodyArrow.transform.localScale.y, 1);
			startIndicatorScaleForPressedOut = new Vector3(0.09746757f, 0.07797406f, 1f);
			startIndicatorScale = startIndicatorScaleForPressedOut;
		}
		bodyArrow.transform.localScale = standardIndicatorScale;
		currentBodyArrow = bodyArrow;
		bodyArrowGrey.transform.localScale = standardIndicatorScale;
		bodyArrowGrey.Visible = false;
		bodyArrow.Visible = true;
		makeShureCenterIsNotAtRandomOddAngle();
		// Puts the animation timer past its end so a pending return finishes at once on the next
		// AdvanceIndicator.
		buttonPressIndicatorFadeTimePassed = 5000;
		
		// Edge-only mode swaps visibility back to the centre; otherwise the centre mesh gets its
		// saved original colours back.
		if(deathFadeWithEdgeOnly){
			fadeToDeathGraphics.Visible = false;
			bodyCenter.Visible = true;
		} else {
			deathFadeMesh.colors32 = standardMainColors;
		}
		fadingToDeath = false;
		bodyCenter.transform.localPosition = standardCenterLocalPosition;
	}
	
	public void pressIndicatorOutAndLetReturn(bool greyArrow, bool shouldGoBackIn){
		// Arrow presses are ignored once the death fade has started.
		if(fadingToDeath){
			return;
		}
		
		if(greyArrow){
			currentBodyArrow = bodyArrowGrey;
			bodyArrow.Visible = false;
		} else {
			currentBodyArrow = bodyArrow;
			bodyArrowGrey.Visible = false;
		}
		currentBodyArrow.Visible = true;
		
		// The arrow jumps to the pressed-out size and the timer restarts; with shouldGoBackIn
		// false it stays enlarged until letIndicatorReturn is called.
		startIndicatorScale = startIndicatorScaleForPressedOut;		
		currentBodyArrow.transform.localScale = startIndicatorScale;
		buttonPressIndicatorFadeTimePassed = 0;
		
		makeShureCenterIsNotAtRandomOddAngle();
		
		indicatorShouldGoBackToNormal = shouldGoBackIn;
	}
	
	public void letIndicatorReturn(){
		indicatorShouldGoBackToNormal = true;
	}
	
	private void makeShureCenterIsNotAtRandomOddAngle(){
	}
	
	public void startDodge(float opticalLayer){
		// to give immediate feedback, that the avatar has dodged!
		buttonPressIndicatorFadeTimePassed = buttonPressIndicatorFadeTime + 1;
		
		transform.position = new Vector3(transform.position.x, transform.position.y, opticalLayer);
		transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
		
		// Both arrows go straight to rest size, so a dodge shows no enlarged arrow.
		bodyArrow.transform.localScale = standardIndicatorScale;
		bodyArrowGrey.transform.localScale = standardIndicatorScale;
		makeShureCenterIsNotAtRandomOddAngle();
	}
	
	public void endDodge(float opticalLayer){
		// Ending a dodge enlarges the normal arrow and lets it shrink back right away.
		pressIndicatorOutAndLetReturn(false, true);
		
		transform.position = new Vector3(transform.position.x, transform.position.y, opticalLayer);
		transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
	}
	
	/// <summary>
	/// While returning, the timer grows by the frame time and the scale is lerped from the start
	/// scale to the standard one. With 0.1 s of 0.4 s passed, the arrow is a quarter of the way
	/// back; past the end it snaps to standard scale and stops.
	/// </summary>
	public void AdvanceIndicator(){
		makeShureCenterIsNotAtRandomOddAngle();
		
		if(indicatorShouldGoBackToNormal){
			buttonPressIndicatorFadeTimePassed += Time.deltaTime;
					
			if(buttonPressIndicatorFadeTimePassed <= buttonPressIndicatorFadeTime){
				Vector3 curIndicatorScale = Vector3.Lerp(startIndicatorScale, standardIndicatorScale, buttonPressIndicatorFadeTimePassed/buttonPressIndicatorFadeTime);
				currentBodyArrow.transform.localScale = curIndicatorScale;
			} else {
				indicatorShouldGoBackToNormal = false;
				currentBodyArrow.transform.localScale = standardIndicatorScale;
			}
			
		}
		
	}
	
	public void advanceFadeToDeath(){
		// Applies the current step and then advances, so the first call after fadeToDeath shows
		// step 0 again. Calls must stop before fadeToDeathPhase reaches the number of precomputed
		// steps.
		deathFadeMesh.colors32 = deathFadingColors[fadeToDeathPhase];
		fadeToDeathPhase++;
	}

	internal void makeEvil() {
		bodyCenter.SetFillColor1(GlobalColors.Black.Color);
		bodyCenter.RefreshMesh();
	}

	public void fadeToDeath(){
		bodyArrowGrey.Visible = false;
		bodyArrow.Visible = false;
		
		fadeToDeathPhase = 0;
		fadingToDeath = true;
		
		// The fade graphics move onto a fresh explosion layer so they draw at that depth, then are
		// recentred on the body while keeping the new z.
		if(deathFadeWithEdgeOnly){
			bodyCenter.Visible = false;
			fadeToDeathGraphics.Visible = true;
			fadeToDeathGraphics.transform.position = new Vector3(bodyCenter.transform.position.x, bodyCenter.transform.position.y, GlobalOpticalLayers.getNextGeneralExplosionLayer());
			fadeToDeathGraphics.transform.localPosition = new Vector3(0, 0, fadeToDeathGraphics.transform.localPosition.z);
		} else {
			bodyCenter.transform.position = new Vector3(bodyCenter.transform.position.x, bodyCenter.transform.position.y, GlobalOpticalLayers.getNextGeneralExplosionLayer());
			bodyCenter.transform.localPosition = new Vector3(0, 0, bodyCenter.transform.localPosition.z);
		}
		
		deathFadeMesh.colors32 = deathFadingColors[fadeToDeathPhase];
	}
}

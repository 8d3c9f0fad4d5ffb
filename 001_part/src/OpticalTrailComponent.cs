/*
 * One trail piece that fades through shared precomputed vertex colours and is sent back to the
 * player when its counter runs out. initializeFirstOne builds the colour table on the controller.
 * Every piece, clones included, then indexes that table by its own counter each fixed step.
 */
using UnityEngine;

public class OpticalTrailComponent : MonoBehaviour {
	public RageSpline graphics;
	public OpticalTrailControler controller;
	
	private int updateCounter;
	
	private Mesh ownMesh;
	
	public void initializeFirstOne(ColorContainer color, OpticalTrailControler controller){
		DensityAndAliasingData data = DensityAndAliasingChooser.getPlayerAvatarChooser().getBestDensityAndAliasingDataFor(GlobalData.getPixelPerWorldUnit()/2);
		
		graphics.SetVertexCount(data.VertexDensity*4);
		graphics.SetAntialiasingWidth(data.AliasingWidth);
		graphics.RefreshMesh();
		
		var fadingColors = new System.Collections.Generic.List<Color32[]>();
		// The table gets one colour array per progression entry; FixedUpdateCustom reads indices 0
		// to 76, so it needs at least 77.
		var fadeProgression = color.getFadeProgression(255, OpticalTrailControler.maximumUpdateCounterUntilRespawnOfComponent);
		for(int i = 0; i < fadeProgression.Count; i++){
			graphics.SetFillColor1(fadeProgression[i]);
			graphics.RefreshMesh();
			
			fadingColors.Add(graphics.Mfilter.mesh.colors32);
		}
		
		controller.FadingColors = fadingColors;
		this.controller = controller;
		initializeAdditionalOne();
	}
	
	public void initializeAdditionalOne(){
		ownMesh = graphics.Mfilter.mesh;
	}
	
	public void reset(){
		updateCounter = 0;
	}
	
	public void FixedUpdateCustom(){
		// After 77 steps the piece moves back to the player and restarts at the first colour.
		if(updateCounter >= OpticalTrailControler.maximumUpdateCounterUntilRespawnOfComponent){
			controller.respawn(this);
			updateCounter = 0;
		}
		
		ownMesh.colors32 = controller.FadingColors[updateCounter];
		updateCounter++;
	}
	
	public void activate(){
		graphics.Visible = true;
	}
	
	public void deactivate(){
		graphics.Visible = false;
	}
}

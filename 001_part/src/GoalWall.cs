/*
 * Runs one team's goal wall through a small state machine. initializeEverything sizes and colours
 * the spline outline, places it on a goal depth and precomputes one vertex-colour array per fade
 * step; resetAndAppear then shows the wall in the normal state. A hostile bullet hit calls
 * disappear, which stops collisions and informs the manager. FixedUpdateCustom then plays the
 * stored fade-out frames while growing the scale, and on the last step deactivates the object and
 * reports it gone. Friendly hits only explode the droplet and notify the manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoalWall : MonoBehaviour {
	public enum GoalWallState{
		disappearing,
		appearing,
		disabled,
		normal
	}
	
	/// <summary>
	/// Starts disabled, so the collision handlers ignore bullets until resetAndAppear sets normal.
	/// </summary>
	GoalWallState currentState= GoalWallState.disabled;
	
	const int wallLayer = 26;
	const int noCollisionAtAllLayer = 23;
		
	RageSpline graphics;
	SphereCollider sphereCollider;
	
	GoalWallManager manager;
	
	TeamInGame team;
	
	int currentStepsToAppear;
	int currentStepsToDisappear;
	/// <summary>
	/// Step counts are counted in FixedUpdateCustom calls, not seconds. They also set the length of
	/// the fade colour lists and the per-step zoom.
	/// </summary>
	static int maximumStepsToDisappear = 90;
	static int maximumStepsToAppear = 25;
	
	public float maxFadingZoom;
	List<UnityEngine.Color32[]> currentFadeOutColors;
	List<UnityEngine.Color32[]> currentFadeInColors;
	UnityEngine.Mesh mesh;
	Vector3 zoomChangeDisappear;
	
	const byte standardTransparency = 70;
	
	private float opticalDepthStandard;
	
	public GoalWallState CurrentState{
		get{
			return currentState;
		}
	}
	
	public TeamInGame Team{
		get{ return team;}
	}
	
	private float delayToAppear;
	
	public bool isGoldenGoalWall;
	
	/// <summary>
	/// Must run before any other call, because it fills graphics, collider, manager, mesh and both
	/// fade lists. Vertex density follows on-screen width: a lossy x scale of 2 at 100 pixels per
	/// unit asks the chooser for 200 pixels.
	/// </summary>
	public void initializeEverything(TeamInGame team, GoalWallManager manager, bool setupVertexDensity){
		graphics = GetComponentsInChildren<RageSpline>(true)[0];
		sphereCollider = GetComponentsInChildren<SphereCollider>(true)[0];
		if(setupVertexDensity){
			DensityAndAliasingChooser chooser = DensityAndAliasingChooser.GetGoalChooser();
			
			float worldUnitsWide = graphics.transform.lossyScale.x;
			float pixelPerWorldUnit = GlobalData.getPixelPerWorldUnit();
			
			float pixelsWide = worldUnitsWide * pixelPerWorldUnit;
	
			DensityAndAliasingData densityAndAliasingData = chooser.getBestDensityAndAliasingDataFor(pixelsWide);
		
			graphics.VertexDensity = densityAndAliasingData.VertexDensity;
			graphics.SetAntialiasingWidth(densityAndAliasingData.AliasingWidth);
		}
		this.team = team;
		this.manager = manager;
		
		UnityEngine.Color32 teamColor = team.TeamColor.Color;
		
		graphics.SetOutlineColor1(new UnityEngine.Color32( teamColor.r, teamColor.g, teamColor.b, 50));
		
		// The object is activated before the mesh refresh and the fade capture that follow.
		gameObject.SetActive(true);
		if(setupVertexDensity){
			graphics.RefreshMesh();
		}else{
			graphics.RefreshMesh(false, false, false);
		}
		
		// Saved so resetAndAppear can return the wall to this depth after disappear has moved it
		// to an explosion layer.
		opticalDepthStandard = GlobalOpticalLayers.getNextGoalLayer();
		
		graphics.transform.position = new Vector3(graphics.transform.position.x, graphics.transform.position.y, opticalDepthStandard);
		
		// Per-step growth in x and y. It is applied on steps 1 to 89, so with maxFadingZoom 1.9
		// each step adds 0.01 and the scale ends at 1.89 before the object is deactivated.
		zoomChangeDisappear = new Vector3((maxFadingZoom-1f)/maximumStepsToDisappear,(maxFadingZoom-1f)/maximumStepsToDisappear, 0);

		initializeFadingColors(team);
		
	}
	
	public void initializeFadingColors(TeamInGame team){
		currentFadeOutColors = new List<Color32[]>();
		// For each progression colour, the outline is set, the mesh is rebuilt and its vertex
		// colours are stored, so later steps only swap colour arrays. FixedUpdateCustom indexes
		// these lists up to one below the step maximum, so each progression needs at least that
		// many entries.
		mesh=graphics.Mfilter.mesh;
		List<Color32> colorsFadeProgression = team.TeamColor.getFadeProgression(standardTransparency, maximumStepsToDisappear);
		for (int a = 0; a < colorsFadeProgression.Count; a++) {
			graphics.SetOutlineColor1(colorsFadeProgression[a]);
			graphics.RefreshMesh(false, false, false);
			currentFadeOutColors.Add(mesh.colors32);
		}
		
		currentFadeInColors = new List<Color32[]>();
		List<Color32> colorsFadeInProgression = team.TeamColor.getFadeProgression(standardTransparency, maximumStepsToAppear);
		// Reversed so the fade-in plays the fade progression backwards.
		colorsFadeInProgression.Reverse();
		for (int a = 0; a < colorsFadeInProgression.Count; a++) {
			graphics.SetOutlineColor1(colorsFadeInProgression[a]);
			graphics.RefreshMesh(false, false, false);
			currentFadeInColors.Add(mesh.colors32);
		}
	}
	
	public void resetAndAppear(float delay){
		delayToAppear = delay;
		sphereCollider.gameObject.layer = wallLayer;
		graphics.transform.position = new Vector3(graphics.transform.position.x, graphics.transform.position.y,opticalDepthStandard);
		graphics.transform.localScale = Vector3.one;
		// Applies the last fade-in frame directly and goes to normal; delayToAppear is only
		// consumed while the state is appearing.
		mesh.colors32 = currentFadeInColors[currentFadeInColors.Count-1];
		graphics.Visible = true;
		currentState = GoalWallState.normal;
		gameObject.SetActive(true);
	}
	
	public void disappear(){
		// The guard keeps a second hit from restarting the fade or notifying the manager twice.
		if(currentState!=GoalWallState.disappearing){
			// Moving the collider to the no-collision layer stops further bullet hits during the
			// fade.
			sphereCollider.gameObject.layer = noCollisionAtAllLayer;
			currentState = GoalWallState.disappearing;
			currentStepsToDisappear=0;
			
			
			graphics.transform.position = new Vector3(graphics.transform.position.x, graphics.transform.position.y,GlobalOpticalLayers.getNextGeneralExplosionLayer());
			manager.WallDisappearing(this);
		}
	}
	
	public void FixedUpdateCustom(){
		if(currentState.Equals(GoalWallState.appearing)){
			// A delay of exactly 0 still takes this branch once: it goes negative, the graphics
			// become visible, and stepping starts on the next call.
			if(delayToAppear>=0){
				delayToAppear-=Time.deltaTime;
				if(delayToAppear<=0){
					graphics.Visible = true;
				}
			}else{
				currentStepsToAppear++;
				// Reaching the maximum ends the fade without applying another frame, so the
				// indices used run from 1 to one below the maximum.
				if(currentStepsToAppear==maximumStepsToAppear){
					currentState = GoalWallState.normal;
				}else{
					mesh.colors32= currentFadeInColors[currentStepsToAppear];
				}
			}
		}else if(currentState.Equals(GoalWallState.disappearing)){
			currentStepsToDisappear++;
			if(currentStepsToDisappear==maximumStepsToDisappear){
				gameObject.SetActive(false);
				currentState = GoalWallState.disabled;
				// The manager is told only after the object has been deactivated and marked
				// disabled.
				manager.wallGone(this);
			}else{
				graphics.transform.localScale+= zoomChangeDisappear;
				mesh.colors32= currentFadeOutColors[currentStepsToDisappear];
			}
		}
	}

	void OnCollisionEnter(Collision collision) {
		// Hits are ignored only while disabled. During disappearing, a hostile hit still explodes
		// the droplet and disappear ignores the repeat. The hit object must carry an
		// InkDroppletCollider.
		if(currentState!=GoalWallState.disabled && collision.transform.CompareTag("Bullet")){
			InkDroppletScript inkDroppletScript = collision.collider.gameObject.GetComponent<InkDroppletCollider>().inkDroppletScript;
			
			if(!inkDroppletScript.isFriendly(this)){
				inkDroppletScript.explode(false);
				disappear();
			}else{
				inkDroppletScript.explode(true);
				manager.goalWallHitByFriendlyBullet();
			}
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		// Same handling as OnCollisionEnter, for trigger colliders.
		if(currentState!=GoalWallState.disabled && collider.transform.CompareTag("Bullet")){
			InkDroppletScript inkDroppletScript = collider.gameObject.GetComponent<InkDroppletCollider>().inkDroppletScript;
			
			if(!inkDroppletScript.isFriendly(this)){
				inkDroppletScript.explode(false);
				disappear();
			}else{
				inkDroppletScript.explode(true);
				manager.goalWallHitByFriendlyBullet();
			}
		}
	}

	internal void setInvisible()
	{
		graphics.Visible = false;
	}
}

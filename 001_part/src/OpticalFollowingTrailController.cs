/*
 * Keeps a short ring buffer of the player's recent positions, headings and dodge flags and feeds
 * delayed entries to a fixed set of trail circles, so each circle replays where the avatar was
 * some updates earlier. initialize builds or rebuilds the circles when colour or mode changes,
 * then resets the buffers. updateMovementsAndRotationStart must run once per update to record and
 * hand out entries, and updateRotation advances any dodge spins. The first circle is the scene's
 * original component; the others are clones parented under this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class OpticalFollowingTrailController : MonoBehaviour {
	/// <summary>
	/// Three circles, with delays of 5, 7 and 9 entries.
	/// </summary>
	const int numberOfComponents = 3;
	const int delayBetweenComponentsInFrames = 2;
	const int distanceToAvatar = 5;

	public const int maximumUpdateCounterUntilRespawnOfComponent = 6;
	
	public OpticalFollowingTrailComponent originalTrailComponent;
	public PlayerBody playerBody;
	public GameObject playerArrow;
	
	private List<OpticalFollowingTrailComponent> trailComponents = new List<OpticalFollowingTrailComponent>();
	
	/// <summary>
	/// Ring buffer length; it must stay larger than the biggest delay, 9.
	/// </summary>
	private int numberOfEntrysRecorders = 13;
	private Vector3[] positionsPathRecorder;
	private Vector3[] rotationRecorder;
	private bool[] rotationStartRecorder;
	private bool recordersFilled;
	public int addingIndexRecorders = 0;
	private ColorContainer teamColor;
	private ColorContainer playerColor;
	private bool teamMode;
	
	public void initialize(){
		
		ColorContainer currentPlayerTeamColor = playerBody.owner.Player.Team.TeamColor;
		ColorContainer currentPlayerColor = playerBody.owner.PlayerColor;
		
		bool currentMode = GlobalData.CurrentModeIsTeamMode();
		// Rebuilds only when the mode, team colour or player colour differs from the last build;
		// otherwise the existing circles are kept and just reset.
		if(teamMode != currentMode
			|| (
				currentMode && ! currentPlayerTeamColor.sameColor(teamColor))
				|| playerColor != currentPlayerColor)
		 {
			teamColor = currentPlayerTeamColor;
			playerColor = currentPlayerColor;
			teamMode = currentMode;
			
			// Starts at 1 so the original component is kept and only clones are destroyed.
			for(int i = 1; i < trailComponents.Count; i++){
				Destroy(trailComponents[i].gameObject);
			}
			trailComponents = new List<OpticalFollowingTrailComponent>();
		
			originalTrailComponent.initializeFirstOne(playerColor);
			int distanceToAvatarTemp = distanceToAvatar;
			originalTrailComponent.DistanceToAvatar = distanceToAvatarTemp;
			trailComponents.Add(originalTrailComponent);
			
			for(int i = 1; i < numberOfComponents; i++){
				distanceToAvatarTemp += delayBetweenComponentsInFrames;
				
				GameObject trailArrow = Instantiate(originalTrailComponent.gameObject) as GameObject;
				trailArrow.transform.parent = transform;
				OpticalFollowingTrailComponent component = trailArrow.GetComponent<OpticalFollowingTrailComponent>();
				component.DistanceToAvatar = distanceToAvatarTemp;
				
				trailComponents.Add(component);
			}
			
			Color32 lastCircleColor = playerBody.owner.color;
			Color32 firstCircleColor = lastCircleColor;
			
			// In team mode the trail shows the team colour unless the body already does. The
			// nearest circle gets the higher alpha.
			if(teamMode && ! AlternativeOptions.UseTeamColorForBodyInsteadOfTrail()){
				firstCircleColor = teamColor.Color;
				firstCircleColor.a = 30;
				lastCircleColor = teamColor.Color;
				lastCircleColor.a = 110;
			} else {
				firstCircleColor.a = 30;
				lastCircleColor.a = 200;
			}
			
			// With three circles, t is 0, 1/3 and 2/3. Outside team mode the alphas come out about
			// 200, 143 and 87 and the scales 0.6, 0.5 and 0.4, so the far-end values 30 and 0.3
			// are never reached.
			for(int i = 0; i < trailComponents.Count; i++){
				trailComponents[i].setColor(Color32.Lerp(lastCircleColor, firstCircleColor, i/(float)trailComponents.Count));
				trailComponents[i].setScale(Mathf.Lerp(0.6f, 0.3f, i/(float)trailComponents.Count), Mathf.Lerp(0.6f, 0.3f, i/(float)trailComponents.Count));
			}
		}
		
		// Runs on every call, whether or not the circles were rebuilt.
		reset(Vector3.zero);
	}
	
	public void reset (Vector3 initialPosition) {
		positionsPathRecorder = new Vector3[numberOfEntrysRecorders];
		rotationRecorder = new Vector3[numberOfEntrysRecorders];
		rotationStartRecorder = new bool[numberOfEntrysRecorders];
		
		addingIndexRecorders = 0;
		recordersFilled = false;
		for(int i = 0; i < trailComponents.Count; i++){
			trailComponents[i].reset(initialPosition, playerArrow.transform.eulerAngles);
		}
		
		// Records one entry at once so the buffers are never read while empty.
		updateMovementsAndRotationStart();
	}
	
	public void updateMovementsAndRotationStart(){
		Vector3 currentPlayerPosition = playerBody.transform.position;
		// Recorded positions get a fixed z of 11.
		currentPlayerPosition.z = 11f;
		
		positionsPathRecorder[addingIndexRecorders] = currentPlayerPosition;
		// The dodge flag is consumed here, so calling this more than once per update would lose it
		// for later entries.
		rotationStartRecorder[addingIndexRecorders] = playerBody.getAndResetHasDodgedThisFrame();
		rotationRecorder[addingIndexRecorders] = playerArrow.transform.eulerAngles;
		
		addingIndexRecorders++;
		if(addingIndexRecorders >= numberOfEntrysRecorders){
			addingIndexRecorders = 0;
			recordersFilled = true;
		}
		
		int indexWithMinusDistanceToAvatar;
		for(int i = 0; i < trailComponents.Count; i++){
			// Reads addingIndexRecorders minus the delay. After the buffer has wrapped, with
			// addingIndexRecorders 3 and delay 5, the index becomes 3 - 5 + 13 = 11, the entry
			// four writes older than the newest. Before the first wrap, a negative index falls
			// back to entry 0, the oldest one.
			indexWithMinusDistanceToAvatar = addingIndexRecorders - trailComponents[i].DistanceToAvatar;
			if(indexWithMinusDistanceToAvatar < 0){
				if(recordersFilled){
					indexWithMinusDistanceToAvatar = indexWithMinusDistanceToAvatar + numberOfEntrysRecorders;
				} else {
					indexWithMinusDistanceToAvatar = 0;
				}
			}
			
			trailComponents[i].followAndStartRotation(positionsPathRecorder[indexWithMinusDistanceToAvatar], rotationStartRecorder[indexWithMinusDistanceToAvatar], rotationRecorder[indexWithMinusDistanceToAvatar]);
		}
	}

	public void updateRotation() {
		for(int i = 0; i < trailComponents.Count; i++){
			trailComponents[i].advanceDodgeRotation();
		}
	}
	
	public void moveToOpticalLayer(float opticalLayer){
		transform.position = new Vector3(transform.position.x, transform.position.y, opticalLayer);
	}
	
	public void moveToStandardOpticalLayer(){
		transform.position = new Vector3(transform.position.x, transform.position.y, -1480f);
	}
	
}

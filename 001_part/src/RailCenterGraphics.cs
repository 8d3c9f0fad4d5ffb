/*
 * Fills the rail centre spline with a colour and sets its depth: world z equals depth when
 * adjusting, otherwise local z is depth minus 2.
 */
using UnityEngine;

public class RailCenterGraphics : MonoBehaviour {
	
	RageSpline centerSpline;
	
	public void setupColorAndDepth(Color32 color, float depth, bool adjustRailDepth){
		if(centerSpline == null){
			centerSpline = GetComponent<RageSpline>();
		}
		centerSpline.SetFillColor1(color);
		centerSpline.RefreshMesh(false, false, false);

		if(adjustRailDepth){
			transform.position = new Vector3(transform.position.x, transform.position.y, depth);		
		}else{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, depth-2f);		
		}
	}
}

/*
 * Colours the main rail spline, fetched on first use, and places it at the given depth: as world z
 * when adjustRailDepth is set, as local z otherwise.
 */
using UnityEngine;

public class RailMaingraphics : MonoBehaviour {
	
	RageSpline mainSpline;
	
	float zoom;

	public void setupColorAndDepth(Color32 color, float depth, bool adjustRailDepth){
		if(mainSpline == null){
			mainSpline = GetComponent<RageSpline>();
		}
		mainSpline.SetFillColor1(color);
		mainSpline.RefreshMesh(false, false, false);
		if(adjustRailDepth){
			transform.position = new Vector3(transform.position.x, transform.position.y, depth);
		}else{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, depth);		
		}
	}
	// Use this for initialization
	void Start () {
	
	}
}

/*
 * Keeps a centre rail midway between the inner cap ends of two rails, recomputed whenever
 * inspector values change in the editor.
 */
using UnityEngine;

public class PlaceRailBetweenTwoRails : MonoBehaviour {
	
	public bool validate;
	public Transform rail1;
	public Transform rail2;
	public Transform centerRail;
	
	void OnValidate () {
		if(rail1!=null && rail2!=null && centerRail!=null){
			Vector2 rail1Position = rail1.localPosition;
			Vector2 rail2Position = rail2.localPosition;
			
			Vector2 direction = rail2Position - rail1Position;
			
			// Each cap sits 10 units times x scale from its rail toward the other rail. Rails at
			// (0,0) with scale 1 and (50,0) with scale 2 put the caps at (10,0) and (30,0), so the
			// centre rail goes to (20,0) and keeps its z.
			float rail1OuterCapDistance = 10f*rail1.localScale.x;
			float rail2OuterCapDistance = 10f*rail2.localScale.x;
			
			Vector2 rail1OuterCapPosition = rail1Position+direction.normalized*rail1OuterCapDistance;
			Vector2 rail2OuterCapPosition = rail2Position-direction.normalized*rail2OuterCapDistance;
			
			Debug.Log(Vector2.Distance(rail1Position, rail1OuterCapPosition));
			Debug.Log(Vector2.Distance(rail2Position, rail2OuterCapPosition));
			
			Vector2 direction2 = rail2OuterCapPosition -  rail1OuterCapPosition;
			
			Vector2 newCenterPosition = rail1OuterCapPosition + direction2/2f;
			
			centerRail.localPosition = new Vector3(newCenterPosition.x, newCenterPosition.y, centerRail.localPosition.z);
		}
	}
}

using UnityEngine;

public class sizeControllerRainbowArena : MonoBehaviour {

	public void init(){
		//the real awake method is blocked so the initialization of the game is done before all awake methods are called((for correctness)
		float newScale = GlobalData.getMapZoom();
		transform.localScale = new Vector3( newScale, newScale, 1);
	}
}

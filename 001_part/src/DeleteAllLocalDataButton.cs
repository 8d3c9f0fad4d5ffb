using UnityEngine;

public class DeleteAllLocalDataButton : MonoBehaviour {

	public bool showDebugButtons = false;

	void OnGUI(){
		if(!showDebugButtons){return;}
		GUILayout.BeginArea(new Rect(0,0,300,800));

		if(GUILayout.Button("Reset all local data")){
			#if !UNITY_WEBPLAYER
			PlayerPrefs.DeleteAll();
			#endif
		}

		GUILayout.EndArea();
	}
}

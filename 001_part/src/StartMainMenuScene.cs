/*
 * Loads PreloadingScene on the third frame after updates begin.
 */
using UnityEngine;

public class StartMainMenuScene : MonoBehaviour {

	int updates=0;

	void Update () {
		updates++;
		if(updates==3)
			Application.LoadLevel("PreloadingScene");
	}
}

/*
 * A component whose Start and Update are empty, so it has no effect.
 */
using UnityEngine;

public class DynamicFontAddon : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}

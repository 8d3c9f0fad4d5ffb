/*
 * Keeps the rigidbody moving at speed 1 while collisions change only its direction.
 */
using UnityEngine;

public class RandomHighlightingActivator : MonoBehaviour {

	private void Start () {
		GetComponent<Rigidbody>().velocity=new Vector3(0.1f,0.1f,0f);
	}
	
	private void FixedUpdate () {
		// Renormalizing every physics step keeps the speed fixed; a zero velocity normalizes to
		// zero and stays stopped.
		GetComponent<Rigidbody>().velocity=GetComponent<Rigidbody>().velocity.normalized*1f;
	}
	
	private void Update () {
		
	}
}

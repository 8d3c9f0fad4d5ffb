/*
 * Links this collider's object to the ink droplet script it belongs to.
 */
using UnityEngine;

public class InkDroppletCollider : MonoBehaviour {

	public InkDroppletScript inkDroppletScript;
}

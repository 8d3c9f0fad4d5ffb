/*
 * Adds a MeshCollider to its object whenever the referenced collider is missing, checking again
 * every frame.
 */
using UnityEngine;

public class ForceMeshCollider : MonoBehaviour 
{
	
	public MeshCollider meshCollider;

	void Start () 
	{
	}

	void Update () 
	{
		if (meshCollider == null)
		{
			meshCollider = gameObject.AddComponent<MeshCollider>();
		}
	}
}

/*
 * Holds a list of GameObject references assigned in the inspector; the class has no behavior of
 * its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectsArchive : MonoBehaviour 
{
	public List<GameObject> objects = new List<GameObject>();
}

/*
 * Exposes the assigned MicroButtonManager through a read-only property.
 */
using UnityEngine;

public class TouchInputBorder : MonoBehaviour {

	public	MicroButtonManager microButtonManager;

	public MicroButtonManager MicroButtonManager
	{
		get { return microButtonManager; }
	}
}

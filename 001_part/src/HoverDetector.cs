/*
 * Logs hover, press and click messages for its object, numbering each with a running counter;
 * hover is logged only while the component is enabled.
 */
using UnityEngine;

public class HoverDetector : MonoBehaviour 
{
	int calledAt;

	void Start () 
	{
	}

	void Update () 
	{
	}

	void OnHover(bool isOver)
	{		
		if (enabled)
		{
			
			Debug.Log(calledAt++ + " hover   " + transform.name + " is over " + isOver);
		}
	}

	void OnPress (bool isPressed)
	{
		Debug.Log(calledAt++ + " press   " + transform.name + " is over " + isPressed);
	}

	void OnClick ()
	{
		Debug.Log(calledAt++ + " click   " + transform.name);
	}
}

/*
 * In the editor, each time an inspector value changes and automatic switching is on, switches
 * between a trailer layout and the game layout. Every listed camera gets local x of -70 for
 * Trailer or 0 for Game, keeping y and z. The background camera takes the matching colour, and the
 * trailer icons are shown only for Trailer.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailerCredits : MonoBehaviour {

	[Multiline]
	public string notes;
	
	public bool activateAutomaticSwitching = false;
	
	public enum TrailerSwitchType { Trailer, Game };

	public TrailerSwitchType switchTo = TrailerSwitchType.Game;
	
	public List<Camera> cameras = new List<Camera>();

	public Camera backgroundCamera;
	
	public Color32 trailerBackgroundColor;
	public Color32 gameBackgroundColor;
	
	public GameObject trailerIcons;

	void OnValidate () 
	{
		if (activateAutomaticSwitching)
		{
			foreach (Camera cam in cameras)
			{
				float normX = 0;
				if (switchTo == TrailerSwitchType.Trailer)
				{
					normX = -70f;
				}
				cam.transform.localPosition = new Vector3(normX, cam.transform.localPosition.y, cam.transform.localPosition.z);
			}// End of foreach
			
			if (switchTo == TrailerSwitchType.Game)
			{
				backgroundCamera.backgroundColor = gameBackgroundColor;
			}
			else
			{
				backgroundCamera.backgroundColor = trailerBackgroundColor;
			}
			
			if (switchTo == TrailerSwitchType.Game)
			{
				trailerIcons.SetActive(false);
			}
			else
			{
				trailerIcons.SetActive(true);
			}
		}// End of if
	}// End of OnValidate()
}// End of Class 

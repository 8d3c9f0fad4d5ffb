/*
 * Shows a player's label text, a selected or deselected state, and a background fill color on a
 * RageSpline.
 */
using UnityEngine;

public class PlayerIndicator : MonoBehaviour {

	public UILabel label;
	public RageSpline background;
	public GameObject deSelected, selected;
	
	private void Start () {
	}

	public void setText (string newText) {
		label.text=newText;
	}
	
	/// <summary>
	/// Exactly one of the two state objects is visible at a time.
	/// </summary>
	public void setActive (bool newActive) {
		selected.SetActive(newActive);
		deSelected.SetActive(!newActive);
	}
	
	public void setColor (Color32 newColor) {
		background.fillColor1=newColor;
		// The new fill color appears only after the mesh is rebuilt.
		background.RefreshMesh();
	}
}

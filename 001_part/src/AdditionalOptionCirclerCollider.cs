/*
 * Relays hover state to the assigned option circler and map presenter, skipping whichever is null.
 */
using UnityEngine;

public class AdditionalOptionCirclerCollider : MonoBehaviour {

	public OptionCircler master;
	public MapPresenter mapPresenter;

	public void OnHover(bool isOver)
	{
		if (master != null)
			master.OnHover (isOver);
		if (mapPresenter != null)
			mapPresenter.OnHover (isOver);
	}
}

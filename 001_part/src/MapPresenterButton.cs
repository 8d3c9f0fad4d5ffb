/*
 * Turns presses on this button into left or right arrow input on the map presenter. Only the
 * press-down edge changes the map, while moveOut is called on both press and release.
 */
using UnityEngine;

public class MapPresenterButton : MonoBehaviour 
{
	public MapPresenter mapPresenter;
	public GameObject movingPart;
	public bool leftButton;
	MeshCollider meshCollider;

	float moveBackDuration = 1;
	public AnimationCurve moveBackCurve;
	public float moveOutDistance;

	MoveOutState state = MoveOutState.idle;

	void OnPress (bool down)
	{
		if (down)
		{
			if (leftButton)
			{
				mapPresenter.handleKeyCodeInput(KeyCode.LeftArrow);
			}
			else
			{
				mapPresenter.handleKeyCodeInput(KeyCode.RightArrow);
			}
		}
		moveOut();
	}
	
	public void moveOut()
	{
	}

    enum MoveOutState
    {
		movedOut,
		idle,
    }
}

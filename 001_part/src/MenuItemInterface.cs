/*
 * Abstract base for menu entries a focus guardian manages, with links to neighbours in four
 * directions, a focus flag, and focus, hover, key, start and activity hooks.
 */
using UnityEngine;

public abstract class MenuItemInterface : MonoBehaviour
{
	public bool hasFocus;
	
	public MenuItemInterface selectOnUp;
	public MenuItemInterface selectOnDown;
	public MenuItemInterface selectOnLeft;
	public MenuItemInterface selectOnRight;

	public abstract void OnHover(bool isOver);
	
	public abstract void getFocus(bool duringPreperation);
	
	public abstract void looseFocus();
	
	public abstract void handleKeyCodeInput(KeyCode key);
	
	public abstract void CustomStart();

	abstract public bool IsActive { get; }

}

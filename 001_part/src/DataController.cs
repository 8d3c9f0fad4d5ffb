/*
 * Abstract base for option controllers: apply a selection, report the starting index, run start-up
 * work.
 */
using UnityEngine;
using I2.Loc;

public abstract class DataController : MonoBehaviour
{
	public abstract void reactToSelection (Localize selection, int selectionIndex);
	public abstract int getInitialSelection();
	internal abstract void CustomStart();
}

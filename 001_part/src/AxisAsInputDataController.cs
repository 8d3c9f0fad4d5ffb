/*
 * Two-entry toggle: index 1 allows axis input in GlobalData, any other index disallows it, and the
 * initial selection mirrors the current flag.
 */
using UnityEngine;
using I2.Loc;


public class AxisAsInputDataController : DataController {
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		if (selectionIndex == 1)
			GlobalData.SetAxisInputAllowed(true);
		else
			GlobalData.SetAxisInputAllowed(false);
	}
	
	public override int getInitialSelection ()
	{
		if (GlobalData.AxisInputAllowed)
			return 1;
		else
			return 0;
	}
	
	
	internal override void CustomStart()
	{
		//Nothing to do
	}
}

/*
 * Each selection step stands for two percent of GUI border width in GlobalData.
 */
using UnityEngine;
using I2.Loc;

public class ButtonBorderWidthDataController : DataController {

	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		GlobalData.setGuiBorderPercentage(selectionIndex*2);
	}

	public override int getInitialSelection ()
	{
		// The cast truncates, so a stored 7 percent reads back as index 3.
		return (int)(GlobalData.getGuiBorderPercentageSetByUser() / 2f);
	}


	internal override void CustomStart()
	{
		//Nothing to do
	}
}

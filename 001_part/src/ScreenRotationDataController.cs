using UnityEngine;
using I2.Loc;

public class ScreenRotationDataController : DataController {

	public MainMenuController mainMenuController;
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{

	}
	
	public override int getInitialSelection ()
	{
		if (MainMenuController.ShouldCameraBeRotated())
			return 1;
		else
			return 0;
	}
	
	
	internal override void CustomStart()
	{
		//Nothing to do
	}
}

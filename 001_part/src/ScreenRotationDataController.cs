/*
 * Saves whether the picture should be rotated, and applies it by rolling the gameplay and menu
 * background cameras 180 degrees about z.
 */
using UnityEngine;
using I2.Loc;

public class ScreenRotationDataController : DataController {

	public MainMenuController mainMenuController;
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		PlayerPrefsX.SetBool(MainMenuController.CameraRotatedSaveKey, selectionIndex == 1);
		// Reuses CustomStart to apply the choice at once; it asks ShouldCameraBeRotated only after
		// the save above.
		CustomStart();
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
		// the whole picture, menus and game, is turned upside down
		Vector3 angles = new Vector3(0, 0, MainMenuController.ShouldCameraBeRotated() ? 180 : 0);
		mainMenuController.gameplayCamera.transform.localEulerAngles = angles;
		mainMenuController.menuBackgroundCamera.transform.localEulerAngles = angles;
	}
}

/*
 * Converts a selection step into a one-switch scanning speed, saves it in PlayerPrefs and applies
 * it again at start.
 */
using UnityEngine;
using I2.Loc;

public class OneSwitchScanningSpeedController : DataController {

	const string saveKey = "OneSwitchScanningSpeed";
	public OneSwitchManager oneSwitchManager;

	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		SetScanningSpeed(selectionIndex);
	}

	public override int getInitialSelection ()
	{
		if (PlayerPrefs.HasKey(saveKey))
			return PlayerPrefs.GetInt(saveKey);
		else
			return 2;
	}


	internal override void CustomStart()
	{
		SetScanningSpeed(getInitialSelection());
	}

	void SetScanningSpeed(int index)
	{
		// Speed is 0.5 plus 0.25 per step. Example: the default index 2 gives 1.0, and index 0
		// gives 0.5.
		oneSwitchManager.SetScanningSpeed(0.5f+index*0.25f);
		PlayerPrefs.SetInt(saveKey, index);
		
		PlayerPrefs.Save();
	}
}

/*
 * Turns a selection step into a forced one-switch input delay of 0.05 per step, which is saved in
 * PlayerPrefs and applied again at start.
 */
using UnityEngine;
using I2.Loc;

public class OneSwitchInputDelayDataController : DataController {

	const string saveKey = "OneSwitchForcedInputDelay";
	public OneSwitchManager oneSwitchManager;

	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		SetInputDelay(selectionIndex);
	}

	public override int getInitialSelection ()
	{
		if (PlayerPrefs.HasKey(saveKey))
			return PlayerPrefs.GetInt(saveKey);
		else
			return 0;
	}


	internal override void CustomStart()
	{
		SetInputDelay(getInitialSelection());
	}

	void SetInputDelay(int index)
	{
		// Example: index 4 gives 0.2; the default index 0 gives no delay.
		oneSwitchManager.SetForcedInputDelay(index*0.05f);
		PlayerPrefs.SetInt(saveKey, index);
		
		PlayerPrefs.Save();
	}
}

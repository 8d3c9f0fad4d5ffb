/*
 * Persists an on/off collision-sound choice in PlayerPrefs and copies it into AudioManager's
 * static flag at start and on each selection.
 */
using UnityEngine;
using I2.Loc;

public class CollisionSoundDataController : DataController {

	const string saveKey = "CollisionSoundDataSaveKey";

	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		PlayerPrefs.SetInt(saveKey, selectionIndex);
		setSoundSetting(selectionIndex);
	}

	public override int getInitialSelection ()
	{
		return getSavedSetting();
	}


	internal override void CustomStart()
	{
		setSoundSetting(getSavedSetting());
	}

	int getSavedSetting()
	{
		if (PlayerPrefs.HasKey(saveKey)) 
		{
			return PlayerPrefs.GetInt(saveKey);
		}
		else
		{
			// With nothing saved, index 1 (sound on) is the default.
			return 1;
		}
	}

	void setSoundSetting(int selection)
	{
		// Only index 1 enables the sound; every other index disables it.
		AudioManager.collisionSound = selection == 1;
	}
}

/*
 * Stores music volume as an integer step in PlayerPrefs and applies a tenth of that step; each
 * change is saved immediately.
 */
using UnityEngine;
using I2.Loc;

public class MusicVolumeDataController : DataController {

	public const string saveKey = "musicVolumeSaveKey";
	public AudioManager audioManager;

	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		SetMusicVolume(selectionIndex, false);
	}
	
	public override int getInitialSelection ()
	{
		// With nothing saved, step 10 is used, which getCurrentlySetVolume reports as 1.0.
		if (PlayerPrefs.HasKey(saveKey))
			return PlayerPrefs.GetInt(saveKey);
		else
			return 10;
	}

	public static float getCurrentlySetVolume()
	{
		if (PlayerPrefs.HasKey(saveKey))
		{
			// Example: a saved step of 7 yields 0.7.
			return 0.1f*PlayerPrefs.GetInt(saveKey);
		}
		else
		{
			return 1.0f;
		}
	}

	internal override void CustomStart()
	{
		// The true flag marks this as the start-up call to AudioManager; selections pass false.
		SetMusicVolume(getInitialSelection(), true);
	}

	void SetMusicVolume(int index, bool duringGameStart)
	{
		audioManager.setMusicVolume(0.1f*index , duringGameStart);
		PlayerPrefs.SetInt(saveKey, index);

		PlayerPrefs.Save();
	}
}

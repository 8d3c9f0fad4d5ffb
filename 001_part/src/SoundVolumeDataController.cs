/*
 * Stores the sound effect volume as an integer step in PlayerPrefs, applies a tenth of it to
 * AudioManager, and saves on each change.
 */
using UnityEngine;
using I2.Loc;

public class SoundVolumeDataController : DataController {

	public const string saveKey = "soundVolumeSaveKey";
	public AudioManager audioManager;
	
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		SetSoundVolume(selectionIndex);
	}
	
	public override int getInitialSelection ()
	{
		if (PlayerPrefs.HasKey(saveKey))
			return PlayerPrefs.GetInt(saveKey);
		else
			return 10;
	}
	
	
	internal override void CustomStart()
	{
		SetSoundVolume(getInitialSelection());
	}
	
	void SetSoundVolume(int index)
	{
		// Example: the default step 10 gives full volume 1.0, and step 3 gives 0.3.
		audioManager.SetSoundVolume(0.1f*index);
		PlayerPrefs.SetInt(saveKey, index);
		
		PlayerPrefs.Save();
	}
}

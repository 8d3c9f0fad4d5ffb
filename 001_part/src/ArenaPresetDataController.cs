/*
 * Applies arena presets. Choosing an entry in this controller's own circler pushes five sub-option
 * indices onto the sphere quantity, spawn position, blast frequency, playfield size and dodge
 * circlers. Entries 1 to 5 are fixed presets, 6 to 10 are five custom slots stored in PlayerPrefs
 * through PlayerPrefsX, and every other index gets all zeros. The preset lookup also recolours
 * choiceText, so each call to it changes the label as a side effect. SaveData writes the live
 * indices back only while a custom slot is selected, and SettingsAreModified compares a fixed
 * preset against the live circlers.
 */
using UnityEngine;
using I2.Loc;
using System.Linq;

public class ArenaPresetDataController : SavingDataController {

	/// <summary>
	/// A slot number is appended to this prefix, so slot 3 is stored under ArenaPresetDataCustom3.
	/// </summary>
	private const string CustomSaveKey = "ArenaPresetDataCustom";

	public DynamicText choiceText;
	public OptionCircler sphereQuantity;
	public OptionCircler sphereSpawnPosition;
	public OptionCircler blastFrequency;
	public OptionCircler playfieldSize;
	public OptionCircler dodge;

	/// <summary>
	/// Last index passed to reactToSelection; SettingsAreModified reads this rather than the
	/// circler.
	/// </summary>
	int currentPresetIndex;

	/// <summary>
	/// Label colour for custom slots; GoalPresetDataController uses it too.
	/// </summary>
	static public readonly Color32 highlightCustomPresetColor = new Color32(128, 112, 0, 255);

	/// <summary>
	/// Positions of the presets in the circler's option list; index 0 is not named here and falls
	/// through to the all-zero set.
	/// </summary>
	int kingOfTheHillIndex = 1;
	int claustrophobiaIndex = 2;
	int chasingBlastsIndex = 3;
	int slowGrowthIndex = 4;
	int madnessIndex = 5;
	/// <summary>
	/// Indices 6 to 10 map to custom slots 1 to 5, so the slot is always the index minus 5.
	/// </summary>
	int custom1Index = 6;
	int custom2Index = 7;
	int custom3Index = 8;
	int custom4Index = 9;
	int custom5Index = 10;

	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		currentPresetIndex = selectionIndex;

		// Array order is quantity, spawn position, frequency, size, dodge. Example: index 5
		// (Madness) yields {2,0,3,4,0}.
		int[] settings = GetPresetSelectionAndSetColor(selectionIndex);

		sphereQuantity.selectOptionByIndex(settings[0]);
		sphereSpawnPosition.selectOptionByIndex(settings[1]);
		blastFrequency.selectOptionByIndex(settings[2]);
		playfieldSize.selectOptionByIndex(settings[3]);
		dodge.selectOptionByIndex(settings[4]);
	}

	/// <summary>
	/// Reads the circlers in the same order the preset arrays and saved slots use, so the two can
	/// be compared element by element.
	/// </summary>
	int[] GetCurrentSettings()
	{
		return new int[]
		{
			sphereQuantity.CurrentSelectionIndex,
			sphereSpawnPosition.CurrentSelectionIndex,
			blastFrequency.CurrentSelectionIndex,
			playfieldSize.CurrentSelectionIndex,
			dodge.CurrentSelectionIndex,
		};
	}

	/// <summary>
	/// Returns five indices for a preset. It sets choiceText to the non-standard highlight for
	/// fixed presets, to highlightCustomPresetColor for custom slots and to white otherwise. Custom
	/// slots return early with stored data instead of filling the locals.
	/// </summary>
	int[] GetPresetSelectionAndSetColor(int selectionIndex)
	{
		int sphereQuantityIndex;
		int sphereSpawnPositionIndex;
		int blastFrequencyIndex;
		int playfieldSizeIndex;
		int dodgeIndex;

		if (selectionIndex == madnessIndex)
		{
			// Madness
			sphereQuantityIndex = 2;
			sphereSpawnPositionIndex = 0;
			blastFrequencyIndex = 3;
			playfieldSizeIndex = 4;
			dodgeIndex = 0;
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
		} 
		else if (selectionIndex == kingOfTheHillIndex)
		{			
			// King of the Hill
			sphereQuantityIndex = 6;
			sphereSpawnPositionIndex = 2;
			blastFrequencyIndex = 5;
			playfieldSizeIndex = 0;
			dodgeIndex = 0;
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
		} 
		else if (selectionIndex == claustrophobiaIndex)
		{
			// Claustrophobia
			sphereQuantityIndex = 4;
			sphereSpawnPositionIndex = 0;
			blastFrequencyIndex = 4;
			playfieldSizeIndex = 3;
			dodgeIndex = 1;
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
		} 
		else if (selectionIndex == slowGrowthIndex)
		{		
			// Slow Growth
			sphereQuantityIndex = 3;
			sphereSpawnPositionIndex = 0;
			blastFrequencyIndex = 0;
			playfieldSizeIndex = 1;
			dodgeIndex = 0;
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
		} 
		else if (selectionIndex == chasingBlastsIndex)
		{
			// Chasing Blasts
			sphereQuantityIndex = 5;
			sphereSpawnPositionIndex = 0;
			blastFrequencyIndex = 1;
			playfieldSizeIndex = 0;
			dodgeIndex = 0;
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
		} 
		else if (selectionIndex == custom1Index) 
		{	
			choiceText.color = highlightCustomPresetColor;
			return GetLoadData (1);
		} 
		else if (selectionIndex == custom2Index) 
		{	
			choiceText.color = highlightCustomPresetColor;
			return GetLoadData (2);
		} 
		else if (selectionIndex == custom3Index) 
		{	
			choiceText.color = highlightCustomPresetColor;
			return GetLoadData (3);
		} 
		else if (selectionIndex == custom4Index) 
		{	
			choiceText.color = highlightCustomPresetColor;
			return GetLoadData (4);
		} 
		else if (selectionIndex == custom5Index) 
		{	
			choiceText.color = highlightCustomPresetColor;
			return GetLoadData (5);
		} 
		else
		{
			// Index 0 and any index outside 1 to 10 end up here.
			sphereQuantityIndex = 0;
			sphereSpawnPositionIndex = 0;
			blastFrequencyIndex = 0;
			playfieldSizeIndex = 0;
			dodgeIndex = 0;
			choiceText.color = Color.white;
		}
		
		return new int[]
		{
			sphereQuantityIndex,
			sphereSpawnPositionIndex,
			blastFrequencyIndex,
			playfieldSizeIndex,
			dodgeIndex,
		};
	}

	public override int getInitialSelection ()
	{
		return 0;
	}


	internal override void CustomStart()
	{
		//Nothing to do
	}

	/// <summary>
	/// Persists only for custom slots; for fixed presets customSaveIndex stays 0 and nothing is
	/// written. Example: index 8 gives slot 3.
	/// </summary>
	public override void SaveData()
	{
		// Uses the circler's own selection, not currentPresetIndex.
		int currentSetting = ownOptionCircler.CurrentSelectionIndex;
		int customSaveIndex = 0;
		
		if (currentSetting == custom1Index) 
		{
			customSaveIndex = 1;
		}
		else if (currentSetting == custom2Index) 
		{
			customSaveIndex = 2;
		}
		else if (currentSetting == custom3Index) 
		{
			customSaveIndex = 3;
		}
		else if (currentSetting == custom4Index) 
		{
			customSaveIndex = 4;
		}
		else if (currentSetting == custom5Index) 
		{
			customSaveIndex = 5;
		}
		
		if (customSaveIndex != 0) 
		{
			// Same element order that GetLoadData hands back to reactToSelection on loading.
			int[] currentSettings = new int[] {
				sphereQuantity.CurrentSelectionIndex,
				sphereSpawnPosition.CurrentSelectionIndex,
				blastFrequency.CurrentSelectionIndex,
				playfieldSize.CurrentSelectionIndex,
				dodge.CurrentSelectionIndex
			};
			
			PlayerPrefsX.SetIntArray (getSaveKey (customSaveIndex), currentSettings);
			// Flushes the preferences to disk right away instead of waiting for application exit.
			PlayerPrefs.Save ();
		}
	}

	private string getSaveKey(int customIndex)
	{
		return CustomSaveKey + customIndex;
	}

	/// <summary>
	/// Returns the stored array for a slot. It returns five zeros when the key is missing, or when
	/// the stored array is null or not exactly five long.
	/// </summary>
	private int[] GetLoadData(int customIndex)
	{
		string saveKey = getSaveKey (customIndex);
		int[] loadedPreset;
		int[] alternativePreset = new int[] {0,0,0,0,0};
		
		if (PlayerPrefs.HasKey (saveKey)) 
		{
			loadedPreset = PlayerPrefsX.GetIntArray(saveKey);
			if(loadedPreset != null && loadedPreset.Length == 5)
			{
				return loadedPreset;
			}
			else
			{
				return alternativePreset;
			}			
		}
		else
		{
			return alternativePreset;
		}
	}

	public override bool SettingsAreModified(){
		// Custom slots always report false, so only the fixed presets and the zero set are ever
		// compared.
		if (currentPresetIndex == custom1Index || currentPresetIndex == custom2Index || currentPresetIndex == custom3Index || currentPresetIndex == custom4Index || currentPresetIndex == custom5Index) {
			return false;
		}

		// Rebuilding the preset also resets choiceText's colour. Example: Madness expects
		// {2,0,3,4,0}; moving dodge to 1 gives {2,0,3,4,1}, so the sequences differ and this
		// returns true.
		return !GetPresetSelectionAndSetColor (currentPresetIndex).SequenceEqual(GetCurrentSettings());
	}
}

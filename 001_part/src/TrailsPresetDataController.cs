/*
 * Drives the Trails preset option. Picking a preset index sets five circlers, sphere quantity,
 * spawn position, blast frequency, playfield size and dodge, to stored option indices, and each
 * circler passes the change on to its own data controller. Indices 1 to 5 are built-in presets, 6
 * to 10 read custom slots from PlayerPrefs, and any other index resets all five to 0. All
 * five-element arrays here use that same circler order.
 */
using UnityEngine;
using System.Linq;
using I2.Loc;

public class TrailsPresetDataController : SavingDataController
{
	#region PlayerPref Stuff
	
	/// <summary>
	/// Key prefix for the custom slots. Slot 5 is stored under TrailsPresetDataCustom5.
	/// </summary>
	private const string CustomSaveKey="TrailsPresetDataCustom";
	
	#endregion

	public DynamicText choiceText;
	public OptionCircler sphereQuantity;
	public OptionCircler sphereSpawnPosition;
	public OptionCircler blastFrequency;
	public OptionCircler playfieldSize;
	public OptionCircler dodge;
	
	/// <summary>
	/// The preset last applied through reactToSelection. SettingsAreModified compares against this
	/// index.
	/// </summary>
	private int currentPresetIndex;
	/// <summary>
	/// Positions of the presets on the preset circler. Index 0 is the all-zero default, and 6 to 10
	/// are custom slots 1 to 5.
	/// </summary>
	private int achtungIndex=1;
	private int claustrophobiaIndex=2;
	private int chasingBlastsIndex=3;
	private int slowGrowthIndex=4;
	private int madnessIndex=5;
	private int custom1Index=6;
	private int custom2Index=7;
	private int custom3Index=8;
	private int custom4Index=9;
	private int custom5Index=10;
	
	/// <summary>
	/// The array entries go to the circlers in the fixed order. selectOptionByIndex turns an index
	/// at or above a circler's option count into 0.
	/// </summary>
	public override void reactToSelection (Localize selection, int selectionIndex)
	{
		currentPresetIndex = selectionIndex;
		int[] presetDataToLoad = GetPresetSelectionAndSetColor(selectionIndex);
		sphereQuantity.selectOptionByIndex(presetDataToLoad[0]);
		sphereSpawnPosition.selectOptionByIndex(presetDataToLoad[1]);
		blastFrequency.selectOptionByIndex(presetDataToLoad[2]);
		playfieldSize.selectOptionByIndex(presetDataToLoad[3]);
		dodge.selectOptionByIndex(presetDataToLoad[4]);
	}
	
	/// <summary>
	/// Same circler order as the preset arrays, which SequenceEqual in SettingsAreModified relies
	/// on.
	/// </summary>
	private int[] GetCurrentSettings()
	{
		return new int[] {
				sphereQuantity.CurrentSelectionIndex,
				sphereSpawnPosition.CurrentSelectionIndex,
				blastFrequency.CurrentSelectionIndex,
				playfieldSize.CurrentSelectionIndex,
				dodge.CurrentSelectionIndex 
				}; 
	}
	
	/// <summary>
	/// Returns the five indices for a preset and also recolors the preset text, so calling it only
	/// to compare still changes that color.
	/// </summary>
	private int[] GetPresetSelectionAndSetColor(int selectionIndex)
	{
		int sphereQuantity;
		int sphereSpawnPosition;
		int blastFrequency;
		int playfieldSize;
		int dodge;		
		
		if(selectionIndex==madnessIndex){
			sphereQuantity=2;
			sphereSpawnPosition=0;
			blastFrequency=3;
			playfieldSize=4;
			dodge=0;
		
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
		}else if(selectionIndex==achtungIndex){
			sphereQuantity = 2;
			sphereSpawnPosition = 0;
			blastFrequency=4;
			playfieldSize = 0;
			dodge = 3;
			
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
			
		}else if(selectionIndex==claustrophobiaIndex){
			sphereQuantity = 4;
			sphereSpawnPosition = 0;
			blastFrequency=4;
			playfieldSize = 3;
			dodge = 3;
			
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
			
		}else if(selectionIndex==slowGrowthIndex){
			sphereQuantity = 3;
			sphereSpawnPosition = 0;
			blastFrequency=0;
			playfieldSize = 1;
			dodge = 0;
			
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
			
		}else if(selectionIndex==chasingBlastsIndex){
			sphereQuantity = 5;
			sphereSpawnPosition = 0;
			blastFrequency=1;
			playfieldSize = 0;
			dodge = 0;
			
			choiceText.color = OptionCircler.highlightNonStandardSelectionColor;
			
		}else if(selectionIndex==custom1Index){
			// Custom slots return whatever GetLoadData gives and skip the shared array built at
			// the end.
			choiceText.color = ArenaPresetDataController.highlightCustomPresetColor;
			return GetLoadData(1);
		}else if(selectionIndex==custom2Index){
			choiceText.color = ArenaPresetDataController.highlightCustomPresetColor;
			return GetLoadData(2);
		}else if(selectionIndex==custom3Index){
			choiceText.color = ArenaPresetDataController.highlightCustomPresetColor;
			return GetLoadData(3);
		}else if(selectionIndex==custom4Index){
			choiceText.color = ArenaPresetDataController.highlightCustomPresetColor;
			return GetLoadData(4);
		}else if(selectionIndex==custom5Index){
			choiceText.color = ArenaPresetDataController.highlightCustomPresetColor;
			return GetLoadData(5);
		}else{
			sphereQuantity = 0;
			sphereSpawnPosition = 0;
			blastFrequency = 0;
			playfieldSize = 0;
			dodge = 0;
	
			choiceText.color = Color.white;
		}
		
		return new int[] { sphereQuantity, sphereSpawnPosition, blastFrequency, playfieldSize, dodge };
	}
	
	public override int getInitialSelection ()
	{
		return 0;
	}

	#region SavingStuff
	internal override void CustomStart ()
	{
	}
	
	/// <summary>
	/// Saves the data.
	/// </summary>
	public override void SaveData ()
	{
		// Taken from the preset circler. Because OptionCircler.ButtonPressed calls SaveData before
		// changing the selection, it still names the slot being left, whose edited values are
		// stored now.
		int selectedOption = (this.ownOptionCircler.CurrentSelectionIndex);
		int optionNumber = 0;
		if(selectedOption==custom1Index){
			optionNumber=1;
		}else if(selectedOption==custom2Index){
			optionNumber=2;
		}else if(selectedOption==custom3Index){
			optionNumber=3;
		}else if(selectedOption==custom4Index){
			optionNumber=4;
		}else if(selectedOption==custom5Index){
			optionNumber=5;
		}
		
		// Only custom slots 1 to 5 are written, never built-in presets or the default.
		if(optionNumber!=0){
			int[] dataToSave = new int [] { sphereQuantity.CurrentSelectionIndex, 
				sphereSpawnPosition.CurrentSelectionIndex, 
				blastFrequency.CurrentSelectionIndex, 
				playfieldSize.CurrentSelectionIndex, 
				dodge.CurrentSelectionIndex };
			
			PlayerPrefsX.SetIntArray(getSaveKey(optionNumber), dataToSave);
			// Flushes the preferences to disk immediately.
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Gets the save key.
	/// </summary>
	/// <returns>
	/// The save key.
	/// </returns>
	/// <param name='customIndex'>
	/// Custom index.
	/// </param>
	private string getSaveKey( int customIndex){
		return CustomSaveKey + customIndex;
	}
	
	/// <summary>
	/// Gets the load data.
	/// </summary>
	/// <returns>
	/// The load data.
	/// </returns>
	private int[] GetLoadData(int customIndex)
	{
		string key = getSaveKey(customIndex);

		// Falls back to five zeros when the key is missing or the stored array's length is not 5,
		// so callers can always read entries 0 to 4.
		if(PlayerPrefs.HasKey(key)){
			int[] data = PlayerPrefsX.GetIntArray(key);
			
			if(data!=null && data.Length == 5)
				return data;
			else
				return new int[] {0, 0, 0, 0, 0 };
		}else{
			return new int[] {0, 0, 0, 0, 0 };
		}
	}
	
	/// <summary>
	/// Returns true if the current settings differ from the selected built-in preset.
	/// </summary>
	/// <returns>
	/// If the settings are modified.
	/// </returns>
	public override bool SettingsAreModified()
	{
		// A custom slot is never reported as modified. Otherwise the preset array is compared
		// element by element with the circlers; for example, chasingBlasts {5, 0, 1, 0, 0} against
		// current {5, 0, 1, 0, 2} returns true.
		if(currentPresetIndex == custom1Index || currentPresetIndex == custom2Index || currentPresetIndex == custom3Index || 
			currentPresetIndex == custom4Index || currentPresetIndex == custom5Index )
			return false;
		else
			return ! GetPresetSelectionAndSetColor(currentPresetIndex).SequenceEqual(GetCurrentSettings());
	}
	#endregion
}

/*
 * Shows the name of the current options preset, plus a marker when its settings are modified. The
 * no-modification label appears only when selection index 0 is chosen and nothing is modified;
 * index 0 with modified settings shows its own term instead.
 */
using UnityEngine;
using I2.Loc;

public class ModifierDisplay : MonoBehaviour 
{
	public DynamicText presetDisplay;
	public GameObject modifiedDisplay;
	public OptionsMenuSelector optionsMenuSelector;
	public Localize NoModificationLabel;

	void UpdateDisplay()
	{
		SavingDataController dataController = optionsMenuSelector.getCurrentPresetDataController();
		bool modified = dataController.SettingsAreModified();
		bool noSelection = dataController.ownOptionCircler.CurrentSelectionIndex == 0;

		if (noSelection && ! modified)
		{
			presetDisplay.SetText(LocalizationManager.GetTermTranslation(NoModificationLabel.Term));
		}
		else
		{
			presetDisplay.SetText(LocalizationManager.GetTermTranslation(dataController.ownOptionCircler.currentSelection.Term));
		}

		presetDisplay.Update();

		if (modified)
		{
			modifiedDisplay.gameObject.SetActive(true);
		}
		else
		{
			modifiedDisplay.gameObject.SetActive(false);
		}
	}

	public void prepareForVisibility()
	{
		UpdateDisplay();
	}
}

/*
 * At Start, sets a DynamicText and/or a UILabel to the current translation of one term and skips
 * any target left unset. It does not subscribe to localization changes, so a later language switch
 * leaves the text unchanged.
 */
using UnityEngine;
using I2.Loc;

public class OnStartTranslator : MonoBehaviour {
    public DynamicText dynamicText;
    public UILabel textLabel;
    public Localize term;

	// Use this for initialization
	void Start () {
        if (term != null)
        {
            if (dynamicText != null)
            {
                dynamicText.SetText(LocalizationManager.GetTermTranslation(term.Term));
                dynamicText.Update();
            }

            if (textLabel != null)
            {
                textLabel.text = LocalizationManager.GetTermTranslation(term.Term);
                textLabel.Update();
            }
        }
	}
}

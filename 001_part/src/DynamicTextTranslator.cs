/*
 * Keeps a DynamicText and/or a UILabel showing the current translation of one localization term.
 * It fills whichever targets are set once at Start. It fills them again each time the localization
 * manager raises its localize event, and it unsubscribes in OnDestroy so a destroyed component is
 * not called back.
 */
using UnityEngine;
using I2.Loc;

public class DynamicTextTranslator : MonoBehaviour {

	public DynamicText text;
    public UILabel textLabel;
	public Localize term;

	// Use this for initialization
	void Start () {
        CustomLocalization();
        LocalizationManager.OnLocalizeEvent += CustomLocalization; 
	}

    void CustomLocalization()
    {
        if (text != null)
        {
            text.SetText(LocalizationManager.GetTermTranslation(term.Term));
            text.Update();
        }

        if (textLabel != null)
        {
            textLabel.text = LocalizationManager.GetTermTranslation(term.Term);
            textLabel.Update();
        }
    }

    void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= CustomLocalization;
    }
}

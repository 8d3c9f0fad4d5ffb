/*
 * Every frame, swaps a substring of a DynamicText by game mode. In rain play or rain practice,
 * replaceThis becomes replaceWithThis; in any other mode the swap is reversed. The Contains checks
 * keep the text from being rewritten and redrawn when nothing needs replacing.
 */
using UnityEngine;

public class ReplaceLabelPartInRainMode : MonoBehaviour {
    public DynamicText text;
    public string replaceThis;
    public string replaceWithThis;

    void Update()
    {
        string labelText = text.GetText();
        if (GlobalData.GameMode == GameMode.RainPlay || GlobalData.GameMode == GameMode.RainPractice)
        {
            if (labelText.Contains(replaceThis))
            {
                text.SetText(labelText.Replace(replaceThis, replaceWithThis));
                text.Update();
            }
        }
        else if (labelText.Contains(replaceWithThis))
        {
            text.SetText(labelText.Replace(replaceWithThis, replaceThis));
            text.Update();
        }
    }
}

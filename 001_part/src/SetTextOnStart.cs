/*
 * At Start, including in edit mode, writes textToSet into the DynamicText. It skips this when the
 * label is unset, the string is empty or the text already matches.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetTextOnStart : MonoBehaviour {

    public DynamicText textLabel;
    public string textToSet=string.Empty;

    // Use this for initialization
    void Start () {
        
        if (textLabel != null 
            && textToSet != string.Empty 
            && !textToSet.Equals(textLabel.GetText())) {  
            textLabel.SetText(textToSet);
        }
    }
}

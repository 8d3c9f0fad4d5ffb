using UnityEngine;
using I2.Loc;

//The plugin DynamicText fails at setting the exact x-position in some cases. This class makes wrapper around the plugin which guarantees exact positoning.
public class DynamicTextAddon : MonoBehaviour {

    private DynamicText text;
    private Vector3 lastParentPosition;
    private Vector3 lastParentEulerAngles;
    private int lastNumberOfCharactersInString;
    private bool updateNeeded;

    private Vector3 originalLocalPosition;
    private Vector3 originalLocalEulerAngles;
	
	public MeshRenderer fontRendererForCenterCorrection;

    private bool initialized=false;

    public void setTextWithCenterCorrection(string newText) {
        if (!initialized) initialize();

        if (lastNumberOfCharactersInString != newText.Length) {
			//wenn sich die anzahl der Zeichen aendert, dann muss neu zentriert werden, dafuer generiere ich zuerst einen Text mit der richtigen anzahl zeichen und lasse die position bestimmen.
			
			char[] placeholderChars = new char[newText.Length];
			for(int i = 0; i < placeholderChars.Length; i++) {
				placeholderChars[i] = '0';
			}
			string placeholderText = new string(placeholderChars);

			text.SetText(placeholderText);
			text.Update();
			
			Bounds rendererBounds = fontRendererForCenterCorrection.bounds;
			float widthOfText = rendererBounds.max.x - rendererBounds.min.x;
			
			float newLocalPositionX = -widthOfText/2.0f;
			
			originalLocalPosition = new Vector3(newLocalPositionX, originalLocalPosition.y, originalLocalPosition.z);
            lastNumberOfCharactersInString = newText.Length;
		}
        text.SetText(newText);
        updatePixelSnap();
    }

    public void setText(Localize term)
    {
        if (!initialized) initialize();
        text.SetText(I2.Loc.LocalizationManager.GetTermTranslation(term.Term));
    }

    public void setText(string newText) {
        if (!initialized) initialize();
        text.SetText(newText);
    }
    
    public void setColor(Color32 newColor) {
        if (!initialized) initialize();
        text.color = newColor;
    }

    // Use this for initialization
    void Start() {
        if (!initialized) initialize();
    }

    private void initialize() {

        text = GetComponent<DynamicText>();
        text.Start();

        lastParentPosition = transform.parent.position;
        lastParentEulerAngles = transform.parent.eulerAngles;
        lastNumberOfCharactersInString = int.MinValue;

        originalLocalPosition = transform.localPosition;
        originalLocalEulerAngles = transform.localEulerAngles;
        
        initialized = true;

        updatePixelSnap();
    }

    // Update is called once per frame
    void Update() {
        Vector3 parentTransformPosition = transform.parent.position;
        Vector3 parentTransformEulerAngles = transform.parent.eulerAngles;

        //wenn der parent transform sich ändert
        if (!(parentTransformPosition == lastParentPosition && parentTransformEulerAngles == lastParentEulerAngles)) {
            if(!updateNeeded)
                updateNeeded = true;
        }
        //wenn er sich nicht ändert
        else {
            if (updateNeeded)
                updatePixelSnap();
        }

        lastParentPosition = parentTransformPosition;
        lastParentEulerAngles = parentTransformEulerAngles;
    }

    public void updatePixelSnap() {
        if (!initialized) initialize();
        //lokale Position und Winkel auf die Originalwerte setzen
        transform.localPosition = originalLocalPosition;
        transform.localEulerAngles = originalLocalEulerAngles;
        
        //pixel snap
        text.pixelSnapTransformPos = true;
        text.Update();
        text.pixelSnapTransformPos = false;

        //z-Koordinate auf die Originalkoordinate setzen.
        Vector3 pos = transform.localPosition;
        pos.z = originalLocalPosition.z;
        transform.localPosition = pos;

        updateNeeded = false;
    }
	
    internal void updateOriginalPosition() {
        originalLocalPosition = transform.localPosition;
    }
}

/*
 * Keeps an NGUI label at a steady size relative to screen height while rendering its font near
 * real pixel size. updateZoom shrinks the transform by about 500 over the screen height and
 * enlarges fontSize by the inverse, so the two cancel on screen. It runs on Start, on inspector
 * changes and, unless onlyRedoFontOnceOnStart is set, whenever the screen height changes, also in
 * edit mode.
 */
using UnityEngine;
using I2.Loc;

[ExecuteInEditMode]
public class FontSizeToScreenHeightModifier : MonoBehaviour
{
    const float originalScreenHeight=500;   // not using 1080 because that would make the font it too small on typical smartphone screens
    UILabel label;
    int lastScreenHeight = -10;         // -10 will always be recognized at first Update() as 'unequeal to current screen height' which triggers the update to happen right on start.

    /// <summary>
    /// Set this value to the apropriate font size for a screen with 500px height.
    ///Unity will not draw tiny fonts npt even if they are set to font size 0, so use 1 if you need it that small.
    /// </summary>
    public int originalSize = 16;                      // biggest font size on which this should not be a factor. A good use case would be: 16 as used in the Options menu for the postit texts

    public float sharpnessCorrectionAt500PixelScreenHeight=0.75f; // used for anti-aliasing by letting the font be stretched a bit but resulting in smaller letters again by still setting the font bigger. More sharp at the cost of overlaps
    public float sharpnessCorrectionAt1080PixelScreenHeight=1; // sharpness correction is slowly faded out until it is far is__not__active at HD screen hights.

    public bool onlyRedoFontOnceOnStart = false;


    private void Awake()
    {
        label = GetComponent<UILabel>();
    }
    
    void Start()
    {
        updateZoom();
    }

    // Update is called once per frame
    void Update()
    {
        if (!onlyRedoFontOnceOnStart && Screen.height!=lastScreenHeight)
        {
            updateZoom();
        }
    }

    public void updateZoom()
    {
        // OnValidate can run before Awake has fetched the label. Returning without recording the
        // height lets a later Update try again.
        if (label==null)
        {
            return;
        }


        // Mathf.Lerp clamps its fraction, so heights up to 500 use 0.75, heights from 1080 up use
        // 1, and 790 px gives 0.875.
        float scaleAdjustmentFactor = Mathf.Lerp(sharpnessCorrectionAt500PixelScreenHeight, sharpnessCorrectionAt1080PixelScreenHeight, (Screen.height - 500) / 580.0f);

        var scaling = originalScreenHeight / Screen.height * scaleAdjustmentFactor;

        float antiAliasingCompensation = Screen.height / (originalScreenHeight * scaleAdjustmentFactor);
        
        // Example at 500 px: scaling is 0.75 and the font size is 16/0.75 = 21.3, truncated to 21.
        // The glyphs are drawn larger and then shrunk to about 15.75.
        int newSize = (int)(originalSize * antiAliasingCompensation); // could be left as a float because this is Unity3D and not C++, but I assume the usual value is an integer number (or even something like ".5", ".9"). 
        
        transform.localScale = new Vector3(scaling, scaling, transform.localScale.z);
            label.fontSize = newSize;
        
        lastScreenHeight = Screen.height;
    }


    void OnValidate()
    {         
        updateZoom();
    }
}

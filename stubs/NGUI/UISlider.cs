// Stand-in for NGUI's UISlider: a value from 0 to 1 that tells the event receiver when it changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    [SerializeField] float rawValue = 1f;

    public float value
    {
        get { return rawValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == rawValue) return;
            rawValue = v;
            UICamera.Notify(eventReceiver, functionName, null);
        }
    }
}

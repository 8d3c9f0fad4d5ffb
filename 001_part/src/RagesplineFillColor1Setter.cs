/*
 * On inspector changes, a changeToGreyScale above zero sets the attached spline's first fill
 * colour to that opaque grey; zero changes nothing, and no mesh refresh follows.
 */
using UnityEngine;

public class RagesplineFillColor1Setter : MonoBehaviour {
    public bool trigger;
    public byte changeToGreyScale;
    	
    
    void OnValidate()
    {
        RageSpline rs = GetComponent<RageSpline>();
        if (rs==null)
        {
            return;
        }

        if (changeToGreyScale >0 )
        {           
            rs.SetFillColor1(new Color32(changeToGreyScale, changeToGreyScale, changeToGreyScale, 255));            
        }
    }
}

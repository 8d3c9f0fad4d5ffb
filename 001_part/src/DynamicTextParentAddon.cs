using UnityEngine;

[ExecuteInEditMode]
public class DynamicTextParentAddon : MonoBehaviour {

    //Nicht mehr verwenden! durch das Einfügen eines neuen Gameobjektes als Parent der dynamic Fonts springen die Schriftzüge beim Positionswechsel

    private DynamicText text;
    private Vector3 lastParentPosition;
    private Vector3 lastParentEulerAngles;
    private bool updateNeeded;

    private Vector3 originalLocalPosition;
    private Vector3 originalLocalEulerAngles;

    [SerializeField]
    private Transform parentTransform;

    // Use this for initialization
	void Start () {
        if (text == null)
            text = GetComponent<DynamicText>();
	    
        //wenn kein neuer Parent existiert
        if (transform.parent != parentTransform)
            createParent();

        lastParentPosition = transform.parent.position;
        lastParentEulerAngles = transform.parent.eulerAngles;
        
        originalLocalPosition = transform.localPosition;
        originalLocalEulerAngles = transform.localEulerAngles;

        updatePixelSnap();
	}

    private void createParent() {
        GameObject go = new GameObject();
        go.transform.name = name + " parent";
        go.transform.parent = transform.parent;
        go.transform.localScale = transform.localScale;
        go.transform.localPosition = transform.localPosition;
        go.transform.localEulerAngles = transform.localEulerAngles;
        parentTransform = go.transform;

        transform.parent = parentTransform;
        transform.parent = transform.parent;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 parentTransformPosition = parentTransform.position;
        Vector3 parentTransformEulerAngles = parentTransform.eulerAngles;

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

    private void updatePixelSnap() {
        Debug.Log("update");

        //lokale Position und Winkel auf die Originalwerte setzen
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;

        //pixel snap
        text.pixelSnapTransformPos = true;
        text.Update();
        text.pixelSnapTransformPos = false;

        //z-Koordinate auf die Originalkoordinate setzen.
        Vector3 pos = transform.localPosition;
        pos.z = 0.0f;
        transform.localPosition = pos;

        updateNeeded = false;
    }
}

/*
 * Any inspector change writes changeVertexDensityTo into the attached RageSpline's vertex density
 * and rebuilds its mesh, also in edit mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class RagesplineValueSetter : MonoBehaviour {
    public bool trigger;
    public int changeVertexDensityTo;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnValidate()
    {
        RageSpline rs = GetComponent<RageSpline>();

        rs.VertexDensity = changeVertexDensityTo;
        rs.RefreshMesh();
    }
}

/*
 * A component with only an empty public constructor and no behaviour.
 */
using UnityEngine;

public class makeLateNormals : MonoBehaviour {
    public makeLateNormals() { }
}

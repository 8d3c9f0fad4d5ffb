/*
 * A component with no behaviour.
 */
using UnityEngine;

public class makeLateNormals : MonoBehaviour {
}

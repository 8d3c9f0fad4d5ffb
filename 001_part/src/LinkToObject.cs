/*
 * Holds one public reference to another GameObject and has no behaviour.
 */
using UnityEngine;

public class LinkToObject : MonoBehaviour {
    public GameObject linked;
}

/*
 * Holds a reference to a level's background RageSpline and has no behaviour.
 */
using UnityEngine;

public class LevelBackground : MonoBehaviour {
    public RageSpline ragespline;
}

/*
 * Declares an empty MonoBehaviour that has no fields or methods.
 */
using I2.Loc;
using UnityEngine;

public class LocalizeNowFromEditor : MonoBehaviour { }

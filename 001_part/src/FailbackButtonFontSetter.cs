/*
 * Declares an empty MonoBehaviour that contributes no state or behaviour.
 */
using UnityEngine;

public class FailbackButtonFontSetter : MonoBehaviour {}

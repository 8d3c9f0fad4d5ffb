/*
 * Declares an empty component that adds no fields or logic of any kind.
 */
using UnityEngine;

public class LoadingDescriptionFontSetter : MonoBehaviour {	
}

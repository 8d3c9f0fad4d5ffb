/*
 * Declares an empty MonoBehaviour that holds no data and runs no code.
 */
using UnityEngine;

public class LoadingHeaderFontSetter : MonoBehaviour { }

/*
 * Copies the demo settings from the Inspector into statics in Awake, so the static queries work
 * without a reference to the component. Update toggles three flags when their keys are pressed.
 * Every query also requires demoModeActiveStatic, so with demo mode off they all return false.
 * ShouldSimulateInput draws a random number each frame so that, on average, one simulated input
 * fires every secondsBetweenSimulatedInputs.
 */
using UnityEngine;

public class DemoMode : MonoBehaviour {

	[SerializeField]
	private KeyCode inputForSimulatedInput;
	[SerializeField]
	private KeyCode inputForDeathAllowed;
	[SerializeField]
	private KeyCode inputForForceCircleStay;
	[SerializeField]
	private bool demoModeActive;
	[SerializeField]
	private bool useTouchButtonWidthForKeyboardInputBorder;
	[SerializeField]
	private bool hideQuitButton;
	[SerializeField]
	private float secondsBetweenSimulatedInputs = 2f;
	
	private static KeyCode inputForSimulatedInputStatic = KeyCode.I;
	private static KeyCode inputForDeathAllowedStatic;
	private static float secondsBetweenSimulatedInputsStatic = 2.0f;
	
	private static bool demoModeActiveStatic;
	
	/// <summary>
	/// Defaults: dying is blocked and input simulation is on until a key toggles them.
	/// </summary>
	private static bool blockDying = true;
	private static bool simulateInputs = true;
	private static bool forceCircleStay;
	private static bool useTouchButtonWidthForKeyboardInputBorderStatic;
	private static bool hideQuitButtonStatic;

	// Use this for initialization
	void Awake () {
		demoModeActiveStatic = demoModeActive;
		inputForSimulatedInputStatic = inputForSimulatedInput;
		secondsBetweenSimulatedInputsStatic = secondsBetweenSimulatedInputs;
		inputForDeathAllowedStatic = inputForDeathAllowed;
		useTouchButtonWidthForKeyboardInputBorderStatic = useTouchButtonWidthForKeyboardInputBorder;
		hideQuitButtonStatic = hideQuitButton;
	}
	
	// Update is called once per frame
	void Update () {
	
		// GetKeyDown is true only in the frame the key goes down, so holding a key toggles its
		// flag once.
		if (Input.GetKeyDown(inputForDeathAllowedStatic)) {
			blockDying = !blockDying;		
		}
		
		if (Input.GetKeyDown(inputForSimulatedInputStatic)) {
			simulateInputs = !simulateInputs;		
		}
		
		if (Input.GetKeyDown(inputForForceCircleStay)) {
			forceCircleStay = !forceCircleStay;		
		}
		

	}
	
	public static bool ShouldSimulateInput() {
		
		if (InputSimulationEnabled() ) {
			// Example: deltaTime 0.02 and 2 seconds between inputs give a ratio of 0.01. That
			// returns true in about 1% of frames, which is about one input per 100 frames, or 2
			// seconds. A setting of 0 makes the ratio infinite, so every frame returns true.
			float timeRatio = (Time.deltaTime/secondsBetweenSimulatedInputsStatic);
			float rand = Random.Range(0f, 1f);
			return (timeRatio >= rand);
		} else {
			return false;
		}
	}
	
	public static bool InputSimulationEnabled() {
		// Simulation also needs an existing, active UniversalGameController whose state is
		// Gamestate.running, so it stops during other states and in the menus after a game.
		return demoModeActiveStatic && UniversalGameController.Instance != null && UniversalGameController.Instance.gameObject.activeInHierarchy && UniversalGameController.Instance.gamestate == UniversalGameController.Gamestate.running && simulateInputs;		
	}
	
	public static bool DyingIsBlocked() {
		return demoModeActiveStatic && blockDying;		
	}
	
	public static bool ForceCircleStay() {
		return demoModeActiveStatic && forceCircleStay;
	}
	
	public static bool DemoModeActivated() {
		return demoModeActiveStatic;
	}
	
	public static bool UseTouchButtonWidthForKeyboardInputBorder() {
		return demoModeActiveStatic && useTouchButtonWidthForKeyboardInputBorderStatic;		
	}
	
	public static bool HideQuitButton() {
		return demoModeActiveStatic && hideQuitButtonStatic;
	}

}

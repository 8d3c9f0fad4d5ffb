/*
 * Holds lazily created, static object pools and managers for ink droplets, blasts, player avatars,
 * evil avatars and the touch input border. Each one is built from a prefab field that must be
 * assigned before the first request. On later requests, a pool or avatar manager whose stored
 * pixels per world unit differs from GlobalData's current value is reinitialised, so requests made
 * after GlobalData.setupDataForGame match the new scale. Pool managers report growth through
 * prefabManagerHasProducedMoreObjects, which raises the stored counts.
 */
using UnityEngine;
using System;

public class GlobalPrefabManager {
	
	
	static int initialNumberOfInkDropplets = 125; // wenn das veregrößert wird, auch den Partikeln pro Objekt Pool im Inspector vergrößern
	static int numberOfAditionalInkDropplets = 1;
	
	/// <summary>
	/// Starts at 125 and grows as the pool produces extra droplets; it sets the size only when the
	/// manager is first created.
	/// </summary>
	static int currentNumberOfDropplets = initialNumberOfInkDropplets;
	public static int CurrentNumberOfDropplets {
		get {
			return currentNumberOfDropplets;
		}
	}
	
	static int initialNumberOfBlasts = 20;
	static int numberOfAditionalBlasts = 1;
	
	static int currentNumberOfBlasts = initialNumberOfBlasts;
	
	
	public static GameObject InkDroppletPrefab;
	public static GameObject BlastPrefab;
	public static GameObject playerAvatarPrefab;
	public static GameObject touchInputBorderPrefab;
	
	static TouchInputBorder touchInputBorder = null;
	
	static PrefabManager<InkDroppletScript> inkDroppletManager = null;
	static PrefabManager<BlastScript> blastManager = null;
	static PlayerAvatarManager playerAvatarManager = null;
	static PlayerAvatarManager evilPlayerAvatarManager = null;


	public static PrefabManager<InkDroppletScript> getInkDroppletManager() {
		if (inkDroppletManager == null) {
			inkDroppletManager = new PrefabManager<InkDroppletScript>(InkDroppletPrefab, currentNumberOfDropplets, numberOfAditionalInkDropplets, "inkDropplets");
			inkDroppletManager.initializeObjects();
		} else {
			
			// This is an exact float comparison, so any change in scale rebuilds the existing
			// objects instead of creating a new manager.
			if (inkDroppletManager.PixelsPerWorldUnit != GlobalData.getPixelPerWorldUnit()) {
				inkDroppletManager.initializeObjects();
			}
			
		}
		
		return inkDroppletManager;
	}
	
	public static PrefabManager<BlastScript> getBlastManager() {
		if (blastManager == null) {
			blastManager = new PrefabManager<BlastScript>(BlastPrefab, currentNumberOfBlasts, numberOfAditionalBlasts, "blasts");
			blastManager.initializeObjects();
		} else {
			if (blastManager.PixelsPerWorldUnit != GlobalData.getPixelPerWorldUnit()) {
				blastManager.initializeObjects();
			}
		}
		return blastManager;
	}
	
	
	
	
	public static PlayerAvatarManager getPlayerAvatarManager() {
		if (playerAvatarManager == null) {
			// The two avatar managers differ only in the bool passed here: false for this one,
			// true for the evil one.
			playerAvatarManager = new PlayerAvatarManager(playerAvatarPrefab, false);
			playerAvatarManager.loadAvatars();
		} else {
			if (playerAvatarManager.PixelsPerWorldUnit != GlobalData.getPixelPerWorldUnit()) {
				playerAvatarManager.loadAvatars();
			}
		}
		return playerAvatarManager;
		
	}
	
	public static PlayerAvatarManager getEvilPlayerAvatarManager() {
		if (evilPlayerAvatarManager == null) {
			evilPlayerAvatarManager = new PlayerAvatarManager(playerAvatarPrefab, true);
			evilPlayerAvatarManager.loadAvatars();
		} else {
			if (evilPlayerAvatarManager.PixelsPerWorldUnit != GlobalData.getPixelPerWorldUnit()) {
				evilPlayerAvatarManager.loadAvatars();
			}
		}
		return evilPlayerAvatarManager;
		
	}
	
	
	public static TouchInputBorder getTouchInputBorder() {
		// The border is instantiated on the first request and the same component is returned after
		// that.
		if (touchInputBorder == null) {
			GameObject newTouchInputB = UnityEngine.Object.Instantiate(touchInputBorderPrefab) as GameObject;	
			touchInputBorder = newTouchInputB.GetComponent<TouchInputBorder>();
		}
		return touchInputBorder;
	}
	
	public static void deactivateAllGameObjects() {
		// Null checks let this run before any manager has been created.
		if (inkDroppletManager != null) {
			inkDroppletManager.deactivateAllObjects();
		}
		
		if(blastManager != null) {
			blastManager.deactivateAllObjects();
		}
		
		if (playerAvatarManager != null) {
			playerAvatarManager.deactivateAllAvatars();
		}
		
		if (evilPlayerAvatarManager != null) {
			evilPlayerAvatarManager.deactivateAllAvatars();	
		}
	}
	
	internal static void prefabManagerHasProducedMoreObjects <ScriptType> (PrefabManager<ScriptType> manager) where ScriptType : ObjectTopLevelScript {
		
		// The pool that grew is identified by comparing it with the stored managers. More droplets
		// also notify both avatar managers that exist.
		if (manager.Equals(inkDroppletManager)) {
			currentNumberOfDropplets+= numberOfAditionalInkDropplets;
			
			if (playerAvatarManager != null) {
				playerAvatarManager.notifyOfMoreInkDroppletsProduced();
			}
			if (evilPlayerAvatarManager != null) {
				evilPlayerAvatarManager.notifyOfMoreInkDroppletsProduced();
			}
		} else if (manager.Equals(blastManager)) {
			// The larger blast count only matters when blastManager is created, since an existing
			// manager is never rebuilt with a new size here.
			currentNumberOfBlasts += numberOfAditionalBlasts;
		}
		
	}
	

}

/*
 * Shows one options sub-menu at a time by switching on the focus guardian and object list tied to
 * the chosen type after hiding all the others. CustomStart must run first, because it builds the
 * two lists that selectMenuType and getFocusGuardians read; until then both are null. The preset
 * data controller is picked separately, from the main menu's current game mode rather than from
 * the selected menu type.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionsMenuSelector : MonoBehaviour {
	
	
	public enum OptionsMenuType {MainMenu, Arena, Trails, Rain, Goal}
	
	
	/// <summary>
	/// Last type passed to selectMenuType; it stays at MainMenu, the enum default, until that
	/// method is called.
	/// </summary>
	OptionsMenuType type;
	
	public FocusGuardianNormal mainMenuGuardian, ArenaGuardian, TrailsGuardian, RainGuardian, GoalGuardian;
	List<FocusGuardianNormal> focusGuardians;
	
	List<List<GameObject>> allObjects;
	
	public List<GameObject> mainMenuObjects = new List<GameObject>();
	public List<GameObject> ArenaObjects = new List<GameObject>();
	public List<GameObject> TrailsObjects = new List<GameObject>();
	public List<GameObject> RainObjects = new List<GameObject>();
	public List<GameObject> GoalObjects = new List<GameObject>();
	
	public SavingDataController ArenaDataController;
	public SavingDataController TrailsDataController;
	public SavingDataController RainDataController;
	public SavingDataController GoalDataController;
	
	
	public OptionsMenuType Type {
		get {
			return type;
		}
	}
	
	public void CustomStart () {
		// Each list is only walked in full to hide everything, so the order of its entries does
		// not affect which guardian gets shown.
		focusGuardians = new List<FocusGuardianNormal>() {
			mainMenuGuardian, ArenaGuardian, TrailsGuardian, GoalGuardian, RainGuardian
		};
		
		allObjects = new List<List<GameObject>>() {
			mainMenuObjects, ArenaObjects, TrailsObjects, RainObjects, GoalObjects
		};
	}
	
	public List<FocusGuardianNormal> getFocusGuardians () {
		return focusGuardians;
	}
	
	
	/// <summary>
	/// Hides every guardian and every object in all five lists, then activates only the pair
	/// matching the type and returns that guardian, so exactly one menu's objects remain visible.
	/// </summary>
	public FocusGuardianNormal selectMenuType (OptionsMenuType type) {
		this.type = type;
		for(int i = 0; i < focusGuardians.Count; i++) {
			focusGuardians[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < allObjects.Count; i++) {
			for(int j = 0; j < allObjects[i].Count; j++) {
				allObjects[i][j].SetActive(false);
			}
		}
		
		FocusGuardianNormal currentFocusGuardian;
		List<GameObject> currentObjects;
		if(type == OptionsMenuType.MainMenu) {
			currentFocusGuardian = mainMenuGuardian;
			currentObjects = mainMenuObjects;
		} else if (type == OptionsMenuType.Rain) {
			currentFocusGuardian = RainGuardian;
			currentObjects = RainObjects;
		} else if (type == OptionsMenuType.Goal) {
			currentFocusGuardian = GoalGuardian;
			currentObjects = GoalObjects;
		} else if (type == OptionsMenuType.Arena) {
			currentFocusGuardian = ArenaGuardian;
			currentObjects = ArenaObjects;
		} else {
			currentFocusGuardian = TrailsGuardian;
			currentObjects = TrailsObjects;
		}
		
		
		currentFocusGuardian.gameObject.SetActive(true);
		for(int i = 0; i < currentObjects.Count; i++) {
			currentObjects[i].SetActive(true);
		}
		
		return currentFocusGuardian;
	}
	
	
	public SavingDataController getCurrentPresetDataController() {
		// Reads the game mode from the MainMenuController singleton; any mode other than Arena,
		// Rain or Trails returns the Goal controller.
		if(MainMenuController.Instance.GameModeMenuPart == MainMenuController.GameModeMenu.Arena) {
			return ArenaDataController;
		} else if (MainMenuController.Instance.GameModeMenuPart == MainMenuController.GameModeMenu.Rain) {
			return RainDataController;
		} else if (MainMenuController.Instance.GameModeMenuPart == MainMenuController.GameModeMenu.Trails) {
			return TrailsDataController;
		} else {
			return GoalDataController;
		}
	}
}

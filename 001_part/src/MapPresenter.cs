/*
 * Menu item that shows a live preview of the selectable maps and lets the player cycle through
 * them. CustomStart clones originalMapManager under this object, prepares it for presentation,
 * moves the whole copy to layer 14, strips its colliders and shrinks it. Every map query goes to
 * that copy, so CustomStart must run first. Left and right input steps to the previous or next
 * map, then refreshes the score tables, the mode's name display and the random-map labels. Focus
 * changes are passed to both arrow buttons and may play a sound.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
public class MapPresenter : MenuItemInterface 
{
	const float heightPercentage = 0.4f;
	const float originalPlayfieldHeight = 1400;
	const float menuHeightInWorldUnits = 2;
	const int updatesBetweenFocusLostAndFocusGainedAudioEvent = 2;

	public FocusGuardianNormal FocusGuardian;
	public GameObject originalMapManager;
	MapManager mapManagerCopy;
	public MapNameDisplay mapNameDisplayNormal;
	public MapNameDisplay mapNameDisplayPractice;
	public OptionCirclerButon buttonLeft;
	public OptionCirclerButon buttonRight;
	public DynamicTextAddon randomLabelNormal;
	public DynamicTextAddon randomLabelRain1;
	public DynamicTextAddon randomLabelRain2;
	public MapSelectScoreTables scoreTables;

	/// <summary>
	/// Counts Update calls since focus was last lost, and looseFocus resets it to 0. The focus
	/// sound plays only after two updates have passed; starting at 1 holds it back until the first
	/// Update has run.
	/// </summary>
	int updatesSinceLastFocusLost = 1; 

	public MapManager MapManagerCopy
	{ 
		get { return mapManagerCopy; } 
	}

	public override void CustomStart () 
	{
		buttonLeft.CustomStart();
		buttonRight.CustomStart();

		GameObject newMapManager = GameObject.Instantiate(originalMapManager) as GameObject;
		newMapManager.transform.parent = transform;

		newMapManager.transform.localPosition = Vector3.zero;

		mapManagerCopy = newMapManager.GetComponent<MapManager>();
		mapManagerCopy.customStart();
		mapManagerCopy.prepareForMapPresentations(heightPercentage);

		int newLayer = 14;
		SetLayerRecursively(mapManagerCopy.gameObject, newLayer);
		DestroyCollidersRecursively(mapManagerCopy.gameObject);

		float intuitiveYScale = 0.14285713f;

		mapManagerCopy.transform.localScale = new Vector3( intuitiveYScale,intuitiveYScale, 1f);
	}

	public void initializeForCurrentMode()
	{
		mapManagerCopy.initializeForCurrentPresentingMode();
		ShowOrHideRandomMap();
	}

	/// <summary>
	/// Recurses depth-first so every descendant of the copy ends up on the new layer, not just the
	/// root.
	/// </summary>
	void SetLayerRecursively(GameObject obj, int newLayer)
	{
		if (null == obj)
			return;

		obj.layer = newLayer;
		
		foreach (Transform child in obj.transform)
		{
			if (null == child)
				continue;
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}

	/// <summary>
	/// Removes the first Collider found on each object in the hierarchy. Unity defers Destroy until
	/// the end of the frame, so the components still exist during this call.
	/// </summary>
	void DestroyCollidersRecursively(GameObject obj) 
	{
		if (null == obj)
			return;

		if (obj.GetComponent<Collider>() != null)
		{
			Destroy(obj.GetComponent<Collider>());
		}
		
		foreach (Transform child in obj.transform)
		{
			if (null == child)
				continue;
			
			DestroyCollidersRecursively(child.gameObject);
		}
	}

	override public void OnHover(bool isOver)
	{
		if (isOver)
		{
			FocusGuardian.hoverStartOnMenuItem_Call(this);
		}
		else
		{
			FocusGuardian.hoverEndOnMenuItem_Call(this);
		}
	}

	/// <summary>
	/// The focus sound is tried only when going from unfocused to focused; the arrow buttons are
	/// refreshed on every call.
	/// </summary>
	public override void getFocus(bool duringPreperation)
	{
		if (!hasFocus)
		{
			NotifyAudioManagerOfFocusGain();
		}

		buttonLeft.getFocus();
		buttonRight.getFocus();

		hasFocus = true;
	}
	
	public override void looseFocus()
	{
		buttonLeft.looseFocus();
		buttonRight.looseFocus();

		hasFocus = false;
		updatesSinceLastFocusLost = 0;
	}

	public override void handleKeyCodeInput(KeyCode key) 
	{
		if (key == KeyCode.LeftArrow)
		{
			ButtonPressed(true);			
		}
		else if (key == KeyCode.RightArrow)
		{
			ButtonPressed(false);
		}
	}

	public string getCurrentMapIdentifier()
	{
		return mapManagerCopy.mapPresenter_getCurrentMap().nameIdentifier;
	}

	public Map getCurrentMap()
	{
		return mapManagerCopy.mapPresenter_getCurrentMap();
	}

	public override bool IsActive 
	{
		get 
		{
			return true;
		}
	}

	/// <summary>
	/// While the focus guardian is not activated, input is ignored: no sound plays and the
	/// selection does not change.
	/// </summary>
	public void ButtonPressed(bool isLeftButton)
	{
		if (FocusGuardian.activated)
		{
			AudioManager.Instance.SpinnerButtonActivated(gameObject);
			if (isLeftButton)
			{
				buttonLeft.Activated();
				selectPreviousOption();
			}
			else
			{
				buttonRight.Activated();
				SelectNextOption();
			}
		}
	}

	/// <summary>
	/// The map must change before updateScores, which reads the current map identifier from the
	/// same copy. Which name display is updated depends on whether the menu is in Play or Practice
	/// mode.
	/// </summary>
	void SelectNextOption()
	{
		mapManagerCopy.MapPresenterNextMap();
		scoreTables.updateScores();
		if (MainMenuController.Instance.GeneralMode == MainMenuController.GeneralModeMenu.Play)
		{
			mapNameDisplayNormal.UpdateMapName();
		}
		else
		{
			mapNameDisplayPractice.UpdateMapName();
		}
		AudioManager.Instance.NextMapRequestedInMapMenu();
		ShowOrHideRandomMap();
	}

	void selectPreviousOption()
	{
		mapManagerCopy.MapPresenterPreviousMap();
		scoreTables.updateScores();
		if (MainMenuController.Instance.GeneralMode == MainMenuController.GeneralModeMenu.Play)
		{
			mapNameDisplayNormal.UpdateMapName();
		}
		else
		{
			mapNameDisplayPractice.UpdateMapName();
		}
		AudioManager.Instance.PreviousMapRequestedInMapMenu();
		ShowOrHideRandomMap();
	}

	/// <summary>
	/// All labels are hidden first, so only the current map decides what shows. A random map in
	/// rain mode shows the two rain labels, a random map in any other mode shows all three, and a
	/// normal map shows none.
	/// </summary>
	void ShowOrHideRandomMap()
	{
		randomLabelNormal.gameObject.SetActive(false);
		randomLabelRain1.gameObject.SetActive(false);
		randomLabelRain2.gameObject.SetActive(false);

		if (RandomMapSelected())
		{
			if (RainMode())
			{
				randomLabelRain1.gameObject.SetActive(true);
				randomLabelRain1.updatePixelSnap();

				randomLabelRain2.gameObject.SetActive(true);
				randomLabelRain2.updatePixelSnap();
			}
			else
			{
				randomLabelRain1.gameObject.SetActive(true);
				randomLabelRain1.updatePixelSnap();

				randomLabelRain2.gameObject.SetActive(true);
				randomLabelRain2.updatePixelSnap();

				randomLabelNormal.gameObject.SetActive(true);
				randomLabelNormal.updatePixelSnap();
			}
		}
	}

	public bool RandomMapSelected()
	{
		return mapManagerCopy.mapPresenter_getCurrentMap().RepresentsRandomMap;
	}

	bool RainMode()
	{
		return mapManagerCopy.presenterMode == MapManager.PresenterMode.rain; 
	}

	public List<Map> getCurrentMapList()
	{
		return mapManagerCopy.GetCurrentMapPresenterMapList();
	}

	/// <summary>
	/// All three conditions must hold: the menu animation is done, the guardian is activated, and
	/// at least two updates have passed since focus was last lost.
	/// </summary>
	void NotifyAudioManagerOfFocusGain()
	{
		if (FocusGuardian.animationController.animationState == MenuAnimationControllerUniversal.AnimationState.done &&
			FocusGuardian.activated &&
		    updatesBetweenFocusLostAndFocusGainedAudioEvent <= updatesSinceLastFocusLost)
		{
			AudioManager.Instance.ButtonGainingFocus(this);
		}
	}
	
	void Update()
	{
		updatesSinceLastFocusLost ++;
	}
}

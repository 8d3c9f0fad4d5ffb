/*
 * Shows the localized name of the presenter's current map, forcing the text to refresh right after
 * each change or before it becomes visible.
 */
using UnityEngine;
using I2.Loc;

public class MapNameDisplay : MonoBehaviour 
{
	public MapPresenter mapPresenter;
	public DynamicText mapName;

	public void UpdateMapName()
	{
		mapName.SetText(LocalizationManager.GetTermTranslation(mapPresenter.getCurrentMap().mapName.Term));
		mapName.Update();
	}
	
	public void prepareForVisibility()
	{
		UpdateMapName();
	}
}

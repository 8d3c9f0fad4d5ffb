/*
 * Holds every map in the scene and switches which one is shown, both for play and for the menu map
 * presenter. customStart registers the singleton and prepares each map's rails.
 * prepareForMapPresentations prepares them again without rail depth changes, sorts them into
 * per-mode lists by each map's order field and sets vertex density.
 * initializeForCurrentPresentingMode picks the list and remembered index for the current game
 * mode, and the next and previous methods step through it with wraparound. getAndSetupMap
 * activates one map by identifier along with the rain border and background, and
 * getRandomMapIdentifier picks from the presenter list while avoiding recent choices.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {
	
	public enum PresenterMode{
		versus,
		rain,
		goal
	}
	
	public float rainBorderWidth;
	/// <summary>
	/// The zoom at which rainBorderWidth applies unscaled; see activateRainBorderIfNeeded.
	/// </summary>
	private const float standardMapZoom = 35f;
	
	private static MapManager instance;
	public GameObject RainBorder;
	public RageSpline RainBorderSpline;
	public GameObject RainTriangles;
	public GameObject RainTriangleTopGrey;
	public GameObject RainTriangleBottomGrey;
	
	public GameObject rainStuff;
	public GameObject PlayfieldBackground;
	public GameObject PlayfieldBackgroundBorder;
	public List<Map> allMaps = new List<Map>();
	public List<Map> evilArenaMaps = new List<Map>();
	
	/// <summary>
	/// Static, so the static count and index properties share the presenter position and list. The
	/// list is null until initializeForCurrentPresentingMode has run.
	/// </summary>
	private static int mapPresenter_CurrentMapIndex;
	private Map mapPresenter_currentMap;
	private static List<Map> mapPresenter_currentMapList;
	
	private List<Map> mapsSuitableForArenaPlay = new List<Map>();
	private List<Map> mapsSuitableForTrailsPlay = new List<Map>();
	private List<Map> mapsSuitableForRainPlay = new List<Map>();
	private List<Map> mapsSuitableForGoalPlay = new List<Map>();
	private List<Map> mapsSuitableForArenaPractice = new List<Map>();
	private List<Map> mapsSuitableForTrailsPractice = new List<Map>();
	private List<Map> mapsSuitableForRainPractice = new List<Map>();
	/// <summary>
	/// Identifiers recently passed to getRandomMapIdentifier, oldest first, capped at four.
	/// </summary>
	private List<string> lastRandomlyChoosenMaps = new List<string>();
	
	
	/// <summary>
	/// Last presenter index for each game mode. The MapPresenter_CurrentMapIndex setter writes
	/// these, and they are restored when that mode's presenter opens again.
	/// </summary>
	private int lastArenaPlayIndex;
	private int lastArenaPracticeIndex;
	private int lastTrailsPlayIndex;
	private int lastTrailsPracticeIndex;
	private int lastRainPlayIndex;
	private int lastRainPracticeIndex;
	private int lastGoalPlayIndex;
	
	public BlackBorder blackBorder;
	
	/// <summary>
	/// Counts random requests made from the arena menu; while it is below eight, maps in
	/// evilArenaMaps are skipped.
	/// </summary>
	private int randomMapRequestedForArenaXTimes;
	
	public static int CurrentMapPresenter_Index{
		get{
			return mapPresenter_CurrentMapIndex;
		}
	}
	
	public static int CurrentMapPresenter_MapCount{
		get{
			return mapPresenter_currentMapList.Count;
		}
	}
	
	public int MapPresenter_CurrentMapIndex{
		get{
			return mapPresenter_CurrentMapIndex;
		}
		// Every assignment also records the index for the current game mode; modes not listed only
		// update the shared index.
		set{
			if(GlobalData.GameMode == GameMode.RainPlay){
				lastRainPlayIndex = value;
			}else if(GlobalData.GameMode == GameMode.RainPractice){
				lastRainPracticeIndex = value;
			}else if(GlobalData.GameMode == GameMode.GoalPlay){
				lastGoalPlayIndex = value;
			}else if(GlobalData.GameMode == GameMode.ArenaPlay){
				lastArenaPlayIndex = value;
			}else if(GlobalData.GameMode == GameMode.ArenaPractice){
				lastArenaPracticeIndex = value;
			}else if(GlobalData.GameMode == GameMode.TrailsPlay){
				lastTrailsPlayIndex = value;
			}else if(GlobalData.GameMode == GameMode.TrailsPractice){
				lastTrailsPracticeIndex = value;
			}
			
			mapPresenter_CurrentMapIndex = value;
		}
	}

	public static MapManager Instance{
		get{ return instance; }
	}
	
	public PresenterMode presenterMode;
	

	/// <summary>
	/// Rails are prepared with depth adjustment here, while the presenter path runs the same
	/// preparation with it off.
	/// </summary>
	public void customStart(){
		instance = this;
		prepareAndAddAllMaps(true);
	}
	
	/// <summary>
	/// The first map shown is allMaps[0], not an entry of the per-mode lists built just before.
	/// </summary>
	public void prepareForMapPresentations(float percentageOfHeight){
		prepareAndAddAllMaps(false);
		organizeMapsForPresenter();
		setupVertexDensityForAllMapPresentations(percentageOfHeight);
		PlayfieldBackground.SetActive(true);
		PlayfieldBackgroundBorder.SetActive(false);
		MapPresenter_CurrentMapIndex = 0;
		mapPresenter_currentMap = allMaps[MapPresenter_CurrentMapIndex];
		mapPresenter_currentMap.gameObject.SetActive(true);
	}
	
	private void setupVertexDensityForAllMapPresentations(float percentageOfHeight){
		for (int a = 0; a < allMaps.Count; a++) {
			// Each map is activated only for its density setup and is left inactive afterwards.
			allMaps[a].gameObject.SetActive(true);
			allMaps[a].setupVertexDensityForPresenter(percentageOfHeight);
			allMaps[a].gameObject.SetActive(false);
		}

	}
	
	private void prepareAndAddAllMaps(bool adjustRailDepth){
		for (int a = 0; a < allMaps.Count; a++) {		
			allMaps[a].customStart(adjustRailDepth);
		}
	}
	
	private void organizeMapsForPresenter(){
		
		// A map can land in several lists; each list is then sorted by the order field of its own
		// mode.
		for (int a = 0; a < allMaps.Count; a++) {
			if(allMaps[a].suitableForGoalPlay)
				mapsSuitableForGoalPlay.Add(allMaps[a]);

			if(allMaps[a].suitableForRainPlay)
				mapsSuitableForRainPlay.Add(allMaps[a]);

			if(allMaps[a].suitableForArenaPlay)
				mapsSuitableForArenaPlay.Add(allMaps[a]);

			if(allMaps[a].suitableForTrailsPlay)
				mapsSuitableForTrailsPlay.Add(allMaps[a]);
			
			if(allMaps[a].suitableForTrailsPractice)
				mapsSuitableForTrailsPractice.Add(allMaps[a]);

			if(allMaps[a].suitableForRainPractice)
				mapsSuitableForRainPractice.Add(allMaps[a]);
			
			if(allMaps[a].suitableForArenaPractice)
				mapsSuitableForArenaPractice.Add(allMaps[a]);
			
		}	
		
		mapsSuitableForArenaPlay.Sort( new MapOrderComparer(MapOrderComparer.MapOrderCompareType.arena));
		mapsSuitableForArenaPractice.Sort( new MapOrderComparer(MapOrderComparer.MapOrderCompareType.arena));
		mapsSuitableForGoalPlay.Sort( new MapOrderComparer(MapOrderComparer.MapOrderCompareType.goal));
		mapsSuitableForRainPlay.Sort( new MapOrderComparer(MapOrderComparer.MapOrderCompareType.rain));
		mapsSuitableForRainPractice.Sort( new MapOrderComparer(MapOrderComparer.MapOrderCompareType.rain));
		mapsSuitableForTrailsPlay.Sort( new MapOrderComparer(MapOrderComparer.MapOrderCompareType.trails));
		mapsSuitableForTrailsPractice.Sort( new MapOrderComparer(MapOrderComparer.MapOrderCompareType.trails));

	}
	
	/// <summary>
	/// Scans all maps: if identifiers repeat, the last match wins, and if none matches the result
	/// is null.
	/// </summary>
	public Map getAndSetupMap(string mapIdentifier){
		
		Map returnMap=null;
		for (int a = 0; a < allMaps.Count; a++) {
			if(allMaps[a].nameIdentifier.Equals(mapIdentifier)){
				returnMap=allMaps[a];
			}
		}
		
		activateOnlyOneMap(returnMap);
		activateRainBorderIfNeeded();
		activateGeneralGraphics();
		
		return returnMap;
	}
	
	private void activateOnlyOneMap(Map theOne){
		for (int a = 0; a < allMaps.Count; a++) {
			if(allMaps[a]==theOne){
				allMaps[a].gameObject.SetActive(true);
				// The chosen map must have a sizeControllerRainbowArena component.
				allMaps[a].gameObject.GetComponent<sizeControllerRainbowArena>().init();
				allMaps[a].setupVertexDensity();
			}else{
				allMaps[a].gameObject.SetActive(false);
			}
		}
	}

	
	private void activateGeneralGraphics(){
		PlayfieldBackground.SetActive(true);
		blackBorder.AdjustToScreenHeight();
		PlayfieldBackground.transform.localScale = new Vector3(GlobalData.getMapZoom(), GlobalData.getMapZoom(), 1f);
	}
	
	private void activateRainBorderIfNeeded(){
		// The border shows in rain practice, and in rain play only while the centre wall
		// modification is off.
		if(GlobalData.GameMode==GameMode.RainPractice || (RainCenterWallDataController.RainWallModification==RainWallModification.off && GlobalData.GameMode == GameMode.RainPlay)){
			rainStuff.SetActive(true);
			RainBorder.SetActive(true);
			RainTriangles.SetActive(true);
			RainBorder.transform.localScale = new Vector3(RainBorder.transform.localScale.x, GlobalData.getMapZoom(), 1f);
			RainTriangles.transform.localScale = new Vector3(GlobalData.getMapZoom(), GlobalData.getMapZoom(), 1f);
			
			// Divides before multiplying. With rainBorderWidth 0.1, zoom 35 gives 0.9 and zoom 70
			// gives 0.95, so the grey triangles shrink less as the map zoom grows.
			float newRainBorderSize = 1f-standardMapZoom/GlobalData.getMapZoom()*rainBorderWidth;
			
			Vector3 newRainBorderSizeVector = new Vector3(newRainBorderSize, newRainBorderSize, 1f);
			RainTriangleBottomGrey.transform.localScale = newRainBorderSizeVector;
			RainTriangleTopGrey.transform.localScale = newRainBorderSizeVector;
		}else{
			rainStuff.SetActive(false);
			RainBorder.SetActive(false);
			RainTriangles.SetActive(false);
		}

	}
	public void disableAllMaps(){
		for (int a = 0; a < allMaps.Count; a++) {
			allMaps[a].gameObject.SetActive(false);
		}		
		rainStuff.SetActive(false);
		RainBorder.SetActive(false);
		RainTriangles.SetActive(false);
		PlayfieldBackground.SetActive(false);
	}
	
	public List<Map> getAllMaps(){
		return allMaps;
	}

	
	public void MapPresenterNextMap(){
		mapPresenter_currentMap.gameObject.SetActive(false);
		
		MapPresenter_CurrentMapIndex++;
		// Wraps forward: with five maps, index 4 becomes 5 and resets to 0.
		if(MapPresenter_CurrentMapIndex>=mapPresenter_currentMapList.Count){
			MapPresenter_CurrentMapIndex = 0;
		}
		mapPresenter_currentMap = mapPresenter_currentMapList[MapPresenter_CurrentMapIndex];
		mapPresenter_currentMap.gameObject.SetActive(true);
	}
	
	public void MapPresenterPreviousMap(){
		mapPresenter_currentMap.gameObject.SetActive(false);
		
		MapPresenter_CurrentMapIndex--;
		// Wraps backward: index 0 becomes -1 and then Count-1.
		if(MapPresenter_CurrentMapIndex<0){
			MapPresenter_CurrentMapIndex = mapPresenter_currentMapList.Count-1;
		}
		mapPresenter_currentMap = mapPresenter_currentMapList[MapPresenter_CurrentMapIndex];
		mapPresenter_currentMap.gameObject.SetActive(true);
	}
	
	public Map mapPresenter_getCurrentMap(){
		return mapPresenter_currentMap;
	}
	
	public string getRandomMapIdentifier(string currentMap){
		if(MainMenuController.Instance.GameModeMenuPart==MainMenuController.GameModeMenu.Arena){
			randomMapRequestedForArenaXTimes++;
		}

		// Removing before adding keeps at most four identifiers. The passed current map is
		// included, so it is not picked again right away.
		if(lastRandomlyChoosenMaps.Count>3){
			lastRandomlyChoosenMaps.RemoveAt(0);
		}
		lastRandomlyChoosenMaps.Add(currentMap);

		// Draws until a map passes three tests: it is not a random-map placeholder, not an evil
		// arena map before the eighth arena request, and not recently chosen. Range's upper bound
		// is exclusive, so every index can be drawn.
		while(true){
			Map theRandomMap = mapPresenter_currentMapList[UnityEngine.Random.Range(0,mapPresenter_currentMapList.Count)];
			if((randomMapRequestedForArenaXTimes<8&&evilArenaMaps.Contains(theRandomMap))||theRandomMap.RepresentsRandomMap){
				continue;
			}
			string randomMapIdentifier = theRandomMap.nameIdentifier;
			if(lastRandomlyChoosenMaps.Contains(randomMapIdentifier)){
				continue;
			}
			return randomMapIdentifier;
		}
	}

	internal void initializeForCurrentPresentingMode()
	{
		if(GlobalData.GameMode == GameMode.RainPlay){
			presenterMode = PresenterMode.rain;
			// Each branch restores the remembered index through the setter, which writes it back
			// for the same mode. If the mode matches none, the previous list and index stay.
			MapPresenter_CurrentMapIndex = lastRainPlayIndex;
			mapPresenter_currentMapList = mapsSuitableForRainPlay;
		}else if(GlobalData.GameMode == GameMode.RainPractice){
			presenterMode = PresenterMode.rain;
			MapPresenter_CurrentMapIndex = lastRainPracticeIndex;
			mapPresenter_currentMapList = mapsSuitableForRainPractice;
		}else if(GlobalData.GameMode == GameMode.GoalPlay){
			presenterMode = PresenterMode.goal;
			MapPresenter_CurrentMapIndex = lastGoalPlayIndex;
			mapPresenter_currentMapList = mapsSuitableForGoalPlay;
		}else if(GlobalData.GameMode == GameMode.ArenaPlay){
			presenterMode = PresenterMode.versus;
			MapPresenter_CurrentMapIndex = lastArenaPlayIndex;
			mapPresenter_currentMapList = mapsSuitableForArenaPlay;
		}else if(GlobalData.GameMode == GameMode.ArenaPractice){
			presenterMode = PresenterMode.versus;
			MapPresenter_CurrentMapIndex = lastArenaPracticeIndex;
			mapPresenter_currentMapList = mapsSuitableForArenaPractice;
		}else if(GlobalData.GameMode == GameMode.TrailsPlay){
			presenterMode = PresenterMode.versus;
			MapPresenter_CurrentMapIndex = lastTrailsPlayIndex;
			mapPresenter_currentMapList = mapsSuitableForTrailsPlay;
		}else if(GlobalData.GameMode == GameMode.TrailsPractice){
			presenterMode = PresenterMode.versus;
			MapPresenter_CurrentMapIndex = lastTrailsPracticeIndex;
			mapPresenter_currentMapList = mapsSuitableForTrailsPractice;
		}
		
		// Null only before the first presenter setup; otherwise the map shown before is hidden
		// first.
		if(mapPresenter_currentMap!=null){
			mapPresenter_currentMap.gameObject.SetActive(false);
		}
		mapPresenter_currentMap = mapPresenter_currentMapList[MapPresenter_CurrentMapIndex];
		mapPresenter_currentMap.gameObject.SetActive(true);
		
		
		// The rain presenter shows the border with a grey fill but keeps the triangles hidden.
		if(presenterMode==PresenterMode.rain){
			rainStuff.SetActive(true);
			RainBorder.SetActive(true);
			RainTriangles.SetActive(false);
			RainBorderSpline.SetFillColor1(new Color32( 190,190,190,255));
			RainBorderSpline.RefreshMesh(false, false, false);
		}else{
			rainStuff.SetActive(false);
			RainBorder.SetActive(false);
			RainTriangles.SetActive(false);
		}
	}

	public List<Map> GetCurrentMapPresenterMapList()
	{
		return mapPresenter_currentMapList;
	}
}















/// <summary>
/// Orders maps by the integer order field of one mode; the default case treats all maps as equal.
/// List.Sort is unstable, so maps with equal order may come out in any order.
/// </summary>
public class MapOrderComparer : IComparer<Map>{
	public enum MapOrderCompareType{
		arena,
		trails,
		goal,
		rain
	}
	
	public MapOrderCompareType type;
	
	public MapOrderComparer (MapOrderCompareType type){
		this.type = type;
	}
	
	#region IComparer<Map> implementation
	int IComparer<Map>.Compare (Map x, Map y){
		switch (type) {
			case MapOrderCompareType.arena:
				return (x.arenaOrder.CompareTo(y.arenaOrder));
			case MapOrderCompareType.trails:
				return (x.trailsOrder.CompareTo(y.trailsOrder));
			case MapOrderCompareType.rain:
				return (x.rainOrder.CompareTo(y.rainOrder));
			case MapOrderCompareType.goal:
				return (x.goalOrder.CompareTo(y.goalOrder));
			default:
				return 0;
		}
	}
	
	#endregion
	
	
}

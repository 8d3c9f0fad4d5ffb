/*
 * Colours a rail's main and centre parts and gives the centre a depth 3 less than the main part's,
 * which is -1 without depth adjustment.
 */
using UnityEngine;

public class RailScript : MonoBehaviour {

	public void customStart(bool adjustRailDepth){
		float newDepth;
		if(adjustRailDepth){
			newDepth = GlobalOpticalLayers.getNextRailLayer();
		}else{
			newDepth = -1f;
		}
		GetComponentsInChildren<RailCenterGraphics>(true)[0].setupColorAndDepth(GlobalColors.LevelBackgroundColor.Color, newDepth-3, adjustRailDepth);
		GetComponentsInChildren<RailMaingraphics>(true)[0].setupColorAndDepth(GlobalColors.RailColor.Color, newDepth, adjustRailDepth);
	}
}

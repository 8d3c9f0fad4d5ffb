/*
 * Places the player-selection hint text and picks which hint shows: the team hint for Rain and
 * Goal modes, the free-for-all hint for every other mode.
 */
using UnityEngine;
using I2.Loc;

public class PlayerSelectInfoText : MonoBehaviour {
    public GameObject FreeForAll;
    public GameObject Team;
    public float normalScreenHeight = 500; // the line height of the diplayed texts will shrink as screen heigh decreases. With higher screens they will keep the same height instead of increasingly taking the whole screen up

    /// <summary>
    /// Only x changes here; overlayZoom is not read.
    /// </summary>
    public void initialize(float overlayZoom, float xPosition)
    {
        transform.localPosition = new Vector3(xPosition, transform.localPosition.y,transform.localPosition.z);
    }


    public void prepareForShow()
    {
        if (GlobalData.GameMode == GameMode.RainPlay || GlobalData.GameMode == GameMode.GoalPlay)
        {
            FreeForAll.SetActive(false);
            Team.SetActive(true);
        }
        else
        {
            FreeForAll.SetActive(true);
            Team.SetActive(false);
        }
    }
}

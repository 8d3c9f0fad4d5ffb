/*
 * Shows the practice high scores of the current map in two tables, one row per player count.
 * prepareForVisibility activates the object only in Practice mode, lays the tables out for the
 * current aspect ratio and fills the rows. MapPresenter calls updateScores again after each map
 * change.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSelectScoreTables : MonoBehaviour 
{
	float normalScreenHeightMinValue = -250f;
	public float minimumXValue;
	public float maximumXValue = 40;

	public GameObject table1;
	public GameObject table2;
	

	public List<DynamicText> scoreLabels = new List<DynamicText>();
	public List<DynamicText> playerLabels = new List<DynamicText>();
	public PracticeScorePersistanceManager scorePersistanceManager;
	public MapPresenter mapPresenter;
	public bool colorRelevantEntrys;
	public Color32 normalEntryColor;
	public Color32 relevantEntryColor;

	public GameObject seperationLineMover;
	public float seperationLineDistanceFromRightTable;

	public void prepareForVisibility()
	{
		if (MainMenuController.Instance.GeneralMode != MainMenuController.GeneralModeMenu.Practice)
		{
			gameObject.SetActive(false);	
		}
		else
		{
			gameObject.SetActive(true);
		}

		placeTables();	
		updateScores();
	}

	/// <summary>
	/// Row i holds the score for i+1 players, so scoreLabels and playerLabels need at least
	/// maximumNumberOfPlayers entries. A score of 0 counts as no score, so its label is hidden and
	/// cleared.
	/// </summary>
	public void updateScores()
	{
		string mapName = mapPresenter.getCurrentMapIdentifier();
		string emptyString = string.Empty;

		for (int i = 0; i < GlobalData.maximumNumberOfPlayers; i++) 
		{ 
			int score = scorePersistanceManager.getScore(i,mapName,MainMenuController.Instance.GameModeMenuPart); 
			if (score > 0)
			{
				scoreLabels[i].gameObject.SetActive(true);
				scoreLabels[i].SetText(score.ToString());
			}
			else 
			{
				scoreLabels[i].gameObject.SetActive(false);
				scoreLabels[i].SetText(emptyString);
			}

			if (colorRelevantEntrys)
			{
				Color32 color;
				// Highlights the row for the current player count; with 3 players that is row
				// index 2.
				if ((i + 1).Equals(GlobalData.getCurrentNumberOfPlayers()))
				{
					color = relevantEntryColor;
				}
				else
				{
					color = normalEntryColor;
				}

				scoreLabels[i].color = color;
				playerLabels[i].color = color;
			}
		}
	}

	void placeTables()
	{
		// The left edge scales with aspect ratio, and the tables sit at one and three quarters of
		// the span up to maximumXValue. At 16:9, minimumXValue is about -444.4 and the span is
		// 484.4. table1 lands at -323.3 and table2 at -81.1, with the separation line
		// seperationLineDistanceFromRightTable beyond table2.
		float screenRatio = (float)Screen.width / (float)Screen.height; 
		minimumXValue = normalScreenHeightMinValue * screenRatio;
		float xRange = maximumXValue - minimumXValue;
		float oneFourth = xRange / 4.0f;

		float position = minimumXValue + oneFourth;

		table1.transform.localPosition = new Vector3(position, table1.transform.localPosition.y, 
			                                             table1.transform.localPosition.z);
		position += 2 * oneFourth;
		table2.transform.localPosition = new Vector3(position, table2.transform.localPosition.y,
			                                             table2.transform.localPosition.z);

		seperationLineMover.transform.localPosition = new Vector3(position + seperationLineDistanceFromRightTable, 
			                                           seperationLineMover.transform.localPosition.y,
			                                           seperationLineMover.transform.localPosition.z);
	}
}

/*
 * Static registry of the shared colour containers: the player colours, the team colours, fixed
 * white and black, and the rail and background colours. The combined list is ordered players,
 * white, black, teams; InkDroppletSphereScript caches its meshes in that order and indexes them by
 * ID. setPlayerColors and setTeamColors must run before any copy or the picker is used. The score
 * methods change fields on the shared ColorContainer objects through list copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GlobalColors : MonoBehaviour {
	
	private static List<ColorContainer> playerColors;
	
	
	private static List<ColorContainer> teamColors;

	
	static ColorContainer white = new ColorContainer(Color.white, ((int)ColorId.White));
	static ColorContainer black = new ColorContainer(Color.black, ((int)ColorId.Black));
	
	
	static ColorOrderPicker playerColorPicker;	
	
	
	public static ColorOrderPicker PlayerColorPicker {
		get {
			return playerColorPicker;
		}
	}
	
	
	static ColorContainer railColor;
	
	
	static ColorContainer levelBackgroundColor;
	
	
	public static ColorContainer RailColor {
		get {
			return railColor;
		}
	}
	
	
	public static ColorContainer LevelBackgroundColor {
		get {
			return levelBackgroundColor;
		}
	}
	
	
	public static ColorContainer Black {
		get {
			return black;
		}
	}
	
	
	public static ColorContainer White {
		get {
			return white;
		}		
	}
	
	
	public static List<ColorContainer> getPlayerColorsCopy() {
		// The list is new but the ColorContainer objects in it are shared, so the score methods
		// below change the originals through the copy.
		List<ColorContainer> copy = new List<ColorContainer>(playerColors);
		return copy;
	}
	
	
	public static ColorContainer getRandomNicePlayerColor() {
		// The integer Range excludes its upper bound, so this picks one of indices 0 to 9 and
		// needs at least 10 player colours.
		return playerColors[UnityEngine.Random.Range(0, 10)];
	}
	
	
	public static List<ColorContainer> getTeamColorsCopy() {
		List<ColorContainer> copy = new List<ColorContainer>(teamColors);
		return copy;
	}
	
	
	public static List<ColorContainer> getPlayerColorsCopyPlusWhitPlusBlackPlusTeamColors()
	{	
		List<ColorContainer> copy = getPlayerColorsCopy();
		copy.Add(GlobalColors.White);
		copy.Add(GlobalColors.Black);
		copy.AddRange(teamColors);
		return copy;
	}
	
	
	public static void setPlayerColors(List<ColorContainer> newPlayerColors) {
		playerColors = newPlayerColors;
		playerColorPicker = new ColorOrderPicker();
		// A fresh picker is built from the new list each time, dropping the previous picker's
		// state.
		playerColorPicker.Initialize(playerColors);
	}	
	
		
	public static void setRaylColor(Color32 color) {
		railColor = new ColorContainer(color, (int) ColorId.RailColor);
	}
	
	
	public static void setLevelBackgroundColor(Color32 color) {
		levelBackgroundColor  = new ColorContainer(color, (int) ColorId.BackgroundColor);
	}
	
	
	public static void setTeamColors(List<ColorContainer> newTeamColors)
	{
		teamColors = newTeamColors;
		
	}

	internal static void initializeColorScores()
	{
		List<ColorContainer> copy = getPlayerColorsCopy();
		for (int i = 0; i < copy.Count; i++) {
			// Gives each colour a distinct negative score: -500, -501, -502, and so on, in list
			// order.
			copy[i].ScoreDuringLastGame = -500 - i;
		}
	}
	
	public static void updateColorScores(List<PlayerData> newData, bool beforeFirstGame)
	{
		List<ColorContainer> copy = getPlayerColorsCopy();
		for (int i = 0; i < copy.Count; i++) {
			// All colours first drop to -50000 - i, so any colour without a player in newData
			// stays below every player's score.
			copy[i].ScoreDuringLastGame = -50000 - i;
		}
		
		if (!beforeFirstGame) {
			// Before the first game the list order is kept as given; afterwards PlayerData's own
			// ordering decides each player's position.
			newData.Sort();		
		}

		for (int i = 0; i < newData.Count; i++) {
			// The player at position i gets 500 - i, so positions 0, 1 and 2 get 500, 499 and 498.
			// The copy is indexed by Color.ID, so a player colour's ID must equal its position in
			// the player list.
			copy[newData[i].Color.ID].ScoreDuringLastGame = (500 - i); 
		}
	}	
	
}

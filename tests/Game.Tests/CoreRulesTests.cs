using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreRulesTests
{
    // after a won game the best score gets its colour first; the colour is found by its id, its place in GlobalColors' list
    [Fact]
    public void ColoursAreHandedOutAgainInScoreOrderAfterAGame()
    {
        Player.ToMainMenu();
        List<ColorContainer> colors = GlobalColors.getPlayerColorsCopy();
        TeamInGame team = new TeamInGame(Teams.team1, GlobalColors.getTeamColorsCopy()[0], false);
        float[] scores = { 1, 5, 3 };
        List<PlayerData> players = scores.Select((s, i) => new PlayerData(null, colors[i + 2], i, team) { Score = s }).ToList();
        List<PlayerData> byComparer = new List<PlayerData>(players);
        byComparer.Sort(new PlayerByScoreComparer());
        GlobalColors.updateColorScores(players, false);
        Assert.Equal(new float[] { 5, 3, 1 }, players.Select(p => p.Score));
        Assert.Equal(new float[] { 5, 3, 1 }, byComparer.Select(p => p.Score));
        ColorOrderPicker picker = GlobalColors.PlayerColorPicker;
        Assert.Equal(new[] { colors[3], colors[4], colors[2] }, new[] { picker.getNextColor(), picker.getNextColor(), picker.getNextColor() });
    }

    // a draw (Teams.none) is nobody's win; teams match by number, so a team made for another game still matches
    [Fact]
    public void TeamsMatchByNumberAndADrawMatchesNoTeam()
    {
        ColorContainer color = new ColorContainer(Color.white, 0);
        TeamInGame left = new TeamInGame(Teams.Team1, color, false), right = new TeamInGame(Teams.team2, color, true);
        Assert.True(left.sameTeam(new TeamInGame(Teams.team1, color, false)));
        Assert.False(left.sameTeam(right));
        Assert.True(right.sameTeam(Teams.team2));
        Assert.False(left.sameTeam(Teams.none) || right.sameTeam(Teams.none));
        Assert.True(left.TeamNumber == 0);
    }

    // a fade keeps the colour, starts at the given alpha and ends transparent; a curve eases the steps between
    [Fact]
    public void FadeStepsRunFromTheStartAlphaToTransparent()
    {
        ColorContainer color = new ColorContainer(new Color32(200, 100, 50, 255), 3);
        List<Color32> plain = color.getFadeProgression(200, 5);
        Assert.Equal(new byte[] { 200, 150, 100, 50, 0 }, plain.Select(c => c.a));
        Assert.All(plain, c => Assert.Equal((200, 100, 50), (c.r, c.g, c.b)));
        List<Color32> eased = color.getFadeProgression(200, 5, AnimationCurve.EaseInOut(0, 0, 1, 1));
        Assert.Equal((200, 0), (eased[0].a, eased[4].a));
        Assert.True(eased[1].a > plain[1].a && eased[3].a < plain[3].a);
    }

    // each size a player can pick on the Arena options screen scales the map zoom as its label says; practice keeps the standard size
    [Fact]
    public void PlayfieldSizeChoiceScalesTheMapZoom()
    {
        Player.ToMainMenu();
        OptionCircler sizes = Engine.AllObjects.First(g => g.name == "Arena_playfieldSize").GetComponent<OptionCircler>();
        Dictionary<string, float> factors = new Dictionary<string, float> { ["Size/Standard"] = 1, ["Size/Big"] = 1.3525f, ["Size/Huge"] = 1.75f, ["Size/Tiny"] = 0.55f, ["Size/Small"] = 0.75f };
        GlobalData.setPlayers(new List<PlayerData>());
        float practiceZoom = 0;
        for (int i = 0; i < sizes.optionLocalizations.Count; i++)
        {
            sizes.selectOptionByIndex(i);
            GlobalData.GameMode = GameMode.ArenaPlay;
            GlobalData.setupDataForGame();
            Assert.Equal(GlobalData.arenaMinimalMapZoom * factors[sizes.optionLocalizations[i].Term], GlobalData.getMapZoom(), 3);
            GlobalData.GameMode = GameMode.ArenaPractice;
            GlobalData.setupDataForGame();
            practiceZoom = i == 0 ? GlobalData.getMapZoom() : practiceZoom;
            Assert.Equal(practiceZoom, GlobalData.getMapZoom());
        }
        sizes.selectOptionByIndex(0);
        GlobalData.GameMode = GameMode.ArenaPlay;
    }
}

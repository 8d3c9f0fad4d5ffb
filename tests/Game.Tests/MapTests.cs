using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    static string ToMapSelection(string modeKey)
    {
        Player.ToMainMenu();
        return Player.Do(modeKey, "key Return", "run 60", "key Return", "run 60", "key UpArrow");
    }

    [Fact]
    public void BrowsedMapIsTheOneSetUpForTheGame()
    {
        ToMapSelection("run 1");
        Assert.Contains("map shown: Cross,", Player.Do("key RightArrow", "run 30", "show"));
        Assert.Contains("map shown: Random Map,", Player.Do("key LeftArrow", "key LeftArrow", "run 30", "show"));
        Assert.Contains("map shown: Ring,", Player.Do("key RightArrow", "key RightArrow", "key RightArrow", "run 30", "show"));
        Player.Do("key DownArrow", "key Return", "run 60", "key A", "key L", "run 30", "key Return", "run 90", "key Return", "run 60");
        Assert.Equal("Ring", GlobalData.getChosenMapIdentifier());
        Map active = MapManager.Instance.allMaps.Single(m => m.gameObject.activeSelf);
        Assert.Equal("Ring", active.nameIdentifier);
        Assert.Equal(GlobalData.getMapZoom(), active.transform.localScale.x);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // never the "random" entry itself, never one of the last maps
    [Fact]
    public void RandomPicksARealMapOtherThanTheLastOnes()
    {
        ToMapSelection("run 1");
        Player.Do("key LeftArrow", "run 30", "key DownArrow", "key Return", "run 60", "key A", "key L", "run 30", "key Return", "run 90");
        string map = GlobalData.getChosenMapIdentifier();
        Assert.NotEqual("Random", map);
        MapManager copy = MainMenuController.Instance.mapPresenter.MapManagerCopy;
        System.Collections.Generic.List<string> last = new System.Collections.Generic.List<string> { map };
        for (int i = 0; i < 20; i++)
        {
            map = copy.getRandomMapIdentifier(map);
            Assert.NotEqual("Random", map);
            Assert.DoesNotContain(map, last.Skip(last.Count - 4));
            last.Add(map);
        }
    }

    [Fact]
    public void PracticeScoreTablesShowTheRecordsOfTheMapShown()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("practice_Arena_score_0_players_on_Classic", 17);
        PlayerPrefs.SetInt("practice_Arena_score_2_players_on_Classic", 30);
        PlayerPrefs.SetInt("practice_Arena_score_0_players_on_Cross", 5);
        ToMapSelection("key DownArrow");
        Assert.Contains("records: 1:17, 3:30", Player.Do("show"));
        Assert.Contains("records: 1:5\n", Player.Do("key RightArrow", "run 30", "show").Replace("\r", ""));
        PlayerPrefs.DeleteAll();
    }
}

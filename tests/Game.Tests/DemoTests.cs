using System.Linq;
using UnityEngine;
using Xunit;

public class DemoTests
{
    static string[] AvatarLines(int times, int frames)
    {
        return Enumerable.Range(0, times).Select(i => Player.Do("run " + frames, "show").Split('\n').First(l => l.StartsWith("avatars:"))).ToArray();
    }

    // no Quit; C keeps the round circling until pressed again; with no key pressed the avatar still turns,
    // and it dies only once K allows it
    [Fact]
    public void ADemoPracticeSeesSimulatedPressesAndNoDeath()
    {
        Player.Start(demo: true);
        Player.Do("key Return", "run 150", "key DownArrow", "key Return", "run 60", "key Return", "run 60", "key Return", "run 60", "key A", "run 30", "key Return", "run 120");
        Assert.False(MainMenuController.Instance.Main_Quit_Button.activeSelf);
        string shown = Player.Do("key C", "key Return", "run 400", "show");
        Assert.Contains("state: respawning", shown);
        Assert.Contains("avatars: Red inCircle", shown);
        Assert.Contains("state: running", Player.Do("key C", "run 30", "show"));
        string[] seen = AvatarLines(20, 60);
        Assert.Contains(seen, l => l.Contains("Red orbiting"));
        Assert.DoesNotContain(seen, l => l.Contains("Red dying") || l.Contains("Red out"));
        // a droplet a black avatar has taken is friendly to the player only while dying is blocked
        PlayerAvatarScript red = UniversalGameController.Instance.playerAvatars[0];
        InkDroppletScript taken = null;
        for (int i = 0; i < 60 && taken == null; i++)
        {
            Engine.Step(60);
            taken = Engine.AllObjects.SelectMany(g => g.GetComponents<InkDroppletScript>()).FirstOrDefault(d => d.gameObject.activeInHierarchy && d.inkState == InkDroppletScript.InkState.hostile && d.getOwner() != red);
        }
        Assert.True(taken.isFriendly(red));
        Assert.DoesNotContain("Red dying", Player.Do("show"));
        Player.Do("key K");
        Assert.False(taken.isFriendly(red));
        Player.Do("key K");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // after a demo game with touch players, player select must not get simulated touches
    [Fact]
    public void PlayerSelectAfterADemoGameTakesNoSimulatedTouches()
    {
        Player.Start(demo: true);
        Player.Do("key Return", "run 150", "key Return", "run 60", "key Return", "run 60", "key Return", "run 60", "touch TouchButton1", "run 10", "touch TouchButton7", "run 30");
        Player.Do("touch PlayerSelect_StartGame_Button", "run 120", "touch DescripionLoading_Start_Button", "run 600");
        Player.Do("key Escape", "run 60", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key Return", "run 200", "key Return", "run 60", "key Return", "run 60");
        string shown = Player.Do("run 600", "show");
        Assert.Contains("screen: PlayerSelectScreenParent", shown);
        Assert.Contains("joined: Red Touch, Blue Touch,", shown);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}

using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingScreenGivesWayToTheMainMenuOnReturn()
    {
        Assert.Contains("screen: LoadingScreen", Player.Start() + Player.Do("show"));
        string shown = Player.Do("key Return", "run 150", "show");
        Assert.Contains("screen: FirstScreenParent", shown);
        Assert.Contains("guardian: FirstScreenGuardian active", shown);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}

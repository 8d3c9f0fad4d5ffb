using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameplayRulesTests
{
    static UniversalGameController Game
    {
        get { return UniversalGameController.Instance; }
    }

    // Arena play with one player for each key, run until the avatars have left the circle
    static List<PlayerAvatarScript> Running(params string[] keys)
    {
        Player.StartGame(0, keys);
        RunWhile(() => Game.gamestate != UniversalGameController.Gamestate.running);
        return GlobalData.getPlayers().Select(p => p.Avatar).ToList();
    }

    static void RunWhile(System.Func<bool> condition)
    {
        for (int i = 0; i < 3000 && condition(); i++)
        {
            Player.Do("run 1");
        }
    }

    static void MoveOnto(InkDroppletScript droplet, Vector3 position)
    {
        droplet.transform.position = new Vector3(position.x, position.y, droplet.transform.position.z);
    }

    // the pool hands out its inactive objects reset, takes them back, grows by one when all are out, and switches all off
    [Fact]
    public void PoolHandsOutTakesBackAndGrows()
    {
        Player.ToMainMenu();
        PrefabManager<BlastScript> pool = GlobalPrefabManager.getBlastManager();
        List<BlastScript> given = Enumerable.Range(0, 20).Select(i => pool.getInactiveObjectScript()).ToList();
        Assert.Equal(20, given.Distinct().Count());
        Assert.All(given, b => Assert.True(b.gameObject.activeSelf && b.blastState == BlastScript.BlastState.appearing));
        Assert.Equal(given, pool.GetActiveObjects());
        BlastScript extra = pool.getInactiveObjectScript();
        Assert.DoesNotContain(extra, given);
        Assert.Equal(21, Engine.AllObjects.Count(g => g.GetComponent<BlastScript>() != null && g.transform.parent != null));

        given[3].blastState = BlastScript.BlastState.fadingOut;
        given[3].deactivateObject();
        Assert.False(given[3].gameObject.activeSelf || pool.GetActiveObjects().Contains(given[3]));
        Assert.Same(given[3], pool.getInactiveObjectScript());
        Assert.Equal(BlastScript.BlastState.appearing, given[3].blastState);
        pool.deactivateAllObjects();
        Assert.Empty(pool.GetActiveObjects());
        Assert.All(given, b => Assert.False(b.gameObject.activeSelf));
        typeof(GlobalPrefabManager).GetField("currentNumberOfBlasts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 20);
    }

    // in the circle a press does nothing; released, the body flies straight, a press lets it orbit, the next flies on,
    // and two quick presses dodge on the course it had before the orbit; the other body is not touched by it
    [Fact]
    public void ReleasedBodyFliesStraightAndItsButtonTurnsIt()
    {
        Player.StartGame(0, "A", "L");
        Player.Do("run 60");
        RunWhile(() => Game.gamestate != UniversalGameController.Gamestate.respawning);
        Assert.Contains("Red inCircle", Player.Do("run 30", "key A", "show"));
        RunWhile(() => Game.gamestate != UniversalGameController.Gamestate.running);
        PlayerBody red = GlobalData.getPlayers()[0].Avatar.playerBody, blue = GlobalData.getPlayers()[1].Avatar.playerBody;
        Rigidbody body = red.GetComponent<Rigidbody>();
        Vector3 from = red.transform.position, course = body.velocity;
        Player.Do("run 6");
        Assert.Equal(300f, course.magnitude, 1);
        Assert.True(Vector3.Dot((red.transform.position - from).normalized, course.normalized) > 0.999f);

        Player.Do("key A", "run 30");
        Assert.True(red.IsGrinding());
        Assert.True(Vector3.Dot(body.velocity.normalized, course.normalized) < 0);
        Player.Do("key A");
        course = body.velocity;
        Player.Do("run 6");
        Assert.False(red.IsGrinding() || red.GetPlayerDodgedDuringThisGame());
        Assert.True(Vector3.Dot(body.velocity.normalized, course.normalized) > 0.999f);

        Player.Do("run 30", "key A", "key A");
        Assert.True(red.GetPlayerDodgedDuringThisGame() && !red.IsGrinding());
        Assert.True(Vector3.Dot(body.velocity.normalized, course.normalized) > 0.999f);
        Assert.False(blue.IsGrinding() || blue.GetPlayerTriedToControlDuringThisGame());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // two hostile droplets of the first avatar to own three on another body at once, and one more while it fades, are one
    // death for the game controller; a white droplet a blast gives its owner's colour kills the next, again once
    [Fact]
    public void AKillingDropletOrBlastReportsTheDeathOnce()
    {
        List<PlayerAvatarScript> avatars = Running("A", "B", "C");
        PrefabManager<InkDroppletScript> droplets = GlobalPrefabManager.getInkDroppletManager();
        List<InkDroppletScript> redOnes = null;
        RunWhile(() => (redOnes = droplets.GetActiveObjects().Where(d => d.inkState == InkDroppletScript.InkState.hostile).GroupBy(d => d.getOwner()).Select(g => g.ToList()).FirstOrDefault(g => g.Count >= 3)) == null);
        PlayerAvatarScript red = redOnes[0].getOwner(), blue = avatars.First(a => a != red), green = avatars.Last(a => a != red);
        Assert.Equal(3, Game.PlayersLeftAlive());
        MoveOnto(redOnes[0], blue.playerBody.transform.position);
        MoveOnto(redOnes[1], blue.playerBody.transform.position);
        Player.Do("run 3");
        Assert.Equal((2, red), (Game.PlayersLeftAlive(), blue.Killer));
        MoveOnto(redOnes[2], blue.playerBody.transform.position);
        Player.Do("run 3");
        Assert.Equal(2, Game.PlayersLeftAlive());

        BlastScript blast = GlobalPrefabManager.getBlastManager().getInactiveObjectScript();
        blast.startBlast(red, Vector3.zero, false);
        RunWhile(() => blast.blastState != BlastScript.BlastState.expandingAndFlashing);
        InkDroppletScript white = droplets.GetActiveObjects().First(d => d.inkState == InkDroppletScript.InkState.notActivated);
        MoveOnto(white, blast.transform.position);
        Player.Do("run 3");
        Assert.Same(red, white.getOwner());
        RunWhile(() => white.inkState != InkDroppletScript.InkState.hostile);
        MoveOnto(white, green.playerBody.transform.position);
        Player.Do("run 3");
        Assert.Equal((1, red), (Game.PlayersLeftAlive(), green.Killer));
        MoveOnto(white, green.playerBody.transform.position);
        Player.Do("run 3");
        Assert.Equal(1, Game.PlayersLeftAlive());
        Assert.Equal(0, Engine.ExceptionCount);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuClassesTests
{
    // from the main menu through the mode and map screens to the player-select screen
    static string ToPlayerSelect(params string[] toMode)
    {
        Player.ToMainMenu();
        Player.Do(toMode);
        return Player.Do("key Return", "run 60", "key Return", "run 100", "show");
    }

    static string StartMatch(params string[] presses)
    {
        return Player.Do(presses) + Player.Do("run 10", "key Return", "run 100", "show");
    }

    static bool Pressed(PlayerData player, KeyCode key)
    {
        return player.Input.equalInput(new KeyboardInput(key));
    }

    // a press joins, the same press again leaves; play needs two players, and they are handed on with their own colours
    [Fact]
    public void SamePressLeavesAndPlayNeedsTwoPlayers()
    {
        Assert.Contains("screen: PlayerSelectScreenParent", ToPlayerSelect("key Return", "run 60"));
        Assert.Contains("screen: PlayerSelectScreenParent", StartMatch("key A", "key A", "key B"));
        Assert.Contains("screen: DescriptionLoadingScreenParent", StartMatch("key C"));
        List<PlayerData> players = GlobalData.getPlayers();
        Assert.Equal(2, players.Count);
        Assert.True(Pressed(players[0], KeyCode.B) && Pressed(players[1], KeyCode.C));
        Assert.NotEqual(players[0].Color.ID, players[1].Color.ID);
        Assert.All(players, p => Assert.Same(GlobalData.Team1, p.Team));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void PracticeStartsWithOnePlayer()
    {
        ToPlayerSelect("key DownArrow", "key Return", "run 60");
        Assert.Contains("screen: DescriptionLoadingScreenParent", StartMatch("key A"));
        Assert.Equal(GameMode.ArenaPractice, GlobalData.GameMode);
        Assert.True(Pressed(GlobalData.getPlayers().Single(), KeyCode.A));
    }

    // in a team mode the players join the two teams in turn
    [Fact]
    public void TeamModeDealsThePlayersToTwoTeams()
    {
        ToPlayerSelect("key Return", "run 60", "key DownArrow", "key DownArrow");
        Assert.Contains("mode: RainPlay", StartMatch("key A", "key B", "key C"));
        List<PlayerData> team1 = GlobalData.Team1.getMembers(), team2 = GlobalData.Team2.getMembers();
        Assert.True(team1.Count == 2 && Pressed(team1[0], KeyCode.A) && Pressed(team1[1], KeyCode.C));
        Assert.True(Pressed(team2.Single(), KeyCode.B) && team2[0].Team.sameTeam(Teams.team2));
        Assert.Equal(3, GlobalData.getPlayers().Count);
    }

    // the volume spinners reach the sound manager, and the saved volumes reach it again on the next start
    [Fact]
    public void VolumeSpinnersSetTheSoundManagerVolumes()
    {
        PlayerPrefs.DeleteAll();
        Player.ToMainMenu();
        float fullMusic = SoundManager.GetVolumeMusic();
        Assert.Contains("guardian: OptionsMainGuardian active, focus: MusicVolumeSpinner", Player.Do("key DownArrow", "key DownArrow", "key Return", "run 60", "key DownArrow", "show"));
        Player.Do("key LeftArrow", "key DownArrow", "key LeftArrow", "key LeftArrow");
        Assert.Equal(0.9f * fullMusic, SoundManager.GetVolumeMusic(), 4);
        Assert.Equal(0.8f, SoundManager.GetVolumeSFX(), 4);
        Player.ToMainMenu();
        Assert.Equal(0.9f * fullMusic, SoundManager.GetVolumeMusic(), 4);
        Assert.Equal(0.8f, SoundManager.GetVolumeSFX(), 4);
        PlayerPrefs.DeleteAll();
    }

    // the event comes once, when a slide in has ended, and once more when the slide out has switched the object off
    [Fact]
    public void SlideRaisesItsEventOnceAtTheEnd()
    {
        Engine.Reset();
        MoveInPlaceWithCurve mover = new GameObject("mover").AddComponent<MoveInPlaceWithCurve>();
        mover.invisiblePosition = new Vector3(0, -600, 0);
        mover.movementCurve = AnimationCurve.Linear(0, 0, 1, 1);
        int stops = 0;
        mover.MovementStoppedEventHandler += () => stops++;
        mover.moveToVisiblePosition(0.1f);
        Slide(mover, 30);
        Assert.Equal(0, stops);
        Slide(mover, 30);
        Assert.Equal((1, Vector3.zero), (stops, mover.transform.localPosition));
        mover.moveToInvisiblePosition();
        Slide(mover, 40);
        Assert.Equal(2, stops);
        Assert.False(mover.gameObject.activeSelf);
    }

    static void Slide(MoveInPlaceWithCurve mover, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            mover.CustomUpdate();
        }
    }
}

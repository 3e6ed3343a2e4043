/*
 * Checks single rules: score ranking in SaveStats, volume clamping and song persistence in
 * GameOptions, and the click-rate tiers of ButtonMashHandler. It also covers costume and track
 * navigation and the time window of the Hi-Score Challenge. Through Playing, each test starts from
 * a fresh boot with an empty prefs file. Some tests call the static APIs directly, while others
 * play through Host commands.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static SaveStats;

public class RuleTests : Playing
{
    [Fact]
    public void RecordStat_KeepsTheTopThreeOfEachModeShiftingDownAndIgnoringTies()
    {
        // A new best pushes older scores down. A score equal to one already stored is not
        // recorded. Each mode keeps its own three, so HiScore stays at zeros.
        Assert.Equal(StatRecordResult.TopScore, RecordStat(100, Mode.Endless));
        Assert.Equal(StatRecordResult.TopScore, RecordStat(300, Mode.Endless));
        Assert.Equal(StatRecordResult.SecondBest, RecordStat(200, Mode.Endless));
        Assert.Equal(new[] { 300, 200, 100 }, GetTopScores(Mode.Endless));
        Assert.Equal(StatRecordResult.NotHighScore, RecordStat(300, Mode.Endless));
        Assert.Equal(StatRecordResult.NotHighScore, RecordStat(200, Mode.Endless));
        Assert.Equal(StatRecordResult.ThirdBest, RecordStat(150, Mode.Endless));
        Assert.Equal(StatRecordResult.NotHighScore, RecordStat(150, Mode.Endless));
        Assert.Equal(StatRecordResult.NotHighScore, RecordStat(50, Mode.Endless));
        Assert.Equal(new[] { 300, 200, 150 }, GetTopScores(Mode.Endless));
        Assert.Equal(new[] { 0, 0, 0 }, GetTopScores(Mode.HiScore));
    }

    [Fact]
    public void GameOptions_ClampsTheVolumesAndReadsBackTheSavedSong()
    {
        // Out-of-range slider values clamp to 1 and 0. Left moves the track to the original theme,
        // and Save keeps that choice, so after a fresh boot both the track text and
        // GetSongTypePref read Old.
        Do("wait 0.1", "click Options", "slide Music 1.5", "slide SFX -1", "wait 0.1", "click Left", "click Save");
        Assert.Equal(1f, GameOptions.Music);
        Assert.Equal(0f, GameOptions.SFX);
        Host.Boot(Prefs);
        Do("wait 0.1", "click Options", "wait 0.1");
        Assert.Equal("Hi-Score Boi Theme", Text("TrackText"));
        Assert.Equal(GameOptions.MenuSongType.Old, Obj("Options").GetComponent<GameOptions>().GetSongTypePref());
    }

    [Fact]
    public void ButtonMash_TheClicksOfTheLastSecondPickTheTier()
    {
        var fired = new List<string>();
        void Listen(UnityEvent tier, string name) => tier.AddListener(() => fired.Add(name));
        Listen(ButtonMashHandler.SmallEffect, "S");
        Listen(ButtonMashHandler.SmallMediumEffect, "SM");
        Listen(ButtonMashHandler.MediumEffect, "M");
        Listen(ButtonMashHandler.MediumLargeEffect, "ML");
        Listen(ButtonMashHandler.LargeEffect, "L");
        Listen(ButtonMashHandler.MaxEffect, "Max");
        // Stepping 1.1 s first empties the last-second window; each click's tier is then read
        // right away.
        Engine.Step(1.1f);
        for (int i = 0; i < 12; i++)
        {
            ButtonMashHandler.TrackClick();
            ButtonMashHandler.HandleClickEffects();
        }
        Engine.Step(1.1f);
        ButtonMashHandler.TrackClick();
        ButtonMashHandler.HandleClickEffects();
        // Tiers climb with the clicks counted in the last second. Clicks 1 to 3 are Small, then
        // come two each of SmallMedium, Medium, MediumLarge and Large, and the 12th is Max. After
        // another 1.1 s, a lone click is Small again.
        Assert.Equal(new[] { "S", "S", "S", "SM", "SM", "M", "M", "ML", "ML", "L", "L", "Max", "S" }, fired);
    }

    [Fact]
    public void CostumeSelect_NavigationSkipsLockedCostumesAndLoops()
    {
        Do("wait 0.1", "click Play", "click Select", "wait 5.2", "click Costumes");
        // With no score recorded, Boi Gold's 5000 unlock is unmet and its button is not
        // interactable. Moving down from Boi Default therefore skips it, and the selection wraps
        // from Cat Hat back to Boi Default in either direction.
        Assert.False(Host.Find<UnityEngine.UI.Button>("Boi Gold").interactable);
        Do("action Navigate 0 -1");
        Assert.Equal("Cat Hat", Selected);
        Do("action Navigate 0 -1");
        Assert.Equal("Boi Default", Selected);
        Do("action Navigate 0 1");
        Assert.Equal("Cat Hat", Selected);
        Do("axis Vertical 1", "axis Vertical 0");
        Assert.Equal("Boi Default", Selected);
    }

    [Fact]
    public void TrackSelect_LeftAndRightChangeTheTrackOnlyOnItsRow()
    {
        // Right input changes the track only while the track row is selected. After stepping off
        // the row it does nothing, and after returning, left picks the original theme.
        Do("wait 0.1", "click Options", "wait 0.1", "action Navigate 1 0", "axis Horizontal 1", "axis Horizontal 0");
        Assert.Equal("Hi-Score Boi Theme (Remix)", Text("TrackText"));
        Do("action Navigate 0 1", "action Navigate 1 0");
        Assert.Equal("Hi-Score Boi Theme (Remix)", Text("TrackText"));
        Do("action Navigate 0 -1", "action Navigate 0 -1", "action Navigate 0 -1", "axis Horizontal -1", "axis Horizontal 0");
        Assert.Equal("Hi-Score Boi Theme", Text("TrackText"));
    }

    [Fact]
    public void HiScoreChallenge_IgnoresClicksOutsideItsSixtySecondsAndRefusesPauseAfterTheEnd()
    {
        StartHiScore();
        // A click before the countdown ends scores nothing. One click inside the 60 s counts, but
        // after the end a further click and a pause change neither the score nor the paused state.
        Do("action Click", "wait 3.8");
        Assert.Equal(0, gameManager.currentScore);
        Do("wait 0.3", "action Click", "wait 60", "action Click", "action Pause", "wait 0.5");
        Assert.Equal(100, gameManager.currentScore);
        Assert.False(gameManager.paused);
        // From game over, Reload brings back a fresh start panel, and the 100 has been recorded as
        // the top challenge score.
        Do("click Reload", "wait 1.2", "click Reload", "wait 0.1");
        Assert.Equal(100, GetTopScores(Mode.HiScore)[0]);
        Assert.True(Active("StartPanel"));
    }
}

/*
 * Drives the whole game through Host's typed commands and checks scenes, objects and saved scores
 * end to end. The abstract Playing base does three things in its constructor: it deletes the
 * shared prefs file, captures console output into Log, and boots the host. So every test begins
 * with no saved data. Tests that call Host.Boot again keep the file, to check what persisted.
 * Because the prefs path and the console are shared, parallel runs are switched off for the
 * assembly. Helpers look objects up by name in Engine.objects and read their text, their activity
 * and the selected UI object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, with its own prefs file, and plays it through the example's typed commands.</summary>
public abstract class Playing
{
    /// <summary>
    /// One fixed path in the temp folder serves every test, and each constructor deletes it, which
    /// is why the tests must run one at a time.
    /// </summary>
    protected static readonly string Prefs = Path.Combine(Path.GetTempPath(), "hiscoreboi-tests-prefs.txt");
    /// <summary>
    /// Collects everything written to the console once the constructor redirects it, such as the
    /// achievement messages.
    /// </summary>
    protected readonly StringWriter Log = new StringWriter();

    protected Playing()
    {
        // Deleting first means the boot below finds no saved scores or options. Redirecting before
        // booting lets boot-time output land in Log too.
        File.Delete(Prefs);
        Console.SetOut(Log);
        Host.Boot(Prefs);
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Host.Do(command);
    }

    /// <summary>
    /// The 5.2 s wait outlasts the loading screen, which another test shows ends between 4.9 and
    /// 5.1 s after Select. The click starts the round, and the last wait lets 1.1 s pass before the
    /// test goes on.
    /// </summary>
    protected static void StartEndless() => Do("wait 0.1", "click Play", "click Select", "wait 5.2", "action Click", "wait 1.1");
    /// <summary>
    /// Same as StartEndless, except that pressing and releasing Vertical -1 first moves the mode
    /// picker to Hi-Score Challenge.
    /// </summary>
    protected static void StartHiScore() => Do("wait 0.1", "click Play", "axis Vertical -1", "axis Vertical 0", "click Select", "wait 5.2", "action Click", "wait 1.1");
    protected static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// First throws if no object has the name; with duplicate names, the earliest in Engine.objects
    /// wins.
    /// </summary>
    protected static GameObject Obj(string name) => Engine.objects.First(g => g.name == name);
    /// <summary>
    /// True only if some object of that name is active in the hierarchy, so a child under an
    /// inactive parent counts as hidden.
    /// </summary>
    protected static bool Active(string name) => Engine.objects.Any(g => g.name == name && g.activeInHierarchy);
    protected static string Text(string name) => Obj(name).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Name of the object the EventSystem currently has selected.
    /// </summary>
    protected static string Selected => EventSystem.current.currentSelectedGameObject.name;
}

public class GameplayTests : Playing
{
    [Fact]
    public void Start_BootsIntoTheMainMenuWithItsMusic()
    {
        Do("wait 0.1");
        Assert.Equal("MainMenu", Scene);
        Assert.True(Active("MainPanel"));
        Assert.True(Obj("MainMenuSound").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void MainMenu_PicksAModeAndLoadsItsSceneAfterTheLoadingScreen()
    {
        // Back on the mode panel returns to MainPanel.
        Do("wait 0.1", "click Play", "click Back", "wait 0.1");
        Assert.True(Active("MainPanel"));
        Do("click Play", "axis Vertical -1", "axis Vertical 0");
        Assert.Equal("Hi-Score Challenge", Text("ModeText"));
        // Loading takes longer than 4.9 s and at most 5.1 s after Select.
        Do("click Select", "wait 4.9");
        Assert.Equal("HiScoreLoading", Scene);
        Do("wait 0.2");
        Assert.Equal("HiScore", Scene);
    }

    [Fact]
    public void MainMenu_HighScoresCreditsAndQuit()
    {
        Do("wait 0.1", "click High Scores");
        Assert.Equal("HighScores", Scene);
        Do("key Escape", "wait 0.1", "click Credits");
        Assert.Equal("Credits", Scene);
        // Back leaves Credits for the menu. Q there sets Engine.quit while the active scene stays
        // MainMenu.
        Do("button Back", "wait 0.1", "key Q");
        Assert.Equal("MainMenu", Scene);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Endless_ClicksScoreFlashAndLogAchievements()
    {
        StartEndless();
        Assert.True(gameManager.started);
        Assert.False(Active("StartPanel"));
        // Ten clicks give 1000, so each click is worth 100 here, and reaching 1000 logs the
        // Warming Up achievement.
        for (int i = 0; i < 10; i++)
            Do("action Click");
        Assert.Equal("1000", Text("Counter"));
        Assert.True(Obj("Flash").GetComponent<SpriteRenderer>().enabled);
        Assert.True(Obj("Particles").GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("Achievement triggered at score: 1000: Warming Up", Log.ToString());
        Assert.Equal(SaveStats.Mode.Endless, gameManager.currentGameMode);
        // Half a second is past the 0.35 s end of the flash curve, by which point the flash sprite
        // is off again.
        Do("wait 0.5");
        Assert.False(Obj("Flash").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ButtonMash_TheClickRateSpawnsItsTierAndEachEffectGoesAfterHalfASecond()
    {
        StartEndless();
        Do("action Click");
        // A single click after a quiet second spawns only the Small tier, and its clone is gone
        // 1.1 s later.
        Assert.Equal(new[] { "Small(Clone)" }, Clones());
        Do("wait 1.1");
        Assert.Empty(Clones());
        // Twelve quick clicks reach the High tier, whose clone sits under Spot3. All clones are
        // gone 0.6 s after the last click.
        for (int i = 0; i < 12; i++)
            Do("action Click");
        Assert.Contains("High(Clone)", Clones());
        Assert.True(Obj("Spot3").transform.childCount > 0);
        Do("wait 0.6");
        Assert.Empty(Clones());
    }

    static string[] Clones() => Engine.objects.Where(g => g.name.EndsWith("(Clone)")).Select(g => g.name).ToArray();

    [Fact]
    public void Pause_ByInputResumeByButtonAndRestartRecordsTheScore()
    {
        StartEndless();
        // One click (100 points), then Pause. Restart reloads Infinite unstarted, and the 100 has
        // been recorded as the top endless score.
        Do("action Click", "action Pause", "wait 0.5");
        Assert.True(gameManager.paused);
        Assert.True(Active("PauseMenu"));
        Do("click Resume", "wait 0.5");
        Assert.False(gameManager.paused);
        Assert.False(Active("PauseMenu"));
        Do("action Pause", "wait 0.5", "click Restart", "wait 0.1");
        Assert.Equal("Infinite", Scene);
        Assert.False(gameManager.started);
        Assert.Equal(100, SaveStats.GetTopScores(SaveStats.Mode.Endless)[0]);
    }

    [Fact]
    public void Credits_TriangleSlidesThemInPauseOutAndBackReturnsToTheMenu()
    {
        // Triangle is pressed before the round starts. Pause closes the credits, and Back on the
        // start panel returns to the menu.
        Do("wait 0.1", "click Play", "click Select", "wait 5.2", "action Triangle", "wait 0.5");
        Assert.True(gameManager.credits);
        Assert.True(Active("CreditsPanel"));
        Do("action Pause", "wait 0.5");
        Assert.False(gameManager.credits);
        Assert.False(Active("CreditsPanel"));
        Do("click Back", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void HiScoreChallenge_CountsSixtySecondsOfClicksAndRecordsTheFinalScore()
    {
        StartHiScore();
        // The 4.2 s wait covers the challenge countdown. Two clicks make 200, and 60 s later the
        // game-over text shows that score.
        Do("wait 4.2", "action Click", "action Click", "wait 60");
        Assert.Equal("FINAL SCORE\n200", Text("EndScore"));
        Do("wait 1.2", "click Back", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(200, SaveStats.GetTopScores(SaveStats.Mode.HiScore)[0]);
    }

    [Fact]
    public void HighScores_QuittingWhilePausedRecordsTheScoreShownInTheNextRun()
    {
        StartEndless();
        // Three clicks make 300, and quitting with Q from the pause menu records it. Booting again
        // on the same, undeleted prefs file shows 300 as the top endless score, while the empty
        // challenge column shows 0.
        Do("action Click", "action Click", "action Click", "action Pause", "wait 0.5", "key Q");
        Assert.True(Engine.quit);
        Host.Boot(Prefs);
        Do("wait 0.1", "click High Scores", "wait 0.1");
        Assert.Equal("1. 300", Text("Endless1"));
        Assert.Equal("1. 0", Text("HiScore1"));
    }

    [Fact]
    public void Options_TheTrackRowChangesTheSongWhichIsSavedAndUsedAtTheNextMenuLoad()
    {
        // Slider values go straight to the menu's music and click sources.
        Do("wait 0.1", "click Options", "slide Music 0.4", "slide SFX 0.3");
        Assert.Equal(0.4f, Obj("MainMenuSound").GetComponent<AudioSource>().volume);
        Assert.Equal(0.3f, Obj("ClickSound").GetComponent<AudioSource>().volume);
        // After clicking Fullscreen, Windowed's check is on and Fullscreen's is off.
        Do("click Fullscreen");
        Assert.True(Obj("Windowed").GetComponentsInChildren<Image>()[0].enabled);
        Assert.False(Obj("Fullscreen").GetComponentsInChildren<Image>()[0].enabled);
        // Two downward steps reach the track row. A right step then picks the Menu song, which the
        // menu music source switches to at once.
        Do("action Navigate 0 -1", "action Navigate 0 -1", "action Navigate 1 0");
        Assert.Equal("Hi-Score Boi Menu", Text("TrackText"));
        Assert.Equal("Hi-Score Boi Menu", Obj("MainMenuSound").GetComponent<AudioSource>().clip.name);
        // Following the rows order, the next two downward steps reach Save and Back. Submitting
        // each one saves and then closes the options.
        Do("action Navigate 0 -1", "action Submit", "action Navigate 0 -1", "action Submit");
        Assert.False(GameOptions.isOpen);
        Host.Boot(Prefs);
        // After a fresh boot, a trip to High Scores and back reloads the menu with the saved song.
        // The saved volumes also reach the game scene's SFX and music sources.
        Do("wait 0.1", "click High Scores", "key Escape", "wait 0.1");
        Assert.Equal("Hi-Score Boi Menu", Obj("MainMenuSound").GetComponent<AudioSource>().clip.name);
        Do("click Play", "click Select", "wait 5.2");
        Assert.Equal(0.3f, Obj("Sfx1").GetComponent<AudioSource>().volume);
        Assert.Equal(0.4f, Obj("Music").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Costumes_ChosenForBoiOrCatWhileClicksAreHeldAndTheBounceMovesTheWornOne()
    {
        // Recording 5000 beforehand unlocks Boi Gold. Clicks while the costume menu is open do not
        // start the round. After choosing Cat Hat and then Boi Gold, Cat Hat replaces Cat and Boi
        // is hidden.
        SaveStats.RecordStat(5000, SaveStats.Mode.Endless);
        Do("wait 0.1", "click Play", "click Select", "wait 5.2", "click Costumes", "click Cat Hat", "click Boi Gold", "action Click", "wait 1.1");
        Assert.False(gameManager.started);
        Assert.False(Active("Cat"));
        Assert.True(Active("Cat Hat"));
        Assert.False(Active("Boi"));
        Do("click Close", "action Click", "wait 1.1");
        Assert.True(gameManager.started);
        float highest = 0;
        // Over 100 clicks, the bounce lifts the worn Boi Gold above y = 0 at least once.
        for (int i = 0; i < 100; i++)
        {
            Do("action Click");
            highest = Math.Max(highest, Obj("Boi Gold").transform.localPosition.y);
        }
        Assert.True(highest > 0);
    }

    [Fact]
    public void ControlIcons_SwitchWithTheControlScheme()
    {
        Do("wait 0.1", "click Play", "click Select", "wait 5.2");
        Assert.True(Active("KeyboardIcon"));
        Assert.False(Active("GamepadIcon"));
        // The gamepad icon appears once a click follows the scheme switch.
        Do("scheme Gamepad", "action Click");
        Assert.True(Active("GamepadIcon"));
        Assert.False(Active("KeyboardIcon"));
    }

    [Fact]
    public void SceneDressing_NormalMapAndTheDragonCatsFire()
    {
        Do("wait 0.1", "click Play", "click Select", "wait 5.2");
        Assert.True(Active("Map"));
        Assert.False(Active("EE Map"));
        Assert.False(Obj("Camera").GetComponent<PostProcessLayer>().enabled);
        var frames = new List<bool>();
        // 260 samples 0.05 s apart cover about 13 s; the checks below turn counts of samples into
        // seconds with Host.Frame.
        for (int i = 0; i < 260; i++)
        {
            Do("wait 0.05");
            frames.Add(Active("Fire(Clone)"));
        }
        int first = frames.IndexOf(true);
        // The fire first appears between 5.8 and 12.1 s in, and it stays for 0.55 to 0.7 s.
        Assert.InRange(first * Host.Frame, 5.8f, 12.1f);
        Assert.InRange(frames.Skip(first).TakeWhile(f => f).Count() * Host.Frame, 0.55f, 0.7f);
    }
}

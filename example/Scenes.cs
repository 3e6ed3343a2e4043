// The host's part: each scene's objects, tags and serialized fields, wired as the editor would wire them.
// Art and sound are blank placeholders: named objects and clips.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code. Each builder creates GameObjects, adds components and fills their
/// serialized fields by name, then wires buttons, events and input actions between them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Hands Engine.AddScene a name and a builder for each scene. The two loading scenes share
    /// LoadingScreen and differ only in sceneName, the scene they lead to: InfiniteLoading names
    /// Infinite and HiScoreLoading names HiScore. Infinite and HiScore share Game and differ only
    /// in its challenge flag.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Init", () => Add<Init>(Obj("Init")));
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("InfiniteLoading", () => Add<LoadingScreen>(Obj("Loading"), "sceneName", "Infinite"));
        Engine.AddScene("Infinite", () => Game(false));
        Engine.AddScene("HiScoreLoading", () => Add<LoadingScreen>(Obj("Loading"), "sceneName", "HiScore"));
        Engine.AddScene("HiScore", () => Game(true));
        Engine.AddScene("HighScores", HighScores);
        Engine.AddScene("Credits", () => Add<SingleScreenSceneHandler>(Obj("Credits")));
    }

    /// <summary>
    /// One Menu object carries the handler, the sound manager, the menu functions and the tagged
    /// audio sources. Under it sit three panels (main buttons, mode choice and options), which
    /// start hidden and are switched on and off by events and buttons.
    /// </summary>
    static void MainMenu()
    {
        var menu = Obj("Menu");
        var handler = Add<MainMenuHandler>(menu);
        Add<SoundManager>(menu);
        var functions = Add<MenuFunctions>(menu);
        // Each source object uses its first argument as both its name and its tag, and its clip
        // carries the track or sound name.
        Source("MainMenuSound", menu, "Hi-Score Boi Theme (Remix)");
        Source("NewSong", menu, "Hi-Score Boi Theme (Remix)");
        Source("OldSong", menu, "Hi-Score Boi Theme");
        Source("MenuSong", menu, "Hi-Score Boi Menu");
        Source("SelectionSound", menu, "select");
        Source("ClickSound", menu, "click");

        // The Play button calls RequestFurtherOptions, and the listener on OnRequestFurtherOptions
        // swaps MainPanel for ModePanel. MainPanel itself first appears through handler.OnStart.
        var main = Obj("MainPanel", menu, active: false);
        var modes = Obj("ModePanel", menu, active: false);
        // Options is tagged Options. The Options button only activates it, while GameOptions' open
        // and close events hide and show MainPanel.
        var options = Obj("Options", menu, "Options", false);
        handler.OnStart.AddListener(() => main.SetActive(true));
        handler.OnRequestFurtherOptions.AddListener(() => { main.SetActive(false); modes.SetActive(true); });
        Btn("Play", main, handler.RequestFurtherOptions);
        Btn("Options", main, () => options.SetActive(true));
        Btn("High Scores", main, functions.LoadHighScores);
        Btn("Credits", main, functions.LoadCredits);
        Btn("Quit", main, functions.Quit);

        // The Back button targets the FurtherOptions component that is added to ModePanel inside
        // the same call.
        Btn("Back", modes, Add<FurtherOptions>(modes).GoBack);
        // The mode picker's displayText starts as Endless. Its options run Endless, then Hi-Score
        // Challenge, and each DisplayObject carries the load call for its mode. The Select button
        // calls mode.Select.
        var mode = Add<CycleSelection>(Obj("Mode", modes), "displayText", Tmp("ModeText", modes, "Endless"), "options", new List<DisplayObject>
            { Display("Endless", modes, functions.LoadInfiniteLevel), Display("Hi-Score Challenge", modes, functions.LoadHiScoreChallenge) });
        Btn("Select", modes, mode.Select);

        // GameOptions receives both sliders through its musicSlider and sfxSlider fields, which
        // Set finds by name even when they are private.
        var game = Add<GameOptions>(options, "musicSlider", Add<Slider>(Obj("Music", options)), "sfxSlider", Add<Slider>(Obj("SFX", options)));
        game.OnOpenOptions.AddListener(() => main.SetActive(false));
        game.OnCloseOptions.AddListener(() => main.SetActive(true));
        // The two display-mode toggles reference each other through other, and each one gets a
        // child Image named Check as its checkbox.
        var windowed = Add<UIDoubleToggle>(Obj("Windowed", options));
        var fullscreen = Add<UIDoubleToggle>(Obj("Fullscreen", options));
        (windowed.other, windowed.checkbox) = (fullscreen, Add<Image>(Obj("Check", windowed.gameObject)));
        (fullscreen.other, fullscreen.checkbox) = (windowed, Add<Image>(Obj("Check", fullscreen.gameObject)));
        // Only Fullscreen's check starts enabled, so the pair begins with Fullscreen shown as
        // chosen.
        windowed.checkbox.enabled = false;

        // The track row is tagged TrackSelect. Its CycleSelection lists Theme, Remix and Menu in
        // that order, each entry calling the matching GameOptions song method, with useUpIndex off
        // and invokeImmediatly on.
        var track = Obj("TrackSelect", options, "TrackSelect");
        var cycle = Add<CycleSelection>(track, "useUpIndex", false, "invokeImmediatly", true, "displayText", Tmp("TrackText", track), "options", new List<DisplayObject>
            { Display("Hi-Score Boi Theme", track, game.UseOldSong), Display("Hi-Score Boi Theme (Remix)", track, game.UseNewSong), Display("Hi-Score Boi Menu", track, game.UseMenuSong) });
        Add<TrackSelect>(track, "selection", cycle);
        Add<Button>(track);
        // cycleSelection is assigned only now because the cycle's entries are built from game's
        // methods, so game has to exist first.
        Set(game, "cycleSelection", cycle);
        // The Left and Right arrows move the track cycle through its forced move methods.
        Arrow("Left", options, cycle.MoveLeftForce);
        Arrow("Right", options, cycle.MoveRightForce);
        var save = Btn<UISelectableButton>("Save", options, game.Save);
        var back = Btn<UISelectableButton>("Back", options, game.Back);
        // The rows list holds the five option rows in order: Windowed, Fullscreen, TrackSelect,
        // Save, Back.
        var list = Add<UISelectableListVersatile>(options, "rows", new List<GameObject> { windowed.gameObject, fullscreen.gameObject, track, save.gameObject, back.gameObject });
        var input = Add<PlayerInput>(options);
        // Navigate feeds both the row list and the track cycle, with listeners added in that
        // order. Submit activates the current row.
        On(input, "Navigate", list.HandleScroll, cycle.HandleScroll);
        On(input, "Submit", _ => list.ActivateCurrent());
    }

    /// <summary>
    /// Builds the play scene for both modes, and everything up to the challenge check is shared.
    /// The endless mode adds Endless and stops there. The challenge adds HiScoreChallenge, a
    /// game-over panel, and the events that turn input on and off around the challenge.
    /// </summary>
    static void Game(bool challenge)
    {
        var root = Obj("GameManager");
        var gm = root.AddComponent<gameManager>();
        var functions = Add<MenuFunctions>(root);
        var icon = Obj("ClickPrompt", root);
        // The click prompt holds a gamepad icon and a keyboard icon, both handed to
        // responsiveIcon.
        Add<responsiveIcon>(icon, "gamepadIcon", Obj("GamepadIcon", icon), "keyboardIcon", Obj("KeyboardIcon", icon));

        var start = Obj("StartPanel");
        Tmp("Prompt", start, "Press to start");
        Btn("Back", start, gm.BackEvent);
        Btn("Main Menu", start, gm.GoToMainMenu);
        Btn("Exit", start, gm.ExitGame);
        var progress = Obj("Progress");
        var pause = Obj("PauseMenu");
        Add<PauseMenu>(pause);
        Btn("Resume", pause, gm.Pause);
        Btn("Main Menu", pause, functions.TrackStatThenLoadMainMenu);
        Btn("Restart", pause, functions.TrackStatThenReloadScene);
        Btn("Exit", pause, functions.TrackStatThenExitApplication);
        Btn("Credits", pause, gm.LoadCredits);
        var credits = Obj("CreditsPanel");
        // ThemeTex is a public field, so it is assigned directly, unlike the fields set by name
        // further down.
        gm.ThemeTex = Add<Text>(Obj("Theme", credits));
        var tv = Obj("TV");
        var sounds = Obj("Sounds");

        var character = Obj("Character");
        var boi = Add<CostumeMesh>(Obj("Boi", character));
        var cat = Add<CostumeMesh>(Obj("Cat", character));
        // CostumeManager gets the two base meshes' objects as hiScoreBoi and meow. The extra
        // costume meshes below also sit under Character but start inactive.
        var manager = Add<CostumeManager>(character, "hiScoreBoi", boi.gameObject, "meow", cat.gameObject);
        // The costume menu starts hidden. The manager holds it as costumeMenuParent, and the
        // Costumes and Close buttons call the manager's show and hide methods.
        var select = Obj("CostumeSelect", active: false);
        Set(manager, "costumeMenuParent", select);
        var costumes = Add<CostumeSelectUI>(select);
        // Buttons are added in this order: Boi Default (Boi skin, unlock score 0), Boi Gold (Boi
        // skin, 5000) and Cat Hat (cat skin, 0).
        costumes.buttons.AddRange(new[] { Costume("Boi Default", select, boi, true, 0),
            Costume("Boi Gold", select, Add<CostumeMesh>(Obj("Boi Gold", character, active: false)), true, 5000),
            Costume("Cat Hat", select, Add<CostumeMesh>(Obj("Cat Hat", character, active: false)), false, 0) });
        Btn("Close", select, manager.HideCostumSelect);
        Btn("Costumes", Obj("CostumeMenu"), manager.ShowCostumeSelect);

        var input = Add<PlayerInput>(root);
        // The starting scheme name matches the first scheme in the action map built below.
        input.currentControlScheme = "Keyboard&Mouse";
        On(input, "Click", gm.clickEvent);
        On(input, "Pause", gm.pauseEvent);
        On(input, "Triangle", gm.triangleEvent);
        // Navigate and Submit drive the costume selector, alongside the Click, Pause and Triangle
        // actions that drive the game.
        On(input, "Navigate", costumes.HandleScroll);
        On(input, "Submit", _ => costumes.ActivateCurrent());
        // The map's two schemes are named Keyboard&Mouse and Gamepad. The second name is also
        // given to gm as gamepadName, and the map goes into the InputActionAsset assigned to
        // control.
        var map = new InputActionMap("Default") { controlSchemes = { new InputControlScheme("Keyboard&Mouse"), new InputControlScheme("Gamepad") } };
        // Kept in a local because gm receives it as OnGameStart, and the challenge branch later
        // adds StartChallenge to it.
        var onGameStart = new UnityEvent();
        // Curve takes time, value pairs. tvFlashIntensity goes from 1 at 0 s to 0 at 0.35 s. The
        // one bounce curve rises to 1 at 0.25 s and returns to 0 at 0.5 s, and easeInOut runs from
        // (0,0) to (1,1). flashColors blends white into cyan. Two SFX sources and one music source
        // each carry a SoundResponder of their type.
        Set(gm, "startCG", Add<CanvasGroup>(start), "startSnd", Clip("start"), "musicStartSnd", Clip("Hi-Score Boi Theme"),
            "pauseCG", Add<CanvasGroup>(pause), "pauseSnd", Clip("pause"), "unpauseSnd", Clip("unpause"),
            "creditsRT", credits.AddComponent<RectTransform>(), "creditsGO", credits,
            "flashColors", new Gradient { colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(new Color(0, 1, 1), 1) } },
            "tvPS", Add<ParticleSystem>(Obj("Particles", tv)), "tvFlashSR", Add<SpriteRenderer>(Obj("Flash", tv)), "tvLight", Add<Light>(Obj("Light", tv)),
            "tvFlashIntensity", Curve(0, 1, .35f, 0), "clickSnds", new[] { Clip("click1"), Clip("click2") },
            "charBounces", new[] { Curve(0, 0, .25f, 1, .5f, 0) }, "bounceSnds", new[] { Clip("boing") },
            "OnGameStart", onGameStart, "counterTXT", Tmp("Counter", progress), "progressRT", progress.AddComponent<RectTransform>(),
            "sndSrc", new[] { Sound("Sfx1", sounds, SoundResponder.SoundType.SFX), Sound("Sfx2", sounds, SoundResponder.SoundType.SFX) },
            "musicSrc", Sound("Music", sounds, SoundResponder.SoundType.Music),
            "playerInput", input, "control", new InputActionAsset { actionMaps = { map } }, "gamepadName", "Gamepad", "easeInOut", Curve(0, 0, 1, 1));
        // Two achievements, at scores 1000 and 10000.
        gm.achievements = new[] { new gameAchievement { score = 1000, title = "Warming Up" }, new gameAchievement { score = 10000, title = "Masher" } };

        var fx = Obj("TVFX");
        // Three children named Spot1 to Spot3 are created under TVFX and not kept in locals.
        for (int i = 1; i <= 3; i++)
            Obj("Spot" + i, fx);
        // Each effect tier list holds one object passed through Engine.Asset, and defaultPS is a
        // particle system on TVFX itself.
        Add<TVFXHandler>(fx, "defaultPS", Add<ParticleSystem>(fx), "SmallClickEffects", Prefabs("Small"), "SmallMediumClickEffects", Prefabs("SmallMedium"),
            "MediumClickEffects", Prefabs("Medium"), "MediumLargeClickEffects", Prefabs("MediumLarge"), "HighClickEffects", Prefabs("High"));

        var camera = Obj("Camera");
        Add<Camera>(camera);
        // The camera object gets a PostProcessLayer; its Camera component is handed to the
        // easter-egg loader below.
        Add<PostProcessLayer>(camera);
        // The IDText object carries the IDText tag.
        Add<TextMeshProUGUI>(Obj("IDText", tag: "IDText"));
        // EasterEggLoader gets a normal map that starts active and an alternate map that starts
        // inactive. It also gets the Boi object as normalHSB, an inactive Boi EE under Character
        // as its counterpart, and the camera.
        var egg = Add<EasterEggLoader>(Obj("EasterEgg"));
        (egg.normalMap, egg.eeMap, egg.normalHSB, egg.eeHSB, egg.postProcessCamera) =
            (Obj("Map"), Obj("EE Map", active: false), boi.gameObject, Obj("Boi EE", character, active: false), camera.GetComponent<Camera>());
        var dragon = Obj("DragonCat");
        // The dragon cat fires from a child transform and receives the Fire object, passed through
        // Engine.Asset, as fireParticle.
        Add<DragonCat>(dragon, "firePoint", Obj("FirePoint", dragon).transform, "fireParticle", Engine.Asset(new GameObject("Fire")));

        // Endless mode only adds Endless to the root and returns, so none of the challenge wiring
        // below exists in that scene.
        if (!challenge)
        {
            Add<Endless>(root);
            return;
        }
        // Input starts off in the challenge. StartChallenge listens on OnGameStart,
        // OnChallengeStart turns input on, and OnChallengeEnd turns it off again and shows the
        // inactive GameOver panel with its Back and Reload buttons.
        gm.allowInput = false;
        var over = Obj("GameOver", active: false);
        var gameOver = Add<GameOverSelection>(over);
        // The countdown text sits under Progress beside the counter, and the final-score text sits
        // under GameOver.
        var hiScore = Add<HiScoreChallenge>(root, "countdownMessageText", Tmp("Countdown", progress), "endScoreText", Tmp("EndScore", over));
        Btn("Back", over, gameOver.Back);
        Btn("Reload", over, gameOver.Reload);
        onGameStart.AddListener(hiScore.StartChallenge);
        hiScore.OnChallengeStart.AddListener(() => gm.SetAllowInput(true));
        hiScore.OnChallengeEnd.AddListener(() => { gm.SetAllowInput(false); over.SetActive(true); });
    }

    static void HighScores()
    {
        // Builds one column per game mode, named after the enum value. Each column has a
        // HighScoreLoader and three texts named mode plus rank, such as Endless1, Endless2 and
        // Endless3.
        var root = Obj("HighScores");
        Add<SingleScreenSceneHandler>(root);
        foreach (var mode in new[] { SaveStats.Mode.Endless, SaveStats.Mode.HiScore })
        {
            var column = Obj(mode.ToString(), root);
            Add<HighScoreLoader>(column, "GameMode", mode, "topScore", Tmp(mode + "1", column), "secondScore", Tmp(mode + "2", column), "thirdScore", Tmp(mode + "3", column));
        }
    }

    /// <summary>
    /// Creates a named object with the given tag and parents it. A null parent leaves it at the
    /// root through parent?.transform. The active state is set last.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds the component, fills its fields from the name, value pairs through Set, and returns it
    /// for further wiring.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    /// <summary>Sets serialized fields by name, as the inspector does: name, value, name, value...</summary>
    static void Set(object target, params object[] fields)
    {
        // Fields come in pairs: fields[i] is the name and fields[i + 1] is the value.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // Starts at the target's runtime type and climbs BaseType until some type declares the
            // field, because GetField with NonPublic does not return private fields declared on
            // base classes. If no type in the chain declares the name, t becomes null and the next
            // GetField call throws.
            for (var t = target.GetType(); field == null; t = t.BaseType)
                field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // The value is stored as given; a value of the wrong type makes SetValue throw an
            // ArgumentException.
            field.SetValue(target, fields[i + 1]);
        }
    }

    /// <summary>
    /// Plain Button version of the generic helper.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick) => Btn<Button>(name, parent, onClick);

    /// <summary>
    /// Generic so that callers can create UISelectableButton rows. The new object is named after
    /// the button, and its click runs onClick.
    /// </summary>
    static T Btn<T>(string name, GameObject parent, UnityAction onClick) where T : Button
    {
        var button = Add<T>(Obj(name, parent));
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Text objects start empty unless text is passed.
    /// </summary>
    static TextMeshProUGUI Tmp(string name, GameObject parent, string text = "")
    {
        var tmp = Add<TextMeshProUGUI>(Obj(name, parent));
        tmp.text = text;
        return tmp;
    }

    /// <summary>
    /// Creates a clip with no sample data, identified only by its name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The object's name and tag are the same string.
    /// </summary>
    static void Source(string tag, GameObject parent, string clip) => Add<AudioSource>(Obj(tag, parent, tag)).clip = Clip(clip);

    /// <summary>
    /// Pairs an AudioSource with a SoundResponder of the given type on one object, and returns the
    /// source.
    /// </summary>
    static AudioSource Sound(string name, GameObject parent, SoundResponder.SoundType type)
    {
        var source = Add<AudioSource>(Obj(name, parent));
        Add<SoundResponder>(source.gameObject).soundType = type;
        return source;
    }

    /// <summary>
    /// The object is named after its text, and action is added as a listener on the display's
    /// action event.
    /// </summary>
    static DisplayObject Display(string text, GameObject parent, UnityAction action)
    {
        var display = Add<DisplayObject>(Obj(text, parent));
        display.text = text;
        display.action.AddListener(action);
        return display;
    }

    /// <summary>
    /// Builds an arrow with an Image and a Button. A click calls arrow.HandleScroll, and the given
    /// scroll method listens on arrow.OnScroll.
    /// </summary>
    static void Arrow(string name, GameObject parent, UnityAction scroll)
    {
        var go = Obj(name, parent);
        Add<Image>(go);
        var arrow = Add<MenuSelectorArrow>(go);
        arrow.OnScroll.AddListener(scroll);
        Add<Button>(go).onClick.AddListener(arrow.HandleScroll);
    }

    /// <summary>
    /// Adds a Costume to the button's object with its mesh, skin flag and unlock score; the
    /// button's click calls that costume's Wear.
    /// </summary>
    static Button Costume(string name, GameObject parent, CostumeMesh mesh, bool hiScoreBoi, int unlockScore)
    {
        var button = Add<Button>(Obj(name, parent));
        button.onClick.AddListener(Add<Costume>(button.gameObject, "costumeMesh", mesh, "hiScoreBoiSkin", hiScoreBoi, "unlockScore", unlockScore).Wear);
        return button;
    }

    /// <summary>
    /// Stores a fresh event under the action name in actionEvents, so a later On call for the same
    /// action replaces the earlier event. Each call is then added as a listener, in argument order.
    /// </summary>
    static void On(PlayerInput input, string action, params UnityAction<InputAction.CallbackContext>[] calls)
    {
        var actionEvent = input.actionEvents[action] = new UnityEvent<InputAction.CallbackContext>();
        foreach (var call in calls)
            actionEvent.AddListener(call);
    }

    /// <summary>
    /// Reads the arguments as time, value pairs. With an odd count, integer division leaves the
    /// last number unused. For example, Curve(0, 1, .35f, 0) gives keys (0, 1) and (0.35, 0).
    /// </summary>
    static AnimationCurve Curve(params float[] timeValues) =>
        new AnimationCurve(Enumerable.Range(0, timeValues.Length / 2).Select(i => new Keyframe(timeValues[2 * i], timeValues[2 * i + 1])).ToArray());

    /// <summary>
    /// Wraps one named object, passed through Engine.Asset, in a one-item list.
    /// </summary>
    static List<GameObject> Prefabs(string name) => new List<GameObject> { Engine.Asset(new GameObject(name)) };
}

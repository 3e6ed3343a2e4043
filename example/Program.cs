// The host's part: starts the game at its Init scene, then reads typed commands, one a line,
// each followed by one frame. The commands are listed in the README.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Simulated seconds per frame; at 0.05, one second of game time is 20 frames.
    /// </summary>
    public const float Frame = 0.05f;
    /// <summary>
    /// Guards Scenes.Register so that a second Boot in the same process does not add the scenes to
    /// the build order again.
    /// </summary>
    static bool registered;

    public static void Main()
    {
        Boot("playerprefs.txt");
        string line;
        // Stops at the end of input or once anything has set Engine.quit; blank lines are skipped
        // and run no frame.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0)
                Do(line.Trim());
        // If input runs out first, Quit still runs, so enabled behaviours receive
        // OnApplicationQuit.
        if (!Engine.quit)
            Application.Quit();
    }

    public static void Boot(string prefsFile)
    {
        if (!registered)
            Scenes.Register();
        registered = true;
        // Setting the path also drops the cached prefs, so the next read loads this file.
        PlayerPrefs.path = prefsFile;
        // Axes keep their value from frame to frame, unlike keys and buttons, which Step clears,
        // so a new boot starts with none.
        Input.axes.Clear();
        Engine.Boot();
    }

    public static void Do(string line)
    {
        Console.WriteLine("> " + line);
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is everything after the command, and allButLast also drops the final word, so
        // "slide Music Volume 0.5" names the slider "Music Volume" and the last word gives 0.5.
        string rest = string.Join(" ", words.Skip(1)), allButLast = string.Join(" ", words.Skip(1).SkipLast(1));
        // Invariant culture keeps "0.5" meaning a half whatever the machine's locale.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait":
                // Runs round(seconds / Frame) frames in all, stepping one fewer here because the
                // step at the end of Do adds the last one: "wait 1" gives 20 frames, 19 of them in
                // this loop, and "wait 0" still gives one.
                for (int i = (int)Math.Round(Number(1) / Frame); i > 1; i--)
                    Engine.Step(Frame);
                break;
            case "key":
                // The name must match a KeyCode member exactly, as in "key Escape"; the key counts
                // as down for the next frame only.
                Input.keys.Add(Enum.Parse<KeyCode>(rest));
                break;
            case "button":
                Input.buttons.Add(rest);
                break;
            case "axis":
                // Stays set until another axis command or a new Boot.
                Input.axes[words[1]] = Number(2);
                break;
            case "action":
                // With two numbers the value is that vector, otherwise it is zero: "action
                // Navigate 0 -1" sends (0, -1). The context is always marked performed.
                var value = new InputAction.CallbackContext(words.Length > 3 ? new Vector2(Number(2), Number(3)) : Vector2.zero);
                // Only enabled PlayerInputs on active objects get the action, and only if they
                // have an event under that name.
                foreach (var input in Object.FindObjectsOfType<PlayerInput>().Where(p => p.enabled))
                    if (input.actionEvents.TryGetValue(words[1], out var actionEvent))
                        actionEvent.Invoke(value);
                break;
            case "scheme":
                // Sets the scheme on every PlayerInput of an active object, whether it is enabled
                // or not.
                foreach (var input in Object.FindObjectsOfType<PlayerInput>())
                    input.currentControlScheme = rest;
                break;
            case "click":
                if (Find<Button>(rest) is Button button)
                    ExecuteEvents.Execute(button.gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
                break;
            case "slide":
                if (Find<Slider>(allButLast) is Slider slider)
                    slider.value = Number(words.Length - 1);
                break;
            case "show":
                Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
                foreach (var go in Engine.objects.Where(g => g.transform.parent == null))
                    Show(go, "  ");
                break;
            case "quit":
                Application.Quit();
                // Returns before the closing step, so no frame runs after quitting.
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        // Every command that gets this far advances one frame; quit and unknown commands have
        // already returned.
        Engine.Step(Frame);
    }

    /// <summary>The active object of that name that has a component of that type.</summary>
    public static T Find<T>(string name) where T : Component
    {
        // Takes the first component of that type whose object's name matches exactly; inactive
        // objects are never searched.
        var found = Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);
        if (found == null)
            Console.WriteLine("no active " + typeof(T).Name + " named " + name);
        return found;
    }

    static void Show(GameObject go, string indent)
    {
        // An inactive object hides its whole subtree from the listing.
        if (!go.activeSelf)
            return;
        var line = indent + go.name + (EventSystem.current.currentSelectedGameObject == go ? " <selected>" : "");
        // Each component adds at most one tag, from the first arm that fits, so a disabled Button
        // or Slider shows under its own arm and never as off; TextMeshPro newlines are escaped so
        // that each object stays on one output line.
        foreach (var c in go.GetComponents<Component>())
            line += c switch
            {
                Text t => $" \"{t.text}\"",
                TextMeshProUGUI t => $" \"{t.text.Replace("\n", "\\n")}\"",
                Slider s => $" slider {s.value:0.##}",
                Button b => b.interactable ? " [button]" : " [button, locked]",
                AudioSource a => $" audio '{a.clip?.name}' volume {a.volume:0.##}{(a.isPlaying ? " playing" : "")}",
                CanvasGroup g => $" alpha {g.alpha:0.##}",
                ParticleSystem p when p.isPlaying => " particles",
                Behaviour b when !b.enabled => $" ({b.GetType().Name} off)",
                _ => ""
            };
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
            Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}

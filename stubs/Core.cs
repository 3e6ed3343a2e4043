// A plain stand-in for Unity's core types that the game calls: maths, time, input, prefs, audio,
// rendering parts as plain data, and the attributes. Not Unity's own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    }

    public record struct Keyframe(float time, float value);

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Interpolates linearly between keys and holds the end values, where Unity shapes each
        /// segment with the keys' tangents.
        /// </summary>
        public float Evaluate(float time)
        {
            for (int i = 1; i < keys.Length; i++)
                if (time < keys[i].time)
                {
                    var a = keys[i - 1];
                    return time <= a.time ? a.value : a.value + (keys[i].value - a.value) * (time - a.time) / (keys[i].time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public record struct GradientColorKey(Color color, float time);

    public class Gradient
    {
        public GradientColorKey[] colorKeys = { };

        public Color Evaluate(float time)
        {
            float Channel(Func<Color, float> channel) =>
                new AnimationCurve(colorKeys.Select(k => new Keyframe(k.time, channel(k.color))).ToArray()).Evaluate(time);
            // Alpha comes from the colour keys here, where Unity's Gradient takes it from separate
            // alpha keys.
            return new Color(Channel(c => c.r), Channel(c => c.g), Channel(c => c.b), Channel(c => c.a));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape, Q }

    /// <summary>The old Input Manager; the host fills the axes, and the keys and buttons down for one frame.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static Vector3 mousePosition;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>
        /// GetKey is true only in the frame the host sets the key, just like GetKeyDown; in Unity
        /// it stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
    }

    /// <summary>Kept in a small text file, one key=value a line; the host may set its place.</summary>
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, string> prefs;

        public static string path { get => file; set { file = value; prefs = null; } }

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => HasKey(key) ? int.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static float GetFloat(string key, float defaultValue = 0) => HasKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// Only Save writes the file; Unity also writes prefs when the application quits, and this
        /// stub does not.
        /// </summary>
        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static void Quit()
        {
            foreach (var mb in Engine.Behaviours().Where(mb => mb.isActiveAndEnabled))
                Engine.Call(mb, "OnApplicationQuit");
            Engine.quit = true;
        }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once Play is called; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}

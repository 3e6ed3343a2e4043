// A plain stand-in for the Unity engine: objects, components, the lifecycle, coroutines and scenes,
// with the Engine class through which the host loads scenes and runs frames. Not Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var clone = original.Clone(parent.gameObject);
            clone.name += "(Clone)";
            Engine.Sync(clone);
            return clone;
        }

        /// <summary>
        /// Casts to GameObject, so destroying a component throws here, while Unity removes just
        /// that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Time.time + t));

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        internal bool inScene = true, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && inScene && (parent == null || parent.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            Engine.InitFields(c);
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() => children.SelectMany(c => c.Tree()).Prepend(this);

        internal GameObject Clone(GameObject parent)
        {
            var clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.transform.SetParent(parent.transform);
            foreach (var c in components.Where(c => c != transform))
            {
                // MemberwiseClone copies fields as they are, so references to objects inside the
                // original still point there, while Unity redirects references within the copied
                // hierarchy to the clone.
                var copy = (Component)c.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (var child in children)
                child.Clone(clone);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        internal object Copy() => MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Transform parent => gameObject.parent?.transform;
        public int childCount => gameObject.children.Count;
        public Transform GetChild(int index) => gameObject.children[index].transform;

        public void SetParent(Transform p)
        {
            gameObject.parent?.children.Remove(gameObject);
            gameObject.parent = p?.gameObject;
            p?.gameObject.children.Add(gameObject);
            Engine.Sync(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot, anchorMin, anchorMax;
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get => on; set { on = value; Engine.Sync(gameObject); } }
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine { owner = this, routine = routine });
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
        internal bool endOfFrame;
    }

    /// <summary>The host's side of the stand-in: the scenes in build order, the loaded scene's objects and the frames.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(GameObject go, float time)> destroys = new List<(GameObject, float)>();
        internal static int activeScene = -1, pendingScene = -1;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;
        static double clock;

        /// <summary>Adds a scene to the build order; its builder makes the scene's objects as the editor would.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Takes an object out of the scene so that it serves as a prefab for Instantiate.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            return go;
        }

        /// <summary>Starts the player: loads the first scene of the build order.</summary>
        public static void Boot()
        {
            quit = false;
            pendingScene = 0;
            Load();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            clock += deltaTime;
            Time.time = (float)clock;
            foreach (var mb in Behaviours().Where(mb => !mb.started))
                if (mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            // Only Update is called each frame; the FixedUpdate and LateUpdate that Unity also
            // calls are never called here.
            foreach (var mb in Behaviours())
                if (mb.isActiveAndEnabled)
                    Call(mb, "Update");
            Resume(false);
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                Call(i.target, i.method);
            }
            Resume(true);
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(d);
                Kill(d.go);
            }
            if (pendingScene >= 0)
                Load();
            Input.keys.Clear();
            Input.buttons.Clear();
        }

        internal static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Resume(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
                if (coroutines.Contains(co) && co.endOfFrame == endOfFrame && (endOfFrame || co.frame < frame && Time.time >= co.until))
                    Run(co);
        }

        internal static Coroutine Run(Coroutine co)
        {
            co.frame = frame;
            coroutines.Remove(co);
            if (!co.routine.MoveNext() || !co.owner.gameObject.activeInHierarchy)
                return co;
            var current = co.routine.Current;
            co.endOfFrame = current is WaitForEndOfFrame;
            // A yielded Coroutine is treated like null and resumes next frame, where Unity waits
            // for that coroutine to finish.
            co.until = current is WaitForSeconds w ? Time.time + w.seconds : 0;
            coroutines.Add(co);
            return co;
        }

        internal static void Call(MonoBehaviour target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the script's exception, so it ends the run, where Unity logs it and
                // carries on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Brings the object's behaviours and its children's to their state: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(GameObject go)
        {
            if (building || go == null)
                return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.isActiveAndEnabled && !mb.live)
                {
                    mb.live = true;
                    Call(mb, "OnEnable");
                }
                else if (!mb.isActiveAndEnabled && mb.live)
                {
                    mb.live = false;
                    if (!go.activeInHierarchy)
                        coroutines.RemoveAll(c => c.owner == mb);
                    Call(mb, "OnDisable");
                }
            }
            foreach (var child in go.children.ToList())
                Sync(child);
        }

        static void Kill(GameObject go)
        {
            foreach (var g in go.Tree())
            {
                g.inScene = false;
                g.destroyed = true;
                objects.Remove(g);
            }
            // Sync sends OnDisable, but OnDestroy is never called here, unlike in Unity.
            Sync(go);
            go.parent?.children.Remove(go);
        }

        static void Load()
        {
            foreach (var go in objects.ToList())
                Kill(go);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            activeScene = pendingScene;
            pendingScene = -1;
            building = true;
            scenes[activeScene].build();
            building = false;
            foreach (var go in objects.Where(g => g.parent == null).ToList())
                Sync(go);
        }

        /// <summary>Gives a new component's serialized fields the empty values that Unity's loader gives them.</summary>
        internal static void InitFields(Component c)
        {
            for (var t = c.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var type = f.FieldType;
                    if (f.GetValue(c) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
                        continue;
                    if (type == typeof(string))
                        f.SetValue(c, "");
                    else if (type.IsArray)
                        f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                    else if (typeof(UnityEvent).IsAssignableFrom(type) || type.IsGenericType
                             && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(UnityEvent<>)))
                        f.SetValue(c, Activator.CreateInstance(type));
                }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// An unknown name gives index -1, which Step treats as no pending load, so nothing
        /// happens; Unity logs an error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.scenes[Engine.activeScene].name };
    }
}

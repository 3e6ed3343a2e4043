// A plain stand-in for the Unity packages the game calls: UnityEvents, uGUI and its event system,
// the Input System, TextMeshPro and post-processing. Not Unity's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToList())
                if (Live(call))
                    call();
        }

        /// <summary>As in Unity, a listener on a destroyed object is not called.</summary>
        internal static bool Live(Delegate call) => !(call.Target is Component c) || c.gameObject?.destroyed != true;
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToList())
                if (UnityEvent.Live(call))
                    call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// current is one instance that always exists here and sits on no object; in Unity it is
        /// the scene's active EventSystem and is null when there is none.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISubmitHandler> submitHandler => (handler, eventData) => handler.OnSubmit(eventData);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = target.GetComponents<T>();
            foreach (var handler in handlers)
                functor(handler, eventData);
            return handlers.Length > 0;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = new Color(.96f, .96f, .96f) };

        protected virtual void Awake() { }

        public virtual void Select() => EventSystem.current.currentSelectedGameObject = gameObject;
    }

    public class Button : Selectable, ISubmitHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
                onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                if (value == current)
                    return;
                // The value is stored unclamped; Unity clamps it to the slider's minimum and
                // maximum, 0 to 1 by default.
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.InputSystem
{
    using UnityEngine.Events;

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly object value;

            /// <summary>A performed action with its value, as the host makes it; a default context is not performed.</summary>
            public CallbackContext(object value)
            {
                this.value = value;
                performed = true;
            }

            public bool performed { get; }
            public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;
        }
    }

    public struct InputControlScheme
    {
        public InputControlScheme(string name) { this.name = name; }
        public string name { get; }
    }

    public class InputActionMap
    {
        public InputActionMap(string name) { this.name = name; }
        public string name { get; }
        public List<InputControlScheme> controlSchemes = new List<InputControlScheme>();
    }

    public class InputActionAsset : Object
    {
        public List<InputActionMap> actionMaps = new List<InputActionMap>();
        /// <summary>
        /// throwIfNotFound is ignored, so a missing map gives null here, where Unity throws when
        /// that flag is true.
        /// </summary>
        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false) => actionMaps.Find(m => m.name == nameOrId);
    }

    public class PlayerInput : MonoBehaviour
    {
        public string currentControlScheme;
        public Dictionary<string, UnityEvent<InputAction.CallbackContext>> actionEvents = new Dictionary<string, UnityEvent<InputAction.CallbackContext>>();
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : MonoBehaviour { }
}

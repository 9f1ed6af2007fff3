// Stand-in for the Unity engine: UI, events, scene loading and the 2D light that the scripts in
// src/ call. Not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();

        internal UnityEventBase Clone()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>(calls);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public virtual void OnPointerDown(PointerEventData eventData) { }

        /// <summary>Does nothing unless the object is active, this component enabled and interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button and Toggle press only for the left mouse button; this stub's
            // PointerEventData carries no button, so any click that passes these checks presses.
            if (gameObject.activeInHierarchy && enabled && interactable) Press();
        }

        protected virtual void Press() { }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        protected override void Press() => onClick.Invoke();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        protected override void Press()
        {
            isOn = !isOn;
            onValueChanged.Invoke(isOn);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);
    }
}

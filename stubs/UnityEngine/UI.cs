// Stand-in for the Unity engine: UnityEvent, the UI components and the EventSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition = Transition.ColorTint;
    }

    /// <summary>A release on the pressed button invokes onClick.</summary>
    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    /// <summary>A click flips isOn.</summary>
    public class Toggle : Selectable
    {
        /// <summary>
        /// This stub has no onValueChanged event, unlike Unity's Toggle, so a flip of isOn notifies
        /// nothing.
        /// </summary>
        public bool isOn = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        void OnEnable() => current = this;
        /// <summary>True while the press is on a UI object.</summary>
        public bool IsPointerOverGameObject() => Host.IsPointerOverUI;
    }
}

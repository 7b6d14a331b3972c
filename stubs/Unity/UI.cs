// Stand-in for Unity's UI (UnityEngine.UI) and UnityEngine.Events: the widgets the scripts set and
// read. The host presses a Button by invoking its onClick.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        // Gives keyboard or gamepad focus; the host has neither, so nothing follows from it.
        public void Select()
        {
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float sliderValue;
        public float minValue;
        public float maxValue = 1;

        public float value
        {
            get { return sliderValue; }
            set { sliderValue = Math.Clamp(value, minValue, maxValue); }
        }
    }
}

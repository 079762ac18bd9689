// Stand-in for Unity's UI (namespace UnityEngine.UI): not Unity, only the members that the game's
// scripts and the start call.
using System;
using System.Collections.Generic;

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

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A tap: a disabled or inactive button ignores it.</summary>
        public void Press()
        {
            if (enabled && gameObject.activeSelf)
                onClick.Invoke();
        }

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (var call in listeners) call(); }
        }
    }
}

// Stand-in for Unity's UI (UnityEngine.UI Text and Button, UnityEvent, fonts): the objects and values, no drawing.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class Font : Object
    {
    }

    public enum TextAnchor
    {
        MiddleCenter = 4
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public sealed class Text : Component
    {
        /// <summary>
        /// A plain field here; setting Unity's Text.text also marks the graphic and its layout for
        /// rebuilding.
        /// </summary>
        public string text;
        public Color color;
        public TextAnchor alignment;
    }

    public sealed class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

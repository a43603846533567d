// Stand-in for the Unity engine's UI and event system, only as far as the project's code calls them.
// It draws nothing and takes no input: the host presses a button through Button.onClick.Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI element that is drawn; its GameObject's transform is a RectTransform.
    /// </summary>
    public class Graphic : Component
    {
        public Color color;
        public bool raycastTarget;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public Font font;
        public int fontSize;
        public string text;
        public TextAnchor alignment;
    }

    public class Button : Component
    {
        public Graphic targetGraphic;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> _listeners = new List<Action>();

            public void AddListener(Action call)
            {
                _listeners.Add(call);
            }

            /// <summary>
            /// Host's part: calls the listeners in the order they were added, as a click does.
            /// </summary>
            public void Invoke()
            {
                foreach (var listener in _listeners.ToArray())
                    listener();
            }
        }
    }

    public class CanvasScaler : Component
    {
        public Vector2 referenceResolution;
        public ScaleMode uiScaleMode;

        public enum ScaleMode
        {
            ScaleWithScreenSize = 1
        }
    }

    public class GraphicRaycaster : Component
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
    }

    public class StandaloneInputModule : Component
    {
    }
}

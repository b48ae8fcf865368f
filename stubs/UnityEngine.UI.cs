// Stand-in for Unity's UI (UnityEngine.UI): Text, Image, Button, GridLayoutGroup with no layout or drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>A disabled button takes no click; a copy starts with no listeners.</summary>
    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();
        internal override void Cloned() { onClick = new ButtonClickedEvent(); }
    }

    public class RectOffset { public int left; }

    public class GridLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize;
    }
}

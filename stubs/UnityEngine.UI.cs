// Stand-in for Unity's UI module (UnityEngine.UI): only the members the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1;
        public RectTransform rectTransform => (RectTransform)transform;

        // Placeholder sprites have no size of their own, so the rect keeps its own.
        public void SetNativeSize() { }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
        public float maxValue = 1;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ForEach(l => l());
        }
    }
}

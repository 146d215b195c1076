// Stand-in for Unity's UI (UnityEngine.UI and UnityEngine.Events): graphics with colours and
// cross-fades in game time, texts, images, buttons, dropdowns and sliders. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// A plain class here, not a Transform as in Unity, and not attached to any object.
    /// </summary>
    public class RectTransform
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.UI
{
    public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4 }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get; } = new RectTransform();
        float fromAlpha = 1f, toAlpha = 1f, fadeStart, fadeDuration;

        /// <summary>
        /// The ignoreTimeScale argument is ignored here: the fade always follows Time.time, whereas
        /// Unity can run it in unscaled time.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = crossFadeAlpha;
            toAlpha = alpha;
            fadeStart = Time.time;
            fadeDuration = duration;
        }

        // The alpha that the cross-fades give at this moment of game time.
        public float crossFadeAlpha
        {
            get
            {
                float t = fadeDuration <= 0f ? 1f : (Time.time - fadeStart) / fadeDuration;
                return t >= 1f ? toAlpha : fromAlpha + (toAlpha - fromAlpha) * t;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Graphic { }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f),
        };
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field here; Unity clamps the value to the slider's range and sends
        /// onValueChanged.
        /// </summary>
        public float value;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int current;

        // As in Unity, a new value is sent to onValueChanged.
        public int value
        {
            get => current;
            set
            {
                int v = options.Count == 0 ? 0 : System.Math.Clamp(value, 0, options.Count - 1);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions() => options.Clear();
        public void RefreshShownValue() { }
    }
}

// Stand-in for Unity's UI (not the engine's UI): the widgets keep their state, and Player's `dump`
// prints what a person would see on each of them. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        private Material m_material;

        /// <summary>The graphic's own material until one is set.</summary>
        public Material material
        {
            // Unlike Unity, whose graphics share a default material until one is set, this stub
            // makes a material of each graphic's own on first read.
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        internal static string F(float v)
        {
            return v.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;

        internal override string Describe()
        {
            return string.Format("text=\"{0}\" color={1}", (text ?? "").Replace("\n", "\\n"), color);
        }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public Sprite sprite;
        public Type type;
        private float m_fillAmount = 1f;

        /// <summary>Kept between 0 and 1, as the engine keeps it.</summary>
        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }
        public bool fillClockwise = true;

        /// <summary>
        /// Empty here; Unity resizes the rect to the sprite's native size, so sizeDelta keeps
        /// whatever was set.
        /// </summary>
        public void SetNativeSize()
        {
        }

        internal override string Describe()
        {
            // a tinted image that shows (a lamp coloured by code) also shows its colour
            string tint = color.a > 0 && (color.r < 1 || color.g < 1 || color.b < 1) ? " color=" + color : "";
            return string.Format("sprite={0} fill={1} alpha={2}{3}", sprite == null ? "none" : sprite.name, F(fillAmount), F(color.a), tint);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A button has its label as a child, as one made from Unity's menu does.</summary>
        internal override void OnAdded()
        {
            Serialization.NewChild(gameObject, "Text").AddComponent<Text>();
        }

        internal override string Describe()
        {
            return "interactable=" + (interactable ? "true" : "false");
        }
    }

    public class Toggle : Selectable
    {
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1f;
        private float m_value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v != m_value)
                {
                    m_value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        internal override string Describe()
        {
            return "value=" + Graphic.F(m_value);
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public Text captionText;
        /// <summary>The option list's template (inactive): the opened list copies its Toggle item for each option.</summary>
        public RectTransform template;
        public List<OptionData> options = new List<OptionData>();
        private int m_value;
        public DropdownEvent onValueChanged = new DropdownEvent();

        internal override void OnAdded()
        {
            // Unity adds no child when a Dropdown component is added; this stub makes a Label
            // child with a Text and uses it as the caption.
            captionText = Serialization.NewChild(gameObject, "Label").AddComponent<Text>();
        }

        public int value
        {
            get { return m_value; }
            set
            {
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v != m_value)
                {
                    m_value = v;
                    RefreshShownValue();
                    onValueChanged.Invoke(v);
                }
            }
        }

        public void SetValueWithoutNotify(int input)
        {
            m_value = options.Count == 0 ? 0 : Mathf.Clamp(input, 0, options.Count - 1);
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = m_value < options.Count ? options[m_value].text : "";
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_value = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> list)
        {
            options.AddRange(list);
            RefreshShownValue();
        }

        public void AddOptions(List<string> list)
        {
            foreach (string s in list)
            {
                options.Add(new OptionData(s));
            }
            RefreshShownValue();
        }

        internal override string Describe()
        {
            return string.Format("value={0} caption=\"{1}\" interactable={2}", m_value, captionText == null ? "" : captionText.text, interactable ? "true" : "false");
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class VerticalLayoutGroup : Behaviour
    {
    }

    public class GridLayoutGroup : Behaviour
    {
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here; Unity recalculates the layout under the given root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public InputButton button;
        public Vector2 position;
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

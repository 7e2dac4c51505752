// Stand-in for the Unity engine: the UI package's components (state only; no rendering, no layout).
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        public float fillAmount = 1f;
    }

    /// <summary>Inert when not interactable, or when a CanvasGroup above it is not.</summary>
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        Image imageField;

        /// <summary>The target graphic; when none was set, the Image on the same object.</summary>
        public Image image { get { return imageField != null ? imageField : GetComponent<Image>(); } set { imageField = value; } }

        internal bool IsInteractable() { return interactable && EventRouting.Groups(gameObject).All(g => g.interactable); }

        /// <summary>
        /// Empty in this stub; Unity's Selectable uses pointer down and up to track its pressed
        /// state and to select the object.
        /// </summary>
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) { }
        void IPointerUpHandler.OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        float minField, maxField = 1f, valueField;
        public float minValue { get { return minField; } set { minField = value; this.value = valueField; } }
        public float maxValue { get { return maxField; } set { maxField = value; this.value = valueField; } }
        public float value
        {
            get { return valueField; }
            set
            {
                float v = Mathf.Clamp(value, minField, maxField);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }
        public class SliderEvent : UnityEvent<float> { }
        /// <summary>Called when the value changes, from code too (as Unity's value setter does).</summary>
        public SliderEvent onValueChanged = new SliderEvent();
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        string textField = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        /// <summary>Setting a different text calls onValueChanged, as typing does.</summary>
        public string text
        {
            get { return textField; }
            set
            {
                value = value ?? "";
                if (value == textField) return;
                textField = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Choosing an option (setting value) shows its text in captionText.</summary>
    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData { public string text; public OptionData() { } public OptionData(string text) { this.text = text; } }

        public System.Collections.Generic.List<OptionData> options = new System.Collections.Generic.List<OptionData>();
        public Text captionText;
        int valueField;
        public int value
        {
            get { return valueField; }
            // This stub stores any int, even one past the options, and has no onValueChanged;
            // Unity's Dropdown clamps the value to the options, ignores an unchanged value and
            // invokes its onValueChanged.
            set { valueField = value; if (captionText != null && value < options.Count) captionText.text = options[value].text; }
        }
    }

    /// <summary>
    /// Empty here; Unity's ScrollRect handles the dragging and scrolling of its content.
    /// </summary>
    public class ScrollRect : MonoBehaviour { }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public bool childControlWidth;
    }

    public class Outline : MonoBehaviour { }
}

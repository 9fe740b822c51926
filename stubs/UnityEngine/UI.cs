// Stand-in for the Unity engine (UnityEngine.UI, Canvas, CanvasGroup): UI controls as plain state, no rendering.
// Setting Slider.value fires its onValueChanged as Unity does.
// A Selectable with no target graphic takes the Graphic on its GameObject, adding an Image if there is none (as the
// default Button of a scene carries one).
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }

        /// <summary>
        /// Defaults to false here, whereas Unity's CanvasGroup starts interactable, and this flag
        /// is not passed on to child Selectables.
        /// </summary>
        public bool interactable { get; set; }

        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasRenderer : Component
    {
        private Color _color = Color.white;

        public void SetColor(Color color) => _color = color;

        public Color GetColor() => _color;

        public void SetAlpha(float alpha) => _color.a = alpha;

        public float GetAlpha() => _color.a;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        public RectTransform rectTransform => (RectTransform)transform;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        // The Canvas above this graphic; a scene's UI root carries one, so a tree without one gets it at its root.
        public Canvas canvas => GetComponentInParent<Canvas>() ?? transform.root.gameObject.AddComponent<Canvas>();
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        public bool preserveAspect { get; set; }
    }

    public class RawImage : Graphic
    {
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Rect uvRect { get => m_UVRect; set => m_UVRect = value; }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        public Image image => (m_TargetGraphic != null ? m_TargetGraphic : m_TargetGraphic = GetComponent<Graphic>() ?? gameObject.AddComponent<Image>()) as Image;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        /// <summary>
        /// Unity's Toggle also has isOn, which fires this event when it changes, but this stub has
        /// no on state.
        /// </summary>
        public ToggleEvent onValueChanged = new ToggleEvent();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        /// <summary>
        /// This bound is write-only here, and setting it neither re-clamps the current value nor
        /// fires onValueChanged, both of which Unity's Slider does.
        /// </summary>
        public float minValue { set => m_MinValue = value; }

        public float maxValue { set => m_MaxValue = value; }

        public SliderEvent onValueChanged => m_OnValueChanged;

        public virtual float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text { get => m_Text; set => m_Text = value ?? ""; }

        public SubmitEvent onEndEdit => m_OnEndEdit;

        public bool isFocused { get; private set; }

        public void Select() => isFocused = true;

        public void ActivateInputField() => isFocused = true;
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;

        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private Scrollbar m_VerticalScrollbar;

        public Scrollbar verticalScrollbar => m_VerticalScrollbar;
    }
}

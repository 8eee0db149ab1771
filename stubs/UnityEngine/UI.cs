// Stand-in for the game engine's UI (UnityEngine.UI): the state of labels, images, buttons, fields,
// scroll bars, scroll views and toggles. Nothing is drawn; the host reads the state.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public float fillAmount = 1f;
        public Type type;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;

        public void SetNativeSize()
        {
            if (texture != null)
            {
                ((RectTransform)transform).sizeDelta = new Vector2(texture.width, texture.height);
            }
        }
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, selectedColor = Color.white, disabledColor = Color.gray, colorMultiplier = 1, fadeDuration = 0.1f }; }
        }
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic;

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                // Only the stored value and the event change here; Unity's Toggle also fades
                // graphic in or out.
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = string.Empty;
        public bool isFocused { get; private set; }
        public SubmitEvent onEndEdit = new SubmitEvent();

        /// <summary>
        /// Focus is set at once here; Unity's InputField only becomes focused at its next update.
        /// </summary>
        public void ActivateInputField() { isFocused = true; }

        public void DeactivateInputField() { isFocused = false; }
    }

    public class Scrollbar : Selectable
    {
        float current;

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp01(value); }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        float h, v = 1f;

        public float horizontalNormalizedPosition
        {
            get { return h; }
            // Only stores the clamped value; Unity's ScrollRect also moves content to match.
            set { h = Mathf.Clamp01(value); }
        }

        public float verticalNormalizedPosition
        {
            get { return v; }
            set { v = Mathf.Clamp01(value); }
        }
    }
}


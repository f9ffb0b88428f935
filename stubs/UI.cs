// Stand-in for Unity's UI (UnityEngine.UI), TextMeshPro (TMPro) and the Spine runtime (Spine,
// Spine.Unity): widgets keep their state and fire their events the way Unity does when a user
// changes them. Only the members the game calls.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public Type type { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Canvas groups are not consulted in this stub, unlike Unity, where a parent CanvasGroup
        /// with interactable off also makes this false.
        /// </summary>
        public bool IsInteractable() => interactable && enabled;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool isOnValue;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue == value) return;
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }

    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float valueField;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        public float value
        {
            get => valueField;
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == valueField) return;
                valueField = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        private float valueField;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        public float value
        {
            get => valueField;
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (clamped == valueField) return;
                valueField = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private Vector2 normalized;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; }
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        /// <summary>
        /// Only the stored pair changes in this stub and content is never moved, whereas Unity's
        /// ScrollRect moves content and derives the position from it.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get => normalized;
            set
            {
                if (value == normalized) return;
                normalized = value;
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition { get => normalized.x; set => normalizedPosition = new Vector2(value, normalized.y); }
        public float verticalNormalizedPosition { get => normalized.y; set => normalizedPosition = new Vector2(normalized.x, value); }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
        public void SetText(string value) => text = value;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        private string textValue = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public int characterLimit { get; set; }
        public bool isFocused { get; private set; }

        public string text
        {
            get => textValue;
            set
            {
                string next = value ?? "";
                if (characterLimit > 0 && next.Length > characterLimit) next = next.Substring(0, characterLimit);
                if (next == textValue) return;
                textValue = next;
                onValueChanged.Invoke(next);
            }
        }

        public void ActivateInputField() => isFocused = true;
    }
}

namespace Spine
{
    public class TrackEntry
    {
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        private readonly System.Collections.Generic.Dictionary<int, TrackEntry> tracks = new System.Collections.Generic.Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any name is accepted and no animation is looked up, unlike the Spine runtime, which
        /// throws when the skeleton data has no animation of that name.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { AnimationName = animationName, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : Behaviour
    {
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
    }
}

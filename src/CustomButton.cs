/*
 * Tints a button's UI Image and/or SpriteRenderer to match the mouse state and raises a UnityEvent
 * on click. Unity sends the OnMouse messages used here only to objects with a collider, so the
 * button needs one on the same object. Each handler first records the hover or press state, then
 * writes the matching color to whichever of the two renderers is assigned. OnMouseUp reads the
 * hover flag that OnMouseEnter and OnMouseExit keep current to choose its color.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Solitaire
{
    public class CustomButton : MonoBehaviour
    {
        /// <summary>
        /// Either renderer may be left unassigned. Every color write below checks each one for null
        /// separately, so a button can use one, both or neither.
        /// </summary>
        [Space]
        [SerializeField]
        private Image image;

        [Space]
        [SerializeField]
        private SpriteRenderer spriteRenderer;

        /// <summary>
        /// Written on enable, on exit, and on release when the pointer is no longer over the
        /// button.
        /// </summary>
        [Space]
        [SerializeField]
        private Color normalColor;

        [Space]
        [SerializeField]
        private Color highlightedColor;

        [Space]
        [SerializeField]
        private Color pressedColor;

        [Space]
        [SerializeField]
        private Color disabledColor;

        [Space]
        [SerializeField]
        private UnityEvent onClickEvent = null;

        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseExit. OnMouseUp uses it to choose between the
        /// highlighted and normal color.
        /// </summary>
        [Space]
        [HideInInspector]
        private bool isMouseEnter = false;

        [Space]
        [HideInInspector]
        private bool isMousePressed = false;



        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        public SpriteRenderer SpriteRenderer
        {
            get
            {
                return spriteRenderer;
            }
            set
            {
                spriteRenderer = value;
            }
        }

        public Color NormalColor
        {
            get
            {
                return normalColor;
            }
            set
            {
                normalColor = value;
            }
        }

        public Color HighlightedColor
        {
            get
            {
                return highlightedColor;
            }
            set
            {
                highlightedColor = value;
            }
        }

        public Color PressedColor
        {
            get
            {
                return pressedColor;
            }
            set
            {
                pressedColor = value;
            }
        }

        public Color DisabledColor
        {
            get
            {
                return disabledColor;
            }
            set
            {
                disabledColor = value;
            }
        }

        public UnityEvent OnClickEvent
        {
            get
            {
                return onClickEvent;
            }
            set
            {
                onClickEvent = value;
            }
        }

        public bool IsMouseEnter
        {
            get
            {
                return isMouseEnter;
            }
            set
            {
                isMouseEnter = value;
            }
        }

        public bool IsMousePressed
        {
            get
            {
                return isMousePressed;
            }
            set
            {
                isMousePressed = value;
            }
        }



        /// <summary>
        /// Resets to the normal color each time the component is enabled, so a button disabled
        /// while hovered or pressed does not come back tinted. The hover and press flags are left
        /// as they were.
        /// </summary>
        private void OnEnable()
        {
            if (Image != null)
            {
                Image.color = NormalColor;
            }
            if(SpriteRenderer != null)
            {
                SpriteRenderer.color = NormalColor;
            }
        }

        private void OnMouseEnter()
        {
            IsMouseEnter = true;

            if (Image != null)
            {
                Image.color = HighlightedColor;
            }
            if (SpriteRenderer != null)
            {
                SpriteRenderer.color = HighlightedColor;
            }
        }

        /// <summary>
        /// Restores the normal color even while the button is still held. A later release then also
        /// picks normal, because the hover flag is now false.
        /// </summary>
        private void OnMouseExit()
        {
            IsMouseEnter = false;
            if (Image != null)
            {
                Image.color = NormalColor;
            }
            if (SpriteRenderer != null)
            {
                SpriteRenderer.color = NormalColor;
            }
        }

        private void OnMouseDown()
        {
            IsMousePressed = true;

            if (Image != null)
            {
                Image.color = PressedColor;
            }
            if (SpriteRenderer != null)
            {
                SpriteRenderer.color = PressedColor;
            }
        }

        /// <summary>
        /// Example: press, drag off, then release. OnMouseExit has already cleared IsMouseEnter, so
        /// the release sets NormalColor. Releasing while still over the button gives
        /// HighlightedColor.
        /// </summary>
        private void OnMouseUp()
        {
            IsMousePressed = false;
            if (Image != null)
            {
                Image.color = IsMouseEnter ? HighlightedColor : NormalColor;
            }
            if (SpriteRenderer != null)
            {
                SpriteRenderer.color = IsMouseEnter ? HighlightedColor : NormalColor;
            }
        }

        /// <summary>
        /// Unity calls this only when the release happens over the same collider that was pressed.
        /// Dragging off before release therefore changes colors without firing the click, and the
        /// null-conditional allows an unassigned event.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            OnClickEvent?.Invoke();
        }

    }
}

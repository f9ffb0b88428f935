/*
 * Keeps one Image and four sprites for a button's normal, hover, pressed and disabled looks; each
 * Set...State method replaces the Image's sprite with the matching one. No current state is
 * stored, so the look is whatever the last call set, and the caller decides when each state
 * applies.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Solitaire
{
    [System.Serializable]
    public class DataButtonState
    {

        /// <summary>
        /// This is the single Image that all four methods write to, so it must be assigned before
        /// any Set...State call.
        /// </summary>
        [SerializeField]
        private Image image;

        [Space]
        [Header("Sprites")]
        [SerializeField]
        private Sprite normal;
        [SerializeField]
        private Sprite hover;
        [SerializeField]
        private Sprite pressed;
        [SerializeField]
        private Sprite disable;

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
        public Sprite Normal
        {
            get
            {
                return normal;
            }

            set
            {
                normal = value;
            }
        }
        public Sprite Hover
        {
            get
            {
                return hover;
            }

            set
            {
                hover = value;
            }
        }
        public Sprite Pressed
        {
            get
            {
                return pressed;
            }

            set
            {
                pressed = value;
            }
        }
        public Sprite Disable
        {
            get
            {
                return disable;
            }

            set
            {
                disable = value;
            }
        }

        /// <summary>
        /// If a sprite field is unassigned, the Image's sprite becomes null rather than keeping the
        /// old sprite.
        /// </summary>
        public void SetNormalState()
        {
            Image.sprite = Normal;
        }
        public void SetHoverState()
        {
            Image.sprite = Hover;
        }
        public void SetPressedState()
        {
            Image.sprite = Pressed;
        }
        public void SetDisableState()
        {
            Image.sprite = Disable;
        }
    }
}

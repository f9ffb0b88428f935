/*
 * Swaps a button's sprite among normal, hover, pressed and disabled looks in response to pointer
 * events, tracking hover, pressed and disabled flags so the events combine: releasing while still
 * over the button shows hover, and dragging out and back in while held shows pressed again. A
 * press also plays the click sound. Disabled and Enabled switch the disabled look and flag, and
 * Pulsate is a coroutine that scales the object up and down until stopped.
 */
namespace Solitaire
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    public class ButtonState : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        #region Fields
        [SerializeField] private Image buttonImage;

        [SerializeField] private Button currentButton;

        [Space]
        [SerializeField] private bool allowInteractable;

        [Header("Sprites")]
        [SerializeField] private Sprite normal;

        [SerializeField] private Sprite hover;

        [SerializeField] private Sprite pressed;

        [SerializeField] private Sprite disable;

        [HideInInspector] private bool onNormal;

        [HideInInspector] private bool onHover;

        [HideInInspector] private bool onPressed;

        [HideInInspector] private bool onDisabled;
        #endregion

        #region Properties
        public Image ButtonImage
        {
            get
            {
                return buttonImage;
            }

            set
            {
                buttonImage = value;
            }
        }
        public Button CurrentButton
        {
            get
            {
                return currentButton;
            }

            set
            {
                currentButton = value;
            }
        }
        public bool AllowInteractable
        {
            get
            {
                return allowInteractable;
            }

            set
            {
                allowInteractable = value;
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
        public bool OnNormal
        {
            get
            {
                return onNormal;
            }

            set
            {
                onNormal = value;
            }
        }
        public bool OnHover
        {
            get
            {
                return onHover;
            }

            set
            {
                onHover = value;
            }
        }
        public bool OnPressed
        {
            get
            {
                return onPressed;
            }

            set
            {
                onPressed = value;
            }
        }
        public bool OnDisabled
        {
            get
            {
                return onDisabled;
            }

            set
            {
                onDisabled = value;
            }
        }
        #endregion

        #region Methods
        private void Awake()
        {
            // Falls back to the Image and Button on the same GameObject when none is assigned in
            // the inspector.
            if (ButtonImage == null)
            {
                ButtonImage = GetComponent<Image>();
            }

            if (CurrentButton == null)
            {
                CurrentButton = GetComponent<Button>();
            }
        }


        private void OnEnable()
        {
            // Resets the button on re-enable, since a pointer exit or release may have been missed
            // while it was inactive; a disabled button keeps its disabled look.
            ButtonImage.sprite = OnDisabled ? Disable : Normal;
            OnHover = false;
            OnPressed = false;
        }


        public void OnPointerDown(PointerEventData eventData)
        {
            // Disabled buttons get neither the pressed sprite nor the click sound.
            if (!OnDisabled)
            {
                ButtonImage.sprite = Pressed;
                OnPressed = true;
                AudioController.Instance.PlaySound(AudioKeys.Click1);
            }
        }


        public void OnPointerUp(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // OnHover is still true if the pointer was released over the button, so the hover
                // sprite is shown instead of normal.
                if (OnHover) ButtonImage.sprite = Hover;
                else ButtonImage.sprite = Normal;
                OnPressed = false;
            }
        }


        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // OnPressed stays true after the pointer left while held, so coming back shows the
                // pressed sprite.
                if (OnPressed) ButtonImage.sprite = Pressed;
                else ButtonImage.sprite = Hover;
                OnHover = true;
            }
        }


        public void OnPointerExit(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // OnPressed is left as it is here, which is what lets OnPointerEnter restore the
                // pressed look on re-entry.
                ButtonImage.sprite = Normal;
                OnHover = false;
            }
        }

        /// <summary>
        /// Clears all three flags before restoring the normal sprite, so a stale hover or press
        /// does not affect the next pointer event; both references are null-checked.
        /// </summary>
        public void Enabled()
        {
            OnPressed = false;
            OnHover = false;
            OnDisabled = false;
            if(ButtonImage!=null) ButtonImage.sprite = normal;
            if (CurrentButton != null) CurrentButton.interactable = true;
        }
        public void Disabled()
        {
            // ButtonImage must be set by this point, by the inspector or by Awake.
            ButtonImage.sprite = Disable;
            OnDisabled = true;
            if (CurrentButton != null && AllowInteractable) CurrentButton.interactable = false;
        }

        /// <summary>
        /// Never finishes on its own; stop it with StopCoroutine or by deactivating the object.
        /// Each frame the scale moves at most 0.01 toward its target; the distance from 1 to 1.1 on
        /// all three axes is about 0.173, so each leg takes about 18 frames and the speed depends
        /// on frame rate.
        /// </summary>
        public IEnumerator Pulsate()
        {
            bool growing = true;
            while (true)
            {
                if (growing)
                {
                    // MoveTowards returns the target exactly once it is within 0.01, so this check
                    // eventually fails and the direction flips.
                    if (gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
                    {
                        gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.01f);
                    }
                    else
                    {
                        growing = false;
                    }
                }
                else
                {
                    if (gameObject.transform.localScale != new Vector3(1, 1, 1))
                    {
                        gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 0.01f);
                    }
                    else
                    {
                        growing = true;
                    }
                }

                yield return null;
            }
        }
        #endregion
    }
}

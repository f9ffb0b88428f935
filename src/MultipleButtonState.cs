/*
 * Mirrors pointer interaction on a UI element onto every entry of DataButttonsState, choosing
 * normal, hover, pressed or disabled visuals from three flags. OnHover and OnPressed follow the
 * pointer across enter, exit, down and up events, so releasing over the element shows hover and
 * re-entering while held shows pressed. OnDisabled is set by Disabled and cleared by Enabled, and
 * while it is set it blocks all four pointer handlers. Enabled and Disabled also switch the
 * Button's interactable flag. Pulsate is a separate endless scale loop that the caller starts and
 * stops as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Solitaire
{
    public class MultipleButtonState : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Button button;
        [Space]
        [SerializeField] private List<DataButtonState> dataButttonsState;
        [Space]
        [HideInInspector] private bool onNormal;
        [HideInInspector] private bool onHover;
        [HideInInspector] private bool onPressed;
        [HideInInspector] private bool onDisabled;

        public Button Button { get => button; set => button = value; }
        public List<DataButtonState> DataButttonsState { get => dataButttonsState; set => dataButttonsState = value; }
        public bool OnNormal { get => onNormal; set => onNormal = value; }
        public bool OnHover { get => onHover; set => onHover = value; }
        public bool OnPressed { get => onPressed; set => onPressed = value; }
        public bool OnDisabled { get => onDisabled; set => onDisabled = value; }

        private void Awake()
		{
            // Falls back to a Button on the same GameObject when none is assigned; Button may
            // still be null afterwards, which Enabled and Disabled check for.
            if (Button == null)
			{
                Button = GetComponent<Button>();
            }
        }

		private void OnEnable()
		{
            // Re-activation applies the visuals that match OnDisabled, because the flag keeps its
            // value while the object is inactive.
            if (!OnDisabled)
            {
                for (int i = 0; i < DataButttonsState.Count; i++)
                {
                    DataButttonsState[i].SetNormalState();
                }
            }
            else
            {
                for (int i = 0; i < DataButttonsState.Count; i++)
                {
                    DataButttonsState[i].SetDisableState();
                }
            }

            // Hover is cleared so a release before a new enter event shows the normal state;
            // OnPressed is left as it was.
            OnHover = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                for (int i = 0; i < DataButttonsState.Count; i++)
                {
                    DataButttonsState[i].SetPressedState();
                }

                OnPressed = true;

                // The click sound plays on press rather than release, and only while not disabled.
                AudioController.Instance.PlaySound(AudioKeys.Click1);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // Releasing while still over the element returns to hover; releasing elsewhere
                // returns to normal.
                if (OnHover)
                {
                    for (int i = 0; i < DataButttonsState.Count; i++)
                    {
                        DataButttonsState[i].SetHoverState();
                    }
                }
                else
                {
                    for (int i = 0; i < DataButttonsState.Count; i++)
                    {
                        DataButttonsState[i].SetNormalState();
                    }
                }

                OnPressed = false;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // OnPressed is still true when the pointer was pressed here, dragged out and
                // brought back before release, so the pressed look is restored.
                if (OnPressed)
                {
                    for (int i = 0; i < DataButttonsState.Count; i++)
                    {
                        DataButttonsState[i].SetPressedState();
                    }
                }
                else
                {
                    for (int i = 0; i < DataButttonsState.Count; i++)
                    {
                        DataButttonsState[i].SetHoverState();
                    }
                }

                OnHover = true;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // Leaving always shows normal, even mid-press; OnPressed is kept so that re-entry
                // can restore the pressed look.
                for (int i = 0; i < DataButttonsState.Count; i++)
                {
                    DataButttonsState[i].SetNormalState();
                }

                OnHover = false;
            }
        }

        public void Enabled()
        {
            for (int i = 0; i < DataButttonsState.Count; i++)
            {
                DataButttonsState[i].SetNormalState();
            }

            // Clearing all three flags makes the next pointer event start from the normal state.
            OnPressed = false;
            OnHover = false;
            OnDisabled = false;

            if (Button != null)
            {
                Button.interactable = true;
            }
        }

        public void Disabled()
        {
            for (int i = 0; i < DataButttonsState.Count; i++)
            {
                DataButttonsState[i].SetDisableState();
            }

            // OnHover and OnPressed are left untouched here; Enabled clears them later.
            OnDisabled = true;

            if (Button != null)
            {
                Button.interactable = false;
            }
        }

        /// <summary>
        /// Loops forever, so the caller has to stop it, and it steps scale by a fixed 0.01 per
        /// frame, so its speed depends on frame rate. From (1,1,1) the distance to (1.1,1.1,1.1) is
        /// about 0.173, so growing takes 18 frames and shrinking another 18.
        /// </summary>
        public IEnumerator Pulsate()
        {
            bool growing = true;
            while (true)
            {
                if (growing)
                {
                    // The exact equality test works because MoveTowards returns the target itself
                    // once the remaining distance is within the step.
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
                    if (gameObject.transform.localScale != new Vector3(1f, 1f, 1f))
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
    }
}

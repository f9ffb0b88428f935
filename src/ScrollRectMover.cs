/*
 * Positions a ScrollRect's content. Awake stores the content's starting position, plus its
 * absolute starting x as a clamp limit. ScrollToBase returns to that position. ScrollTo jumps
 * either by normalized position or by a clamped vertical offset, and MoveTo animates the content
 * horizontally to a clamped x over about 0.2 seconds. The two value-changed handlers keep an
 * optional Scrollbar in step with the ScrollRect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    public class ScrollRectMover : MonoBehaviour
    {
        [Space]
        [SerializeField] private ScrollRect scrollRect;
        [Space]
        [SerializeField] private Scrollbar scrollbar;
        [Space]
        [SerializeField] private Vector3 offset;
        [HideInInspector] private float scrollRectBaseLenght;
        [HideInInspector] private Vector3 scrollRectBasePosition;

        public ScrollRect ScrollRect { get => scrollRect; set => scrollRect = value; }
        public Scrollbar Scrollbar { get => scrollbar; set => scrollbar = value; }
        public Vector3 Offset { get => offset; set => offset = value; }
        public float ScrollRectBaseLenght { get => scrollRectBaseLenght; set => scrollRectBaseLenght = value; }
        public Vector3 ScrollRectBasePosition { get => scrollRectBasePosition; set => scrollRectBasePosition = value; }

        private void Awake()
        {
            // Captured once here so ScrollToBase restores the layout from before any scrolling.
            ScrollRectBasePosition = scrollRect.content.transform.localPosition;
            // The distance of the content's starting x from 0 is kept as the clamp limit for
            // ScrollTo and MoveToTarget.
            ScrollRectBaseLenght = Mathf.Abs(scrollRect.content.transform.localPosition.x);
        }

        public void ScrollToBase()
		{
            ScrollRect.content.transform.localPosition = ScrollRectBasePosition;
        }

        public void ScrollTo(RectTransform targetTransform)
        {
            if (ScrollRect.horizontal)
            {
                // The target's local x is divided by half the content width plus Offset.x and
                // clamped to 0..1. For example, with content width 2000, Offset.x 0 and a target
                // at x 500, 500 / 1000 gives 0.5, and any negative x gives 0.
                ScrollRect.horizontalNormalizedPosition = Mathf.Clamp(targetTransform.localPosition.x / (ScrollRect.content.sizeDelta.x / 2f + Offset.x), 0f, 1f);
            }
            if (ScrollRect.vertical)
            {
                ScrollRect.verticalNormalizedPosition = Mathf.Clamp(targetTransform.localPosition.y / (ScrollRect.content.sizeDelta.y / 2f + Offset.y), 0f, 1f);
            }
        }

        public void ScrollTo(Vector3 targetPosition)
        {
            // Only y is taken from the target and x is set to 0; with a limit of 800, a y of 1200
            // becomes 800.
            ScrollRect.content.localPosition = new Vector2(0f, Mathf.Clamp(targetPosition.y, -ScrollRectBaseLenght, ScrollRectBaseLenght));
        }

        public void MoveTo(RectTransform targetTransform)
        {
            StopAllCoroutines();
            // InverseTransformPoint converts the target's world position into the content's local
            // space before MoveToTarget clamps it.
            StartCoroutine(MoveToTarget(ScrollRect.content.transform.InverseTransformPoint(targetTransform.position)));
        }

        public void MoveTo(Vector3 targetPosition)
        {
            StopAllCoroutines();
            StartCoroutine(MoveToTarget(targetPosition));
        }

        private IEnumerator MoveToTarget(Vector3 targetPosition)
        {
            Vector3 tempBasePosition = ScrollRect.content.localPosition;

            // Only x moves: y is forced to 0 and x is clamped to plus or minus the limit taken in
            // Awake.
            Vector3 tempTargetPosition = new Vector2(Mathf.Clamp(targetPosition.x, -ScrollRectBaseLenght, ScrollRectBaseLenght), 0f);

            float tempProgress = 0f;

            // Progress grows by 5 per second and Lerp clamps it at 1, so after about 0.2 s the
            // content sits exactly on the target and the equality check ends the loop.
            while (ScrollRect.content.localPosition != tempTargetPosition)
            {
                ScrollRect.content.localPosition = Vector3.Lerp(tempBasePosition, tempTargetPosition, tempProgress);

                tempProgress += Time.deltaTime * 5f;

                yield return null;
            }
        }

        public void OnScrollRectValueChanged(Vector2 value)
        {
            if (Scrollbar != null)
            {
                // When both axes are enabled, the vertical value is written last and is the one
                // kept.
                if (ScrollRect.horizontal)
                {
                    Scrollbar.value = value.x;
                }

                if (ScrollRect.vertical)
                {
                    Scrollbar.value = value.y;
                }
            }
        }

        public void OnScrollbarValueChanged(float value)
        {
            if (ScrollRect != null)
            {
                // The scrollbar drives only the vertical normalized position.
                ScrollRect.verticalNormalizedPosition = value;
            }
        }
    }
}

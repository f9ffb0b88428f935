/*
 * Moves a GameObject in local space toward a target over a set time while lerping its scale and,
 * in one variant, its sprite renderer size, and fires start and finish callbacks around the
 * motion. Initialize prepares the sprite renderer and activates the object. Each MoveTo overload
 * stops any running coroutine, then starts one of the two MoveToTarge coroutines, filling in any
 * argument it does not take from the Default fields. IsMove is true while a coroutine is moving
 * the object. When IsDisabledAfterMove is set, the object deactivates DefaultDelayDesableTime
 * seconds after it arrives.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    public class MovingObject : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer mainSpriteRenderer;
        [Space]
        [SerializeField] private Animator animator;
        [Space]
        [Header("Default Value")]
        [SerializeField] private Vector3 defaultStartPosition = Vector3.zero;
        [Space]
        [SerializeField] private Vector3 defaultFinishPosition = Vector3.zero;
        [Space]
        [SerializeField] private float defaultTime = 1f;
        [Space]
        [SerializeField] private Vector3 defaultFinishScale = Vector3.one;
        [Space]
        [SerializeField] private Vector3 defaultFinishSize = Vector3.one;
        [Space]
        [SerializeField] private UnityEvent defaultStartMoveEvent;
        [Space]
        [SerializeField] private UnityEvent defaultFinishMoveEvent;
        [Space]
        [SerializeField] private float defaultDelayDisableTime;
        [Space]
        [SerializeField] private bool isDisabledAfterMove;
        [Space][Header("Buffer")]
        [SerializeField] private Vector3 bufferFinishPosition;
        [Space]
        [SerializeField] private bool isMove;

        public SpriteRenderer MainSpriteRenderer { get => mainSpriteRenderer; set => mainSpriteRenderer = value; }
        public Animator Animator { get => animator; set => animator = value; }
        public Vector3 DefaultStartPosition { get => defaultStartPosition; set => defaultStartPosition = value; }
        public Vector3 DefaultFinishPosition { get => defaultFinishPosition; set => defaultFinishPosition = value; }
        public float DefaultTime { get => defaultTime; set => defaultTime = value; }
        public Vector3 DefaultFinishScale { get => defaultFinishScale; set => defaultFinishScale = value; }
        public Vector3 DefaultFinishSize { get => defaultFinishSize; set => defaultFinishSize = value; }
        public UnityEvent DefaultStartMoveEvent { get => defaultStartMoveEvent; set => defaultStartMoveEvent = value; }
        public UnityEvent DefaultFinishMoveEvent { get => defaultFinishMoveEvent; set => defaultFinishMoveEvent = value; }
        public float DefaultDelayDesableTime { get => defaultDelayDisableTime; set => defaultDelayDisableTime = value; }
        public bool IsDisabledAfterMove { get => isDisabledAfterMove; set => isDisabledAfterMove = value; }
        public Vector3 BufferFinishPosition { get => bufferFinishPosition; set => bufferFinishPosition = value; }
        public bool IsMove { get => isMove; set => isMove = value; }

        /// <summary>
        /// The sprite, sorting and size go to the sprite renderer only when one is assigned; the
        /// object is activated either way so it can be moved afterwards.
        /// </summary>
        public void Initialize(Sprite sprite, string sortingLayerName, int sortingOrder, Vector3 startScale, Vector2 startSize)
        {
            if (MainSpriteRenderer != null)
			{
                MainSpriteRenderer.sprite = sprite;
                MainSpriteRenderer.sortingLayerName = sortingLayerName;
                MainSpriteRenderer.sortingOrder = sortingOrder;
                // Size only changes what is drawn when the renderer uses sliced or tiled draw
                // mode.
                MainSpriteRenderer.size = startSize;
            }

            gameObject.SetActive(true);
        }

        public void PlayAnimation(string animationName)
		{
            if (Animator != null)
			{
                // Enabling first lets a previously disabled Animator update and show the requested
                // state.
                Animator.enabled = true;
                Animator.Play(animationName);
            }
        }

        public void MoveTo()
        {
            // Stopping every coroutine keeps only one movement running on this object and also
            // cancels any pending post-move deactivation.
            StopAllCoroutines();
            StartCoroutine(MoveToTarge(DefaultFinishPosition, DefaultTime, DefaultFinishScale, () => 
            { 
                DefaultStartMoveEvent.Invoke(); 
            }, () => 
            {
                DefaultFinishMoveEvent.Invoke(); 
            }));
        }

        public void MoveTo(Vector3 targetPosition)
        {
            StopAllCoroutines();
            StartCoroutine(MoveToTarge(targetPosition, DefaultTime, DefaultFinishScale, () =>
            {
                DefaultStartMoveEvent.Invoke();
            }, () =>
            {
                DefaultFinishMoveEvent.Invoke();
            }));
        }

        public void MoveTo(Vector3 targetPosition, bool resetToStartPosition)
        {
            if (resetToStartPosition)
            {
                // The reset happens before the coroutine captures transform.localPosition, so the
                // lerp begins at DefaultStartPosition.
                transform.localPosition = DefaultStartPosition;
            }

            StopAllCoroutines();
            StartCoroutine(MoveToTarge(targetPosition, DefaultTime, DefaultFinishScale, () =>
            {
                DefaultStartMoveEvent.Invoke();
            }, () =>
            {
                DefaultFinishMoveEvent.Invoke();
            }));
        }

        /// <summary>
        /// Caller-supplied callbacks replace the default UnityEvents; either may be null, since the
        /// coroutine invokes them with ?.
        /// </summary>
        public void MoveTo(Vector3 targetPosition, bool resetToStartPosition, UnityAction startMoveAction, UnityAction finishMoveAction)
        {
            if (resetToStartPosition)
            {
                transform.localPosition = DefaultStartPosition;
            }

            StopAllCoroutines();
            StartCoroutine(MoveToTarge(targetPosition, DefaultTime, DefaultFinishScale, startMoveAction, finishMoveAction));
        }

        public void MoveTo(Vector3 targetPosition, float time, Vector3 finishScale, Vector2 finishSize, UnityAction startMoveAction, UnityAction finishMoveAction)
        {
            // Scale is reset before the coroutine reads it as the starting scale, so this overload
            // always scales from (1,1,1) to finishScale.
            transform.localScale = Vector3.one;

            StopAllCoroutines();
            StartCoroutine(MoveToTarge(targetPosition, time, finishScale, finishSize, startMoveAction, finishMoveAction));
        }

        private System.Collections.IEnumerator MoveToTarge(Vector3 targetPosition, float time, Vector3 finishScale, Vector2 finishSize, UnityAction startMoveAction, UnityAction finishMoveAction)
        {
            IsMove = true;

            // Start values are captured once, so each frame interpolates from a fixed origin
            // rather than from the current position.
            Vector3 tempBasePosition = transform.localPosition;

            Vector3 tempBaseScale = transform.localScale;
            Vector2 tempBaseSize = MainSpriteRenderer.size;

            float currentMoveTime = 0f;

            startMoveAction?.Invoke();

            // The 0.15 s pause sits between the start callback and the first movement frame, so
            // the object holds still briefly after startMoveAction runs.
            yield return new WaitForSeconds(0.15f);

            // Lerp clamps its factor to 1, so once elapsed time passes time the position lands on
            // the target and the loop ends. It also ends as soon as the object is within 0.1 of
            // the target, leaving scale and size at that frame's interpolated values. If the
            // object starts within 0.1, no frame runs and scale and size stay unchanged.
            while (Vector3.Distance(transform.localPosition, targetPosition) > 0.1f)
            {
                // Example with time 2: after 0.5 s the factor is 0.25, so position, scale and size
                // are each a quarter of the way from their start values to their targets.
                transform.localPosition = Vector3.Lerp(tempBasePosition, targetPosition, currentMoveTime / time);
                transform.localScale = Vector3.Lerp(tempBaseScale, finishScale, currentMoveTime / time);
                MainSpriteRenderer.size = Vector2.Lerp(tempBaseSize, finishSize, currentMoveTime / time);

                // Elapsed time is advanced after the step is applied, so the first frame uses
                // factor 0 and leaves the object at its start values.
                currentMoveTime += Time.deltaTime;

                yield return null;
            }

            IsMove = false;

            finishMoveAction?.Invoke();

            if (IsDisabledAfterMove)
            {
                // This wait runs inside the same coroutine, so StopAllCoroutines from a new MoveTo
                // cancels it.
                yield return new WaitForSeconds(DefaultDelayDesableTime);
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same sequence as the other coroutine but leaves the sprite renderer size alone, so it
        /// does not touch MainSpriteRenderer at all.
        /// </summary>
        private System.Collections.IEnumerator MoveToTarge(Vector3 targetPosition, float time, Vector3 finishScale, UnityAction startMoveAction, UnityAction finishMoveAction)
        {
            IsMove = true;

            Vector3 tempBasePosition = transform.localPosition;
            Vector3 tempBaseScale = transform.localScale;

            float currentMoveTime = 0f;

            startMoveAction?.Invoke();

            yield return new WaitForSeconds(0.15f);

            while (Vector3.Distance(transform.localPosition, targetPosition) > 0.1f)
            {
                transform.localPosition = Vector3.Lerp(tempBasePosition, targetPosition, currentMoveTime / time);
                transform.localScale = Vector3.Lerp(tempBaseScale, finishScale, currentMoveTime / time);

                currentMoveTime += Time.deltaTime;

                yield return null;
            }

            IsMove = false;

            finishMoveAction?.Invoke();

            if (IsDisabledAfterMove)
            {
                yield return new WaitForSeconds(DefaultDelayDesableTime);
                gameObject.SetActive(false);
            }
        }
    }
}

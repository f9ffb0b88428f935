/*
 * Flies a currency icon from its current local position to a target while lerping its scale and
 * sprite size, then runs a finish action and hides itself. MoveTo picks the coin or resource sound
 * by currency type. It then resets the scale to one and cancels any earlier flight before starting
 * the new coroutine, so every flight starts from scale one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    public class CurrencyMovingObject : MovingObject
    {

        [Space]
        [SerializeField]
        private Currency currentCurrency;


        public Currency CurrentCurrency
        {
            get
            {
                return currentCurrency;
            }

            set
            {
                currentCurrency = value;
            }
        }


        public void MoveTo(Vector3 targetPosition, float time, Vector3 finishScale, Vector2 finishSize, UnityAction finishMoveAction)
        {
            transform.localScale = Vector3.one;

            if (CurrentCurrency.Type == CurrencyTypes.Coins)
            {
                AudioController.Instance.PlaySound(AudioKeys.CoinMove);
            }
            else
            {
                AudioController.Instance.PlaySound(AudioKeys.ResourceMove);
            }

            StopAllCoroutines();
            StartCoroutine(MoveToTarge(targetPosition, time, finishScale, finishSize, finishMoveAction));
        }



        private IEnumerator MoveToTarge(Vector3 targetPosition, float time, Vector3 finishScale, Vector2 finishSize, UnityAction finishMoveAction)
        {
            IsMove = true;

            Vector3 tempBasePosition = transform.localPosition;

            Vector3 tempBaseScale = transform.localScale;

            Vector2 tempBaseSize = MainSpriteRenderer.size;

            float currentMoveTime = 0;

            // Movement starts after a 0.15 second pause, and the lerp clock only begins counting
            // once the pause is over.
            yield return new WaitForSeconds(0.15f);

            // Vector3.Lerp clamps its factor to 1, so once currentMoveTime reaches time the
            // position equals targetPosition and the loop ends. For example, a time of 0.5 at 60
            // frames per second takes about 30 frames.
            while (transform.localPosition != targetPosition)
            {
                transform.localPosition = Vector3.Lerp(tempBasePosition, targetPosition, currentMoveTime / time);

                transform.localScale = Vector3.Lerp(tempBaseScale, finishScale, currentMoveTime / time);

                MainSpriteRenderer.size = Vector2.Lerp(tempBaseSize, finishSize, currentMoveTime / time);

                currentMoveTime += Time.deltaTime;
                yield return null;
            }

            IsMove = false;
            // The action runs while the object is still active, before it is hidden.
            finishMoveAction?.Invoke();

            gameObject.SetActive(false);
        }

        

    }
}

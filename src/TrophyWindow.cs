/*
 * Displays one trophy card for a limited time. Enable assigns and refreshes the trophy, activates
 * the object, plays "Enable" and starts a five-second timer that then plays "Disable".
 * RequstDisable plays "Disable" at once, and Disable only deactivates the object.
 */
using System.Collections;
using UnityEngine;

namespace Solitaire
{
    public class TrophyWindow : MonoBehaviour
    {
        #region Fields & Properties

        [SerializeField]
        private Trophy trophy;

        [Space]
        [SerializeField]
        private Animator animator;

        public Trophy Trophy { get => trophy; set => trophy = value; }
        public Animator Animator { get => animator; set => animator = value; }

        #endregion

        #region Methods

        public void Enable(TrophiesTypes type)
        {
            this.Trophy.Type = type;
            this.Trophy.Initialize();

            this.gameObject.SetActive(true);

            this.Animator.Play("Enable");
            // Stopping any earlier timer restarts the five seconds when a new trophy replaces one
            // still on screen.
            this.StopAllCoroutines();
            this.StartCoroutine(this.AutoDisable());
        }

        private IEnumerator AutoDisable()
        {
            yield return new WaitForSeconds(5.0f);

            this.Animator.Play("Disable");
        }

        public void RequstDisable()
        {
            this.StopAllCoroutines();

            this.Animator.Play("Disable");
        }

        public void Disable()
        {
            this.gameObject.SetActive(false);
        }

        #endregion
    }
}

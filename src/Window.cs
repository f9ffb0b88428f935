/*
 * Marks the game as having a window open while this object is active, through
 * Game.Instance.AnyWindowActive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    public class Window : MonoBehaviour
    {
        #region MonoBehaviour

        #region Functions

        private void OnEnable()
        {
            Game.Instance.AnyWindowActive = true;
        }
        private void OnDisable()
        {
            Game.Instance.AnyWindowActive = false;
        }

        /// <summary>
        /// Sets the flag again each physics step, so another window's OnDisable clearing it does
        /// not stick while this one stays open.
        /// </summary>
        private void FixedUpdate()
        {
            Game.Instance.AnyWindowActive = true;
        }

        #endregion

        #endregion


        #region Custom

        #region Functions

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
        public void Destroy()
        {
            Destroy(gameObject);
        }

        #endregion

        #endregion
    }
}

/*
 * Marks a window as open: while this object is active Game.Instance.AnyWindowActive stays set, and
 * disabling the object clears it.
 */
namespace Solitaire
{
    using UnityEngine;
    public class Blocker : MonoBehaviour
    {
        #region Methods
        private void OnEnable()
        {
            Game.Instance.AnyWindowActive = true;
        }
        private void OnDisable()
        {
            Game.Instance.AnyWindowActive = false;
        }
        private void FixedUpdate()
        {
            // Reasserted every physics step, so another blocker's OnDisable clearing the flag does
            // not unlock input while this one is still active.
            Game.Instance.AnyWindowActive = true;
        }
        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
        public void Destroy()
        {
            Destroy(gameObject);
        }
        #endregion
    }
}

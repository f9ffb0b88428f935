/*
 * Leaves the trophies scene by loading whatever scene ScenesController reports as last active.
 */
using UnityEngine;

namespace Solitaire
{
    public class TrophiesController : MonoBehaviour
    {
        #region Methods

        public void LoadLastScene()
        {
            ScenesController.LoadSceneAsync(ScenesController.LastActiveScene);
        }

        #endregion
    }
}

/*
 * Treats a diary page as available once the current profile has achieved the dialog state whose id
 * is DialogIdToAvailable.
 */
using UnityEngine;

namespace Solitaire
{
    public class DiaryPage : MonoBehaviour
    {
        #region Fields & Properties  

        [Space]
        [SerializeField]
        private int dialogIdToAvailable;

        public int DialogIdToAvailable { get => dialogIdToAvailable; set => dialogIdToAvailable = value; }

        #endregion

        #region Methods

        public bool IsActive()
        {
            // Reads the profile on every call, so the result follows profile changes without
            // caching.
            return ProfilesController.Instance.CurrentProfile.GetDialogsShowedStateWithId(this.DialogIdToAvailable).Achieved;
        }

        #endregion
    }
}

/*
 * Queues trophy notifications and shows them one at a time in a single TrophyWindow. ShowTrophy
 * appends to the queue and starts showing only when the window is hidden. ShowNextTrophy takes the
 * head of the queue, plays the sound, displays it, marks it shown in the profile and removes it.
 * When the queue is empty it hides the window instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    public class TrophiesWindowsController : MonoBehaviour
    {
        #region Fields & Properties

        private static TrophiesWindowsController instance;

        [SerializeField]
        private TrophyWindow trophyWindow;

        [Space]
        [SerializeField]
        private List<TrophiesTypes> trophiesQueue;

        public static TrophiesWindowsController Instance { get => instance; set => instance = value; }
        public TrophyWindow TrophyWindow { get => trophyWindow; set => trophyWindow = value; }
        public List<TrophiesTypes> TrophiesQueue { get => trophiesQueue; set => trophiesQueue = value; }

        #endregion

        #region Methods

        private void Awake()
        {
            Instance = this;
            // Kept alive across scene loads so queued trophies and the singleton survive scene
            // changes.
            DontDestroyOnLoad(this.gameObject);
        }

        public void ShowTrophy(TrophiesTypes type) 
        {
            TrophiesQueue.Add(type);

            // While a trophy is on screen, new ones just wait in the queue until ShowNextTrophy
            // runs again.
            if (!this.TrophyWindow.gameObject.activeInHierarchy)
            {
                this.ShowNextTrophy();
            }
        }

        public void ShowNextTrophy()
        {
            if (TrophiesQueue.Count > 0)
            {
                AudioController.Instance.PlaySound(AudioKeys.TrophyAchieved);

                this.TrophyWindow.Enable(TrophiesQueue[0]);
                ProfilesController.Instance.CurrentProfile.SetTrophyShowedState(TrophiesQueue[0], true);

                // Removed only after it has been shown and recorded, so the head is always the
                // trophy currently being displayed.
                this.TrophiesQueue.RemoveAt(0);
            }
            else
            {
                this.TrophyWindow.Disable();
            }
        }

        #endregion
    }
}

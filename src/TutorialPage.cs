/*
 * Steps through a list of tutorial step objects, showing only the one at CurrentStep. Start shows
 * the first step, NextStep advances one, and Reset returns to step 0. Once the index passes the
 * last step, the page fires ClosePageEvent and deactivates itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    public class TutorialPage : MonoBehaviour
    {
        #region Fields & Properties

        [Space]
        [SerializeField]
        private int id;

        [Space]
        [SerializeField]
        private int worldIdToAvailable;
        [Space]
        [SerializeField]
        private int levelIdToAvailable;
        [Space]
        [SerializeField]
        private int hiddenObjectIdToAvailable;

        [Space]
        [SerializeField]
        private List<TutorialStep> pageSteps;

        [Space]
        [SerializeField]
        private UnityEvent closePageEvent;

        [Space]
        [HideInInspector]
        private int currentStep;

        public int Id { get => id; set => id = value; }
        public int WorldIdToAvailable { get => worldIdToAvailable; set => worldIdToAvailable = value; }
        public int LevelIdToAvailable { get => levelIdToAvailable; private set => levelIdToAvailable = value; }
        public int HiddenObjectIdToAvailable { get => hiddenObjectIdToAvailable; set => hiddenObjectIdToAvailable = value; }
        public List<TutorialStep> PageSteps { get => pageSteps; set => pageSteps = value; }
        public UnityEvent ClosePageEvent { get => closePageEvent; set => closePageEvent = value; }
        public int CurrentStep { get => currentStep; set => currentStep = value; }

        #endregion

        #region Methods

        private void Start()
        {
            // Start runs once per component, so a page that was closed and later reactivated shows
            // no step until Reset is called.
            this.ActivateStep();
        }

        public void NextStep()
        {
            this.CurrentStep ++;

            this.ActivateStep();
        }

        private void ActivateStep()
        {
            // Every step is hidden first, so at most one step is visible and none stays visible
            // once the page closes.
            for (int i = 0; i < this.PageSteps.Count; i++)
            {
                this.PageSteps[i].gameObject.SetActive(false);
            }

            // For example, with 3 steps, index 2 shows the last step and index 3 closes the page.
            if (this.CurrentStep < this.PageSteps.Count)
            {
                this.PageSteps[this.CurrentStep].gameObject.SetActive(true);
            }
            else
            {
                // Guards against an event that was never assigned.
                if (this.ClosePageEvent != null)
                {
                    this.ClosePageEvent.Invoke();
                }

                this.gameObject.SetActive(false);
            }
        }

        public void Reset()
        {
            this.CurrentStep = 0;

            this.ActivateStep();
        }

        #endregion
    }
}

/*
 * Describes one dialog as an ordered list of steps and walks through them, asking the
 * DialogsController singleton to display each step. Initialize resets to step 0 and fires the
 * start event. IncreaseStep and DecreaseStep move the cursor and show the new step, and the
 * controller takes IncreaseStep's false return as the signal to close the dialog. The controller
 * reads Key, Id, LevelIdToAvailable and Autoplay to decide which page to open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    [System.Serializable]
    public class DialogPage
    {
        [SerializeField]
        private string key = null;

        [SerializeField]
        private int id = 0;

        [SerializeField]
        private int levelIdToAvailable = 0;

        [SerializeField]
        private bool autoplay = false;

        [Space]
        [SerializeField]
        private int currentStep = 0;

        [Space]
        [SerializeField]
        private List<DialogStep> dialogSteps = new List<DialogStep>();

        [Space]
        [SerializeField]
        private UnityEvent startDialogEvent = null;

        [Space]
        [SerializeField]
        private UnityEvent endDialogEvent = null;

        [Space]
        [SerializeField]
        private UnityEvent achievedEvent = null;





        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }
        
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public int LevelIdToAvailable
        {
            get
            {
                return levelIdToAvailable;
            }
            set
            {
                levelIdToAvailable = value;
            }
        }

        public bool Autoplay
        {
            get
            {
                return autoplay;
            }
            set
            {
                autoplay = value;
            }
        }

        public List<DialogStep> DialogSteps
        {
            get
            {
                return dialogSteps;
            }
            set
            {
                dialogSteps = value;
            }
        }

        /// <summary>
        /// Never stored below 0: decrementing from 0 leaves it at 0. It can reach
        /// DialogSteps.Count, the past-the-end value IncreaseStep uses to report the end.
        /// </summary>
        public int CurrentStep
        {
            get
            {
                return currentStep;
            }
            set
            {
                currentStep = value;
                if(currentStep < 0)
                {
                    currentStep = 0;
                }
            }
        }

        public UnityEvent StartDialogEvent
        {
            get
            {
                return startDialogEvent;
            }
            set
            {
                startDialogEvent = value;
            }
        }

        public UnityEvent EndDialogEvent
        {
            get
            {
                return endDialogEvent;
            }
            set
            {
                endDialogEvent = value;
            }
        }

        public UnityEvent AchievedEvent
        {
            get
            {
                return achievedEvent;
            }
            set
            {
                achievedEvent = value;
            }
        }



        /// <summary>
        /// Needs at least one step; with an empty list, the index-0 lookup throws after the start
        /// event has already fired. DialogsController.Instance must already be set.
        /// </summary>
        public void Initialize()
        {
            CurrentStep = 0;
            StartDialogEvent?.Invoke();
            DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);
        }

        /// <summary>
        /// Example with 3 steps: from step 1 it moves to 2, shows it and returns true. From step 2
        /// it moves to 3, shows nothing and returns false, leaving CurrentStep at 3.
        /// </summary>
        public bool IncreaseStep()
        {
            CurrentStep++;
            if(CurrentStep < DialogSteps.Count)
            {
                DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Always returns true. At step 0 the clamp keeps it at 0, so step 0 is shown again; from
        /// the past-the-end value it shows the last step. An empty list throws.
        /// </summary>
        public bool DecreaseStep()
        {
            CurrentStep--;
            DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);
            return true;
        }

        public void AddDialogStep(DialogStep step)
        {
            DialogSteps.Add(step);
        }
    }
}

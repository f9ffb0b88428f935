/*
 * Persistent singleton that queues named alerts and shows them one at a time in a pop-up window.
 * ShowAlert adds the first configured alert with the given name to the queue and, if the window is
 * not active, calls ShowNextAlert. ShowNextAlert waits until the loading screen has finished,
 * shows the front alert's text with the Enable animation, schedules Disable after five seconds and
 * removes that alert from the queue. ShowNextAlert is public, so alerts queued while the window is
 * active wait until it is called again.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    public class EventAlertSystemController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if several instances wake, the last one becomes Instance.
        /// </summary>
        private static EventAlertSystemController instance;

        [Space]
        [SerializeField]
        private List<EventAlert> eventAlerts;

        [Space][SerializeField] private GameObject alertWindowObject;

        [Space][SerializeField] private TMP_Text alertWindowText;

        [Space][SerializeField] private Animator alertWindowAnimator;


        /// <summary>
        /// The front of the queue is index 0, and the same EventAlert can be queued more than once.
        /// </summary>
        [Space]
        [HideInInspector]
        private List<EventAlert> eventAlertsQueue = new List<EventAlert>();


        public static EventAlertSystemController Instance
        {
            get
            {
                return instance;
            }

            set
            {
                instance = value;
            }
        }
        public List<EventAlert> EventAlerts
        {
            get
            {
                return eventAlerts;
            }

            set
            {
                eventAlerts = value;
            }
        }

        public GameObject AlertWindowObject
        {
            get
            {
                return alertWindowObject;
            }

            set
            {
                alertWindowObject = value;
            }
        }
        public TMP_Text AlertWindowText
        {
            get
            {
                return alertWindowText;
            }

            set
            {
                alertWindowText = value;
            }
        }
        public Animator AlertWindowAnimator
        {
            get
            {
                return alertWindowAnimator;
            }

            set
            {
                alertWindowAnimator = value;
            }
        }
        public List<EventAlert> EventAlertsQueue
        {
            get
            {
                return eventAlertsQueue;
            }

            set
            {
                eventAlertsQueue = value;
            }
        }

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }



        /// <summary>
        /// Unknown names are ignored; if names repeat, only the first match in EventAlerts is used.
        /// </summary>
        public void ShowAlert(string name)
        {
            for (int i = 0; i < EventAlerts.Count; i++)
            {
                if (EventAlerts[i].Name == name)
                {
                    EventAlertsQueue.Add(EventAlerts[i]);
                    if (!AlertWindowObject.activeInHierarchy)
                    {
                        ShowNextAlert();
                    }
                    return;
                }
            }
        }
        public void ShowNextAlert()
        {
            if (EventAlertsQueue.Count > 0)
            {
                // Stopping all coroutines also cancels the pending Disable of the previously shown
                // alert, so a new alert keeps the window up for its own full five seconds.
                StopAllCoroutines();
                StartCoroutine(WaitWileSceneLoaded(() =>
                {
                    AlertWindowText.text = EventAlertsQueue[0].GetEventAlertText();
                    AlertWindowObject.SetActive(true);
                    AlertWindowAnimator.Play("Enable");
                    StartCoroutine(DoAfterDelay(5f, () =>
                    {
                        AlertWindowAnimator.Play("Disable");
                    }));

                    // The alert is removed only once the wait ends and it is shown, so it stays
                    // queued for as long as loading lasts.
                    EventAlertsQueue.RemoveAt(0);
                }));
            }
        }


        private IEnumerator WaitWileSceneLoaded(UnityAction action)
        {
            // Waits both for Loading to clear and for LoadingObject to be deactivated.
            while (LoadingScreen.Instance.Loading || LoadingScreen.Instance.LoadingObject.activeInHierarchy)
            {
                yield return null;
            }
            action?.Invoke();
        }



        private IEnumerator DoAfterDelay(float delay, UnityAction action)
        {
            yield return new WaitForSeconds(delay);
            action?.Invoke();
        }

    }
}

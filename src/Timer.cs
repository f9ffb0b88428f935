/*
 * Counts down from BaseTime while IsAvailable is true, filling an optional Image from 0 toward 1
 * as time runs out. StartTimer resets the time and raises StartEvent; StopTimer, called either by
 * Update when time reaches zero or from outside, clears IsAvailable and raises EndEvent. AutoStart
 * starts the countdown in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace Solitaire
{
    public class Timer : MonoBehaviour
    {
        #region Variables

        #region Private

        [Space]
        [SerializeField]
        private float baseTime;

        [Space]
        [SerializeField]
        private float currentTime;

        [Space]
        [SerializeField]
        private bool autoStart;

        /// <summary>
        /// Gate for Update's countdown; if it is set true in the Inspector with CurrentTime at 0,
        /// the first frame calls StopTimer and raises EndEvent.
        /// </summary>
        [Space]
        [SerializeField]
        private bool isAvailable;

        [Space]
        [SerializeField]
        private Image timerImage;

        [Space]
        [SerializeField]
        private UnityEvent startEvent;

        [Space]
        [SerializeField]
        private UnityEvent endEvent;

        #endregion

        #region Public

        public float BaseTime
        {
            get { return baseTime; }
            set { baseTime = value; }
        }
        public float CurrentTime
        {
            get { return currentTime; }
            set { currentTime = value; }
        }
        public bool AutoStart
        {
            get { return autoStart; }
            set { autoStart = value; }
        }
        public bool IsAvailable
        {
            get { return isAvailable; }
            set { isAvailable = value; }
        }
        public Image TimerImage
        {
            get { return timerImage; }
            set { timerImage = value; }
        }
        public UnityEvent StartEvent
        {
            get { return startEvent; }
            set { startEvent = value; }
        }
        public UnityEvent EndEvent
        {
            get { return endEvent; }
            set { endEvent = value; }
        }

        #endregion

        #endregion


        #region MonoBehaviour

        #region Functions

        private void Start()
        {
            if (AutoStart)
            {
                StartTimer();
            }
        }
        /// <summary>
        /// Time is checked before subtracting, so StopTimer runs on the frame after CurrentTime
        /// drops to zero or below, not the same one.
        /// </summary>
        private void Update()
        {
            if (IsAvailable)
            {
                // With BaseTime 0 the timer stops on its first frame, before the division below is
                // reached.
                if (CurrentTime > 0)
                {
                    CurrentTime -= Time.deltaTime;

                    if (TimerImage != null)
                    {
                        // Fill is the elapsed share: BaseTime 4 with CurrentTime 1 gives 1 - 0.25
                        // = 0.75.
                        TimerImage.fillAmount = 1 - CurrentTime / BaseTime;
                    }
                }
                else
                {
                    StopTimer();
                }
            }
        }

        #endregion

        #endregion


        #region Custom

        #region Functions

        public void StartTimer()
        {
            CurrentTime = BaseTime;

            if (StartEvent != null)
            {
                StartEvent.Invoke();
            }

            // Set last, so StartEvent listeners see IsAvailable as false unless the timer was running.
            IsAvailable = true;
        }
        /// <summary>
        /// Raises EndEvent on every call, including an early stop while time remains.
        /// </summary>
        public void StopTimer()
        {
            IsAvailable = false;

            if (EndEvent != null)
            {
                EndEvent.Invoke();
            }
        }

        #endregion

        #endregion
    }
}

/*
 * Drives one tutorial step by firing ParameterizedEvent lists assigned in the inspector at
 * lifecycle points and on player input. While enabled, clicking any button in Objects invokes
 * every ButtonEvents entry. An idle timer fires NoActionEvents each time MaxNoActionTime seconds
 * pass without a mouse release or a triggered event. Mouse releases, enabling, disabling and
 * ActivateEvent also run DisableActionEvenets and restart the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    public class TutorialStep : MonoBehaviour
    {
        #region Fields & Properties

        /// <summary>
        /// Buttons that get click listeners on enable and lose them on disable.
        /// </summary>
        [SerializeField]
        private List<Button> objects;

        /// <summary>
        /// Idle limit in seconds. At 0 or below, NoActionEvents fire on every frame.
        /// </summary>
        [Space]
        [SerializeField]
        private float maxNoActionTime;
        [SerializeField]
        private float currentNoActionTime;

        [Space]
        [SerializeField]
        private List<ParameterizedEvent> awakenEvents;
        [SerializeField]
        private List<ParameterizedEvent> startingEvents;
        [SerializeField]
        private List<ParameterizedEvent> enabledEvents;
        [SerializeField]
        private List<ParameterizedEvent> disabledEvents;
        [SerializeField]
        private List<ParameterizedEvent> leftMouseButtonDownEvents;
        [SerializeField]
        private List<ParameterizedEvent> rightMouseButtonDownEvents;
        [SerializeField]
        private List<ParameterizedEvent> buttonEvents;
        [SerializeField]
        private List<ParameterizedEvent> noActionEvents;
        [SerializeField]
        private List<ParameterizedEvent> disableActionEvents;
        [SerializeField]
        private List<ParameterizedEvent> otherEvents;

        public List<Button> Objects { get => objects; set => objects = value; }
        public float MaxNoActionTime { get => maxNoActionTime; set => maxNoActionTime = value; }
        public float CurrentNoActionTime { get => currentNoActionTime; set => currentNoActionTime = value; }
        public List<ParameterizedEvent> AwakenEvents { get => awakenEvents; set => awakenEvents = value; }
        public List<ParameterizedEvent> StartingEvents { get => startingEvents; set => startingEvents = value; }
        public List<ParameterizedEvent> EnabledEvents { get => enabledEvents; set => enabledEvents = value; }
        public List<ParameterizedEvent> DisabledEvents { get => disabledEvents; set => disabledEvents = value; }
        public List<ParameterizedEvent> LeftMouseButtonDownEvents { get => leftMouseButtonDownEvents; set => leftMouseButtonDownEvents = value; }
        public List<ParameterizedEvent> RightMouseButtonDownEvents { get => rightMouseButtonDownEvents; set => rightMouseButtonDownEvents = value; }
        public List<ParameterizedEvent> ButtonEvents { get => buttonEvents; set => buttonEvents = value; }
        public List<ParameterizedEvent> NoActionEvents { get => noActionEvents; set => noActionEvents = value; }
        public List<ParameterizedEvent> DisableActionEvenets { get => disableActionEvents; set => disableActionEvents = value; }
        public List<ParameterizedEvent> OtherEvents { get => otherEvents; set => otherEvents = value; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds every ButtonEvents entry to every button, so 2 buttons and 3 events give 6
        /// listeners. It is paired with Finalize through OnEnable and OnDisable.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < this.Objects.Count; i++)
            {
                for (int s = 0; s < this.ButtonEvents.Count; s++)
                {
                    this.Objects[i].onClick.AddListener(this.ButtonEvents[s].Invoke);
                }
            }
        }

        /// <summary>
        /// Removes the same method-group delegates that Initialize added; delegate equality
        /// compares target and method, so each one is matched.
        /// </summary>
        public void Finalize()
        {
            for (int i = 0; i < this.Objects.Count; i++)
            {
                for (int s = 0; s < this.ButtonEvents.Count; s++)
                {
                    this.Objects[i].onClick.RemoveListener(this.ButtonEvents[s].Invoke);
                }
            }
        }

        private void Awake()
        {
            for (int i = 0; i < this.AwakenEvents.Count; i++)
            {
                this.AwakenEvents[i].Invoke();
            }

            this.CurrentNoActionTime = 0;
        }

        private void Start()
        {
            for (int i = 0; i < this.StartingEvents.Count; i++)
            {
                this.StartingEvents[i].Invoke();
            }

            this.CurrentNoActionTime = 0;
        }

        private void Update()
        {
            // When the limit is reached, the counter returns to 0 rather than keeping the
            // overshoot. For example, with a limit of 5 and no clicks, the idle events fire about
            // every 5 seconds.
            this.CurrentNoActionTime += Time.deltaTime;

            if (this.CurrentNoActionTime >= this.MaxNoActionTime)
            {
                for (int i = 0; i < this.NoActionEvents.Count; i++)
                {
                    this.NoActionEvents[i].Invoke();
                }

                this.CurrentNoActionTime = 0;
            }

            // Reacts to mouse button release. The right-button branch runs only when the left
            // button was not also released in the same frame.
            if (Input.GetMouseButtonUp(0))
            {
                for (int s = 0; s < this.LeftMouseButtonDownEvents.Count; s++)
                {
                    this.LeftMouseButtonDownEvents[s].Invoke();
                }

                for (int s = 0; s < this.DisableActionEvenets.Count; s++)
                {
                    this.DisableActionEvenets[s].Invoke();
                }

                this.CurrentNoActionTime = 0;
            }
            else if (Input.GetMouseButtonUp(1))
            {
                for (int s = 0; s < this.RightMouseButtonDownEvents.Count; s++)
                {
                    this.RightMouseButtonDownEvents[s].Invoke();
                }

                for (int s = 0; s < this.DisableActionEvenets.Count; s++)
                {
                    this.DisableActionEvenets[s].Invoke();
                }

                this.CurrentNoActionTime = 0;
            }
        }

        /// <summary>
        /// Listeners are attached first, then the enabled events and the disable-action events run,
        /// and the idle timer restarts.
        /// </summary>
        private void OnEnable()
        {
            this.Initialize();

            for (int i = 0; i < this.EnabledEvents.Count; i++)
            {
                this.EnabledEvents[i].Invoke();
            }

            for (int s = 0; s < this.DisableActionEvenets.Count; s++)
            {
                this.DisableActionEvenets[s].Invoke();
            }

            this.CurrentNoActionTime = 0;
        }

        private void OnDisable()
        {
            // Listeners are detached before the disabled events run, so those events cannot be
            // triggered again by this step's buttons.
            this.Finalize();

            for (int i = 0; i < this.DisabledEvents.Count; i++)
            {
                this.DisabledEvents[i].Invoke();
            }

            for (int s = 0; s < this.DisableActionEvenets.Count; s++)
            {
                this.DisableActionEvenets[s].Invoke();
            }

            this.CurrentNoActionTime = 0;
        }

        public void ActivateEvent(int value = 0)
        {
            // An out-of-range index or an event that throws is absorbed by the empty catch. In
            // that case the disable-action events and the timer reset are skipped.
            try
            {
                this.OtherEvents[value].Invoke();

                for (int i = 0; i < this.DisableActionEvenets.Count; i++)
                {
                    this.DisableActionEvenets[i].Invoke();
                }

                this.CurrentNoActionTime = 0;
            }
            catch
            {

            }
        }

        public void ActivateAllOtherEvents()
        {
            for (int i = 0; i < this.OtherEvents.Count; i++)
            {
                // Each entry is tried separately, so one failing event does not stop the rest.
                // Unlike ActivateEvent, this runs no disable-action events, and the timer resets
                // only after a call that succeeds.
                try
                {
                    this.OtherEvents[i].Invoke();

                    this.CurrentNoActionTime = 0;
                }
                catch
                {

                }
            }
        }

        #endregion
    }
}

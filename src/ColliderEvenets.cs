/*
 * Relays Unity's mouse and 2D trigger callbacks on this object to Inspector-assigned Event fields,
 * so listeners can be wired without code. The mouse callbacks pass null as the event argument,
 * while the trigger callback passes the other Collider2D.
 */
using UnityEngine;
using UnityEngine.Events;
namespace Solitaire
{
    public class ColliderEvenets : MonoBehaviour
    {

        /// <summary>
        /// Each field is a serialized Event, which takes one object argument.
        /// </summary>
        [Space]
        [Header("Events")]
        [SerializeField]
        private Event onMouseDownEvent;

        [Space]
        [SerializeField]
        private Event onMouseEnterEvent;

        [Space]
        [SerializeField]
        private Event onMouseExitEvent;

        [Space]
        [SerializeField]
        private Event onTriggerStay2DEvent;


        public Event OnMouseDownEvent
        {
            get
            {
                return onMouseDownEvent;
            }

            set
            {
                onMouseDownEvent = value;
            }
        }
        public Event OnMouseEnterEvent
        {
            get
            {
                return onMouseEnterEvent;
            }

            set
            {
                onMouseEnterEvent = value;
            }
        }
        public Event OnMouseExitEvent
        {
            get
            {
                return onMouseExitEvent;
            }

            set
            {
                onMouseExitEvent = value;
            }
        }
        public Event OnTriggerStay2DEvent
        {
            get
            {
                return onTriggerStay2DEvent;
            }

            set
            {
                onTriggerStay2DEvent = value;
            }
        }


        /// <summary>
        /// Unity calls the mouse callbacks only when the object has a collider under the pointer.
        /// </summary>
        private void OnMouseDown()
        {
            // Mouse events carry no data, so null is passed as the argument.
            OnMouseDownEvent.Invoke(null);
        }

        private void OnMouseEnter()
        {
            OnMouseEnterEvent.Invoke(null);
        }
        private void OnMouseExit()
        {
            OnMouseExitEvent.Invoke(null);
        }

        /// <summary>
        /// Unity calls this on each physics step while the overlap lasts, so listeners run
        /// repeatedly, not once.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collision)
        {
            OnTriggerStay2DEvent.Invoke(collision);
        }


    }
}

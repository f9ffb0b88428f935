/*
 * Pairs a name with a UnityEvent in one serializable class, so an Inspector list can hold named,
 * editable callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    [System.Serializable]
    public class CustomEvent
    {

        [SerializeField]
        private string name;

        [Space]
        [SerializeField]
        private UnityEvent mainEvent;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public UnityEvent MainEvent
        {
            get
            {
                return mainEvent;
            }

            set
            {
                mainEvent = value;
            }
        }
    }
}

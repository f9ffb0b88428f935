/*
 * Invokes the MainEvent of entries in a serialized list of CustomEvent items, picked by list
 * position or by name, and switches its own GameObject on or off. Every public method takes at
 * most one simple argument, which is the form Unity animation events and UI callbacks can call.
 */
namespace Solitaire
{
    using System.Collections.Generic;
    using UnityEngine;
    public class AnimationEvents : MonoBehaviour
    {
        #region Fields
        [SerializeField] private List<CustomEvent> events;
        #endregion

        #region Properties
        public List<CustomEvent> Events
        {
            get
            {
                return events;
            }

            set
            {
                events = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// index is a list index. An out-of-range index throws.
        /// </summary>
        public void EnableEvent(int index)
        {
            Events[index].MainEvent.Invoke();
        }
        /// <summary>
        /// Linear search: only the first entry whose Name equals name is invoked, and an unknown
        /// name does nothing.
        /// </summary>
        public void EnableEventWithName(string name)
        {
            for (int i = 0; i < Events.Count; i++)
            {
                if (Events[i].Name == name)
                {
                    Events[i].MainEvent.Invoke();
                    return;
                }
            }
        }
        public void Enable()
        {
            gameObject.SetActive(true);
        }
        public void Disable()
        {
            gameObject.SetActive(false);
        }
        #endregion
    }
}

/*
 * Groups the hidden objects of one scene area with a close-up space reference. It only stores
 * these Inspector-set references for other code to read and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Solitaire
{
    public class HiddenObjectsArea : MonoBehaviour
    {
        /// <summary>
        /// The component never modifies this list itself; changes come only through the property.
        /// </summary>
        [Space]
        [SerializeField]
        private List<HiddenObject> hiddenObjects;

        [Space]
        [SerializeField]
        private HiddenObjectsCloseUpSpace hiddenObjectsCloseUpSpace;

        public List<HiddenObject> HiddenObjects
        {
            get
            {
                return hiddenObjects;
            }
            set
            {
                hiddenObjects = value;
            }
        }

        public HiddenObjectsCloseUpSpace HiddenObjectsCloseUpSpace
        {
            get
            {
                return hiddenObjectsCloseUpSpace;
            }
            set
            {
                hiddenObjectsCloseUpSpace = value;
            }
        }
    }
}

/*
 * Represents a zoomed-in sub-area of a hidden-object scene that owns its own list of hidden
 * objects. SetActive opens or closes it. It swaps the label colours of the controller's currently
 * sought objects and of its own objects, records the state in
 * HiddenObjectsController.IsCloseUpSpaceActive, and shows or hides its GameObject.
 * GetSeachedHiddenObjectsCount reports how many of its objects are still wanted. Both opening and
 * the extra cursor require that count to be above zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    public class HiddenObjectsCloseUpSpace : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private GameObject hiddenObjectsCloseUpSpaceTriggerObject;

        [Space]
        [SerializeField]
        private GameObject hiddenObjectsCloseUpSpaceHintEffectObject;

        [Space]
        [SerializeField]
        private List<HiddenObject> hiddenObjects;

        public GameObject HiddenObjectsCloseUpSpaceTriggerObject
        {
            get
            {
                return hiddenObjectsCloseUpSpaceTriggerObject;
            }
            set
            {
                hiddenObjectsCloseUpSpaceTriggerObject = value;
            }
        }

        public GameObject HiddenObjectsCloseUpSpaceHintEffectObject
        {
            get
            {
                return hiddenObjectsCloseUpSpaceHintEffectObject;
            }
            set
            {
                hiddenObjectsCloseUpSpaceHintEffectObject = value;
            }
        }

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

        /// <summary>
        /// Opening is gated on no window being active and on at least one object here still being
        /// wanted; closing always runs.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value)
            {
                if (!Game.Instance.AnyWindowActive && GetSeachedHiddenObjectsCount() > 0)
                {
                    for (int j = 0; j < HiddenObjectsController.Instance.CurrentSeachedHiddenObjects.Count; j++)
                    {
                        if (HiddenObjectsController.Instance.CurrentSeachedHiddenObjects[j].AnimationText != null)
                        {
                            HiddenObjectsController.Instance.CurrentSeachedHiddenObjects[j].AnimationText.SetTextColor(HiddenObjectsController.Instance.ExtraAnimationTextColor);
                        }
                    }

                    // Runs after the loop above, so an object that is both sought and in this
                    // space ends with the Normal colour.
                    for (int i = 0; i < HiddenObjects.Count; i++)
                    {
                        if (HiddenObjects[i].AnimationText != null)
                        {
                            HiddenObjects[i].AnimationText.SetTextColor(HiddenObjectsController.Instance.NormalAnimationTextColor);
                        }
                    }

                    HiddenObjectsController.Instance.IsCloseUpSpaceActive = true;

                    gameObject.SetActive(true);
                }
            }
            else
            {
                // Closing mirrors opening: sought labels return to Normal, then this space's own
                // labels are set to Extra, overriding any object that appears in both lists.
                for (int j = 0; j < HiddenObjectsController.Instance.CurrentSeachedHiddenObjects.Count; j++)
                {
                    if (HiddenObjectsController.Instance.CurrentSeachedHiddenObjects[j].AnimationText != null)
                    {
                        HiddenObjectsController.Instance.CurrentSeachedHiddenObjects[j].AnimationText.SetTextColor(HiddenObjectsController.Instance.NormalAnimationTextColor);
                    }
                }

                for (int i = 0; i < HiddenObjects.Count; i++)
                {
                    if (HiddenObjects[i].AnimationText != null)
                    {
                        HiddenObjects[i].AnimationText.SetTextColor(HiddenObjectsController.Instance.ExtraAnimationTextColor);
                    }
                }

                HiddenObjectsController.Instance.IsCloseUpSpaceActive = false;

                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Counts objects that are searched but not found. For example, one found, one searched and
        /// unfound, and one not searched gives 1.
        /// </summary>
        public int GetSeachedHiddenObjectsCount()
        {
            int seachedHiddenObjectsCount = 0;

            for (int i = 0; i < HiddenObjects.Count; i++)
            {
                if (HiddenObjects[i].IsSearched && !HiddenObjects[i].IsFounded)
                {
                    seachedHiddenObjectsCount++;
                }
            }

            return seachedHiddenObjectsCount;
        }

        /// <summary>
        /// The requested state is passed on only while something here is still wanted; otherwise
        /// the extra cursor is switched off regardless of value.
        /// </summary>
        public void EnableExtraCursor(bool value)
        {
            if (GetSeachedHiddenObjectsCount() > 0)
            {
                HiddenObjectsController.Instance.EnableExtraCursor(value);
            }
            else
            {
                HiddenObjectsController.Instance.EnableExtraCursor(false);
            }
        }
    }
}

/*
 * Makes a scene object findable in the hidden-object game. Initialize attaches an AnimationText
 * label, colours it, fills it with the localized name for this object's id and plays its Show
 * animation. When the player clicks and releases on the object, it checks shared state held by
 * HiddenObjectsController and Game. If the object is currently sought and not yet found, it
 * reports itself through FindObject and then raises its UnityEvent. Whether the object sits inside
 * a close-up space decides both its label colour and when its clicks count.
 */
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Solitaire
{
    public class HiddenObject : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private int id;

        [Space]
        [SerializeField]
        private Animator animator;

        [Space]
        [SerializeField]
        private GameObject hiddenObjectHintEffectObject;

        /// <summary>
        /// Null means the object lies in the main scene rather than inside a close-up; Initialize
        /// and the click handler both branch on it.
        /// </summary>
        [Space]
        [SerializeField]
        private HiddenObjectsCloseUpSpace hiddenObjectsCloseUpSpace;

        [Space]
        [SerializeField]
        private AnimationText animationText;

        /// <summary>
        /// An object still counts as wanted only while isSearched is true and isFounded is false.
        /// </summary>
        [Space]
        [SerializeField]
        private bool isSearched;
        [Space]
        [SerializeField]
        private bool isFounded;

        [Space]
        [SerializeField]
        private UnityEvent onMouseUpAsButtonEvent;
        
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

        public Animator Animator
        {
            get
            {
                return animator;
            }
            set
            {
                animator = value;
            }
        }

        public GameObject HiddenObjectHintEffectObject
        {
            get
            {
                return hiddenObjectHintEffectObject;
            }
            set
            {
                hiddenObjectHintEffectObject = value;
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

        public AnimationText AnimationText
        {
            get
            {
                return animationText;
            }
            set
            {
                animationText = value;
            }
        }

        public bool IsSearched
        {
            get
            {
                return isSearched;
            }
            set
            {
                isSearched = value;
            }
        }

        public bool IsFounded
        {
            get
            {
                return isFounded;
            }
            set
            {
                isFounded = value;
            }
        }

        public UnityEvent OnMouseUpAsButtonEvent
        {
            get
            {
                return onMouseUpAsButtonEvent;
            }
            set
            {
                onMouseUpAsButtonEvent = value;
            }
        }

        public void Initialize(AnimationText animationText)
        {
            AnimationText = animationText;

            // The label gets the Normal colour when the object's location matches the current
            // view, and Extra otherwise. A main-scene object gets Normal with no close-up active
            // and Extra with one; a close-up object gets the reverse.
            AnimationText.SetTextColor(HiddenObjectsCloseUpSpace == null ? (!HiddenObjectsController.Instance.IsCloseUpSpaceActive ? HiddenObjectsController.Instance.NormalAnimationTextColor : HiddenObjectsController.Instance.ExtraAnimationTextColor) : (!HiddenObjectsController.Instance.IsCloseUpSpaceActive ? HiddenObjectsController.Instance.ExtraAnimationTextColor : HiddenObjectsController.Instance.NormalAnimationTextColor));
        
            // The key is built from the id; for example, id 7 reads "hidden_object_7_name".
            AnimationText.SetText(Localizator.GetText("hidden_object_" + id + "_name"));

            AnimationText.PlayAnimation("Show");
        }

        /// <summary>
        /// Unity calls this when the mouse is released over the same collider it was pressed on.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            if (!Game.Instance.AnyWindowActive)
            {
                if (IsSearched && !IsFounded && HiddenObjectsController.Instance.CurrentSeachedHiddenObjects.Contains(this))
                {
                    // While a close-up is active, only objects assigned to some close-up space are
                    // accepted; with none active, any qualifying object is.
                    if(HiddenObjectsController.Instance.IsCloseUpSpaceActive && HiddenObjectsCloseUpSpace != null)
                    {
                        HiddenObjectsController.Instance.FindObject(this);

                        // Listeners run after FindObject, and the null-conditional skips the call
                        // when no event is assigned.
                        onMouseUpAsButtonEvent?.Invoke();
                    }
                    else if(!HiddenObjectsController.Instance.IsCloseUpSpaceActive)
                    {
                        HiddenObjectsController.Instance.FindObject(this);

                        onMouseUpAsButtonEvent?.Invoke();
                    }
                }
            }
        }
    }
}

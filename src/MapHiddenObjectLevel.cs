/*
 * Drives one hidden-object entry on the world map. Initialize reads its open and passed state from
 * the current profile, sets the name, lock marker, passed marker and world background to match,
 * and caches the state in IsAvailable and IsPassed. A mouse click is forwarded to a UnityEvent.
 * When allowed, RequestLoadLevel records the entry as the profile's current hidden-object level
 * and plays the levels window's Extra Hide animation.
 */
namespace Solitaire
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using TMPro;
	public class MapHiddenObjectLevel : MonoBehaviour 
	{
        #region Fields
        [Space]
        [SerializeField] private int hiddenObjectLevelId;
        [Space]
        [SerializeField] private bool isAvailable;
        [Space]
        [SerializeField] private bool isPassed;
        [Space]
        [SerializeField] private bool isForceClick;

        [Space]
        [Header("Components")]
        [SerializeField] private TMP_Text hiddenObjectNameText;
        [Space]
        [SerializeField] private GameObject lockStateObject;
        [Space]
        [SerializeField] private GameObject passedStateObject;
        [Space]
        [SerializeField] private List<GameObject> backgroundsObjects;
        [Space]
        [SerializeField] private GameObject lightEffectObject;

        [Space]
        [Header("Events")]
        [SerializeField] private UnityEvent onMouseUpAsButtonEvent;
        #endregion

        #region Properties
        public int HiddenObjectLevelId
        {
            get
            {
                return hiddenObjectLevelId;
            }

            set
            {
                hiddenObjectLevelId = value;
            }
        }
        public bool IsAvailable
        {
            get
            {
                return isAvailable;
            }

            set
            {
                isAvailable = value;
            }
        }
        public bool IsPassed
        {
            get
            {
                return isPassed;
            }

            set
            {
                isPassed = value;
            }
        }
        public bool IsForceClick
        {
            get
            {
                return isForceClick;
            }

            set
            {
                isForceClick = value;
            }
        }
        public TMP_Text HiddenObjectNameText
        {
            get
            {
                return hiddenObjectNameText;
            }

            set
            {
                hiddenObjectNameText = value;
            }
        }
        public GameObject LockStateObject
        {
            get
            {
                return lockStateObject;
            }

            set
            {
                lockStateObject = value;
            }
        }
        public GameObject PassedStateObject
        {
            get
            {
                return passedStateObject;
            }

            set
            {
                passedStateObject = value;
            }
        }
        public List<GameObject> BackgroundObjects
        {
            get
            {
                return backgroundsObjects;
            }

            set
            {
                backgroundsObjects = value;
            }
        }
        public GameObject LightEffectObject
        {
            get
            {
                return lightEffectObject;
            }

            set
            {
                lightEffectObject = value;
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
        #endregion

        #region Methods
        public void Initialize(int currentWorld)
        {
            var data = ProfilesController.Instance.CurrentProfile.GetHiddenObjectsData(currentWorld,HiddenObjectLevelId);
            // Builds the name key from world and id, e.g. world 2 and id 3 give
            // world_2_hiddenobject_3_name_txt; a missing key shows the key itself.
            HiddenObjectNameText.text = Localizator.GetText("world_" + currentWorld + "_hiddenobject_" + HiddenObjectLevelId + "_name_txt");
            LockStateObject.SetActive(!data.IsOpen);
            PassedStateObject.SetActive(data.IsPassed);
            // Hides every background, then shows the one at currentWorld - 1, so world 2 uses
            // index 1; currentWorld must lie between 1 and the list size or this throws.
            for (int i = 0; i < BackgroundObjects.Count; i++) BackgroundObjects[i].SetActive(false);
            BackgroundObjects[currentWorld-1].SetActive(true);
            // Cached for RequestLoadLevel; these reflect the profile only as of the last
            // Initialize call.
            IsAvailable = data.IsOpen;
            IsPassed = data.IsPassed;
        }
        public void RequestLoadLevel()
        {
            // A click is ignored while any window is open unless IsForceClick is set, and a locked
            // entry ignores it too, without the click sound.
            if (!Game.Instance.AnyWindowActive || IsForceClick)
            {
                if (IsAvailable)
                {
                    AudioController.Instance.PlaySound(AudioKeys.Click1);
                    // Stored before the animation is played, so the profile already holds the
                    // choice when the animation starts.
                    ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects=HiddenObjectLevelId;
                    MapController.Instance.LevelsWindow.PlayAnimation("Extra Hide");
                }
            }
        }
        /// <summary>
        /// Waits the given seconds, then runs callback if it is not null.
        /// </summary>
        private IEnumerator Wait(float time, UnityAction callback)
        {
            yield return new WaitForSeconds(time);
            callback?.Invoke();
        }

        /// <summary>
        /// Unity calls this when the mouse is released over the same collider it was pressed on;
        /// the serialized event decides what happens then.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            OnMouseUpAsButtonEvent?.Invoke();
        }
        #endregion
    }
}

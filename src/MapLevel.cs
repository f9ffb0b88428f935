/*
 * Drives one numbered level marker on the world map. Initialize reads the level's open, passed and
 * star data from the current profile, updates the number label, lock marker and stars to match,
 * and caches availability and passed state. A collider mouse-up is forwarded to a UnityEvent. When
 * allowed, RequestLoadLevel stores this level as the profile's current level and plays the levels
 * window's Hide animation. Enable switches the collider to turn click handling on or off.
 */
namespace Solitaire
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using TMPro;
	public class MapLevel : MonoBehaviour 
	{
        #region Fields
        [Space]
        [SerializeField] private int levelId;
        [Space]
        [SerializeField] private bool isAvailable;
        [Space]
        [SerializeField] private bool isPassed;
        [Space]
        [SerializeField] private bool isForceClick;

        [Space]
        [Header("Components")]
        [SerializeField] private Collider2D collider;
        [Space]
        [SerializeField] private TMP_Text levelNumberText;
        [Space]
        [SerializeField] private GameObject lockStateObject;
        [Space]
        [SerializeField] private GameObject starsParentObject;
        [Space]
        [SerializeField] private List<GameObject> starsObjects;
        [Space]
        [SerializeField] private GameObject lightEffectObject;

        [Space]
        [Header("Events")]
        [SerializeField] private UnityEvent onMouseUpAsButtonEvent;
        #endregion

        #region Properties
        public int LevelId
        {
            get
            {
                return levelId;
            }

            set
            {
                levelId = value;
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
        public Collider2D Collider
        {
            get
            {
                return collider;
            }

            set
            {
                collider = value;
            }
        }
        public TMP_Text LevelNumberText
        {
            get
            {
                return levelNumberText;
            }

            set
            {
                levelNumberText = value;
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
        public GameObject StarParentObject
        {
            get
            {
                return starsParentObject;
            }

            set
            {
                starsParentObject = value;
            }
        }
        public List<GameObject> StarsObjects
        {
            get
            {
                return starsObjects;
            }

            set
            {
                starsObjects = value;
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
        public void Enable(bool value)
        {
            // With the collider off, OnMouseUpAsButton is not called, so the marker ignores clicks
            // regardless of IsAvailable.
            Collider.enabled = value;
        }
        public void Initialize(int currentWorld)
        {
            // Both indexes are 1-based, so world 1 level 1 reads WorldsData[0].LevelsData[0];
            // out-of-range values throw.
            var data = ProfilesController.Instance.CurrentProfile.WorldsData[currentWorld - 1].LevelsData[LevelId - 1];
            LevelNumberText.text = LevelId.ToString();
            LockStateObject.SetActive(!data.IsOpen);
            StarParentObject.SetActive(data.IsPassed);
            // All stars are hidden first so re-running Initialize never leaves extra stars lit,
            // then the first StarsCount are shown, e.g. 2 of 3; a StarsCount above the list size
            // throws.
            for (int i = 0; i < StarsObjects.Count; i++) StarsObjects[i].SetActive(false); 
            for (int i = 0; i < data.StarsCount; i++) StarsObjects[i].SetActive(true); 
            IsAvailable = data.IsOpen;
            IsPassed = data.IsPassed;
        }
        public void RequestLoadLevel()
        {
            // Clicks are ignored while any window is open unless IsForceClick is set; a locked
            // level ignores them as well, without the click sound.
            if (!Game.Instance.AnyWindowActive || IsForceClick)
            {
                if (IsAvailable)
                {
                    AudioController.Instance.PlaySound(AudioKeys.Click1);
                    // Stored before the Hide animation is played, so the profile already holds the
                    // selected level when the animation starts.
                    ProfilesController.Instance.CurrentProfile.CurrentLevel=LevelId;
                    MapController.Instance.LevelsWindow.PlayAnimation("Hide");
                }
            }
        }
        /// <summary>
        /// Waits time seconds, then invokes callback when it is not null.
        /// </summary>
        private IEnumerator Wait(float time, UnityAction callback)
        {
            yield return new WaitForSeconds(time);
            callback?.Invoke();
        }

        /// <summary>
        /// Unity calls this on mouse release over the same collider that was pressed, which needs
        /// Collider enabled; the serialized event decides the response.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            OnMouseUpAsButtonEvent?.Invoke();
        }
        #endregion
    }
}

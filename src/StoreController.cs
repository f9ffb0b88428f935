/*
 * Runs the store: it checks a requested purchase against the current profile's currency, holds the
 * item in CurrentItem while a confirm window is open, and on confirmation charges the price and
 * applies an effect chosen by the sign of the item's Id. StoreItem.Buy starts this flow, and each
 * StoreItem's Initialize is called to redraw it after a purchase or when the store opens. A scroll
 * step, clamped to 0..MaxStepCount, positions the item strip through ScrollRectMover. One instance
 * is exposed through Instance and survives scene loads.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Solitaire
{
    public class StoreController : MonoBehaviour
    {
        private static StoreController instance;

        [SerializeField]
        private List<StoreItem> items;

        #region CurrentItem
        /// <summary>
        /// Item awaiting confirmation; set only by RequstBuyItem and cleared after a confirm or a
        /// cancel.
        /// </summary>
        [Space]
        [SerializeField]
        private StoreItem currentItem;
        #endregion

        #region Scroll Rect
        [Space]
        [Header("Scroll Rect")]
        [SerializeField]
        private ScrollRectMover scrollRectMover;
        /// <summary>
        /// Strip position for step 0; each step subtracts StepSize once.
        /// </summary>
        [Space]
        [SerializeField]
        private Vector3 basePosition;
        [SerializeField]
        private Vector3 stepSize;
        [Space]
        [SerializeField]
        private int maxStepCount;
        [Space]
        [SerializeField]
        private int currentStep;
        #endregion

        #region Windows
        [Space]
        [Header("Windows")]
        [SerializeField]
        private GameObject storeWindowObject;
        [Space]
        [SerializeField]
        private GameObject confirmWindowObject;
        [Space]
        [SerializeField]
        private GameObject noCurrencyWindowObject;
        #endregion

        #region Confirm Window
        [Space]
        [Header("Confirm Window")]
        [SerializeField]
        private TMP_Text confirmWindowText;
        #endregion

        #region Properties
        public static StoreController Instance { get => instance; set => instance = value; }
        public List<StoreItem> Items { get => items; set => items = value; }
        public StoreItem CurrentItem { get => currentItem; set => currentItem = value; }
        public ScrollRectMover ScrollRectMover { get => scrollRectMover; set => scrollRectMover = value; }
        public Vector3 BasePosition { get => basePosition; set => basePosition = value; }
        public Vector3 StepSize { get => stepSize; set => stepSize = value; }
        public int MaxStepCount { get => maxStepCount; set => maxStepCount = value; }
        /// <summary>
        /// Out-of-range values are clamped to 0..MaxStepCount, so repeated next or previous clicks
        /// stop at the ends.
        /// </summary>
        public int CurrentStep { get => currentStep; set { currentStep = value; if (currentStep > MaxStepCount) { currentStep = MaxStepCount;  } else if (currentStep < 0) { currentStep = 0; } } }
        public GameObject StoreWindowObject { get => storeWindowObject; set => storeWindowObject = value; }
        public GameObject ConfirmWindowObject { get => confirmWindowObject; set => confirmWindowObject = value; }
        public GameObject NoCurrencyWindowObject { get => noCurrencyWindowObject; set => noCurrencyWindowObject = value; }
        public TMP_Text ConfirmWindowText { get => confirmWindowText; set => confirmWindowText = value; }
        #endregion

        #region Methods
        private void Awake()
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Checks the balance again even though StoreItem.Buy already did, then opens either the
        /// confirm window for this item or the no-currency window.
        /// </summary>
        public void RequstBuyItem(StoreItem item)
        {
            if (ProfilesController.Instance.CurrentProfile.GetCurrency(item.Price.Type).Quantity >= item.Price.Quantity)
            {
                CurrentItem = item;

                EnableConfirmWindow(true);
            }
            else
            {
                EnableNoCurrencyWindow(true);
            }
        }
        public void ConfirmBuyItem()
        {
            if (CurrentItem != null)
            {
                // Positive ids: mark the item owned, charge the price and redraw it; if the
                // profile's cooldown value for that id is 0, its skill count is set to 2.
                if (CurrentItem.Id > 0)
                {
                    ProfilesController.Instance.CurrentProfile.SetItemStateWithId(CurrentItem.Id, true);
                    ProfilesController.Instance.CurrentProfile.RemoveCurrency(CurrentItem.Price);

                    CurrentItem.Initialize();

                    if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(CurrentItem.Id) == 0)
                    {
                        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(CurrentItem.Id, 2);
                    }

                    CurrentItem = null;
                }
                else if(CurrentItem.Id == 0)
                {
                    // Id 0: marks the item owned and charges the price; the gameplay blocker is
                    // hidden only when a GameplayController exists, so buying outside gameplay
                    // still works.
                    ProfilesController.Instance.CurrentProfile.SetItemStateWithId(CurrentItem.Id, true);
                    ProfilesController.Instance.CurrentProfile.RemoveCurrency(CurrentItem.Price);
  
                    if (GameplayController.Instance != null)
                    {
                        GameplayController.Instance.CardsCountBlockerObject.SetActive(false);
                    }

                    CurrentItem.Initialize();

                    CurrentItem = null;
                }
                else
                {
                    // Negative ids are wild cards: each purchase adds a new playable joker state
                    // instead of an ownership flag, so they can be bought repeatedly; StoreItem
                    // disables the button at four collected cards.
                    GameplayCardState gameplayCardState = new GameplayCardState(Vector3.zero, Quaternion.identity, Quaternion.identity, CardSuits.Clubs, CardValues.Joker, false, true, true, 0, CardEffects.Blank, 0, CardEffects.Blank, 0, 0, CardTempEffects.Blank);
                    gameplayCardState.IsPlayable = true;

                    ProfilesController.Instance.CurrentProfile.AddWildCardToCollectedWildCards(gameplayCardState);
                    ProfilesController.Instance.CurrentProfile.RemoveCurrency(CurrentItem.Price);

                    if (GameplayController.Instance != null)
                    {
                        // Lets a running game show the new card right away.
                        GameplayController.Instance.ReloadWildCard();
                    }

                    CurrentItem.Initialize();

                    CurrentItem = null;
                }
            }
            // Closes the window in every case, including when CurrentItem was already null.
            EnableConfirmWindow(false);
        }
        public void CancelBuyItem()
        {
            CurrentItem = null;
            EnableConfirmWindow(false);
        }

        /// <summary>
        /// Opening redraws every item so ownership and locks match the current profile.
        /// </summary>
        public void EnableStoryWindow(bool value)
        {
            StoreWindowObject.SetActive(value);

            if (value)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].Initialize();
                }
            }
        }

        public void EnableConfirmWindow(bool value)
        {
            if (value && CurrentItem != null)
            {
                ConfirmWindowText.text = Localizator.GetRegexText("store_want_to_buy_for_txt", "%s", CurrentItem.Price.Quantity.ToString());
            }

            ConfirmWindowObject.SetActive(value);
        }
        public void EnableNoCurrencyWindow(bool value)
        {
            NoCurrencyWindowObject.SetActive(value);
        }


        public void ScrollToNextItem()
        {
            CurrentStep++;

            // Example: BasePosition (0,0,0), StepSize (200,0,0) and step 2 give (-400,0,0). The
            // move happens only when that x is less than this object's local x.
            Vector3 position = BasePosition - StepSize * CurrentStep;

            if (position.x < transform.localPosition.x)
            {
                ScrollRectMover.MoveTo(position);
            }
        }
        public void ScrollToPreviousItem()
        {
            CurrentStep--;
            // No position check here; at step 0 the clamp keeps the target at BasePosition.
            ScrollRectMover.MoveTo(BasePosition - StepSize * CurrentStep);
        }
        #endregion
    }
}

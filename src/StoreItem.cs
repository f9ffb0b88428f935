/*
 * Shows one store entry and decides from the current profile whether it can be bought. Id picks
 * the kind: positive ids unlock once a given world and level is open and the skill has emerged, id
 * 0 depends only on that level being open, and negative ids stay buyable while fewer than four
 * wild cards are collected. Buy hands off to StoreController, and a 2D trigger can fire a
 * configured event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Solitaire
{
    public class StoreItem : MonoBehaviour
    {
        /// <summary>
        /// Also the key into the profile's item, skill-emerged and cooldown lists, so it must match
        /// those ids.
        /// </summary>
        [SerializeField]
        private int id;

        [Space]
        [SerializeField]
        private int worldForEmerged;
        [Space]
        [SerializeField]
        private int levelForEmerged;

        [Space]
        [SerializeField]
        private Currency price;

        [Space]
        [SerializeField]
        private TMP_Text priceText;


        [Space]
        [SerializeField]
        private GameObject buyButtonObject;
        [SerializeField]
        private GameObject purchasedTextObject;

        [SerializeField]
        private TMP_Text openInLevelText;

        #region Trigger
        [Space]
        [SerializeField]
        private string onTriggerEnterColliderName;
        [SerializeField]
        private UnityEvent onTriggerEnterEvent;
        #endregion

        #region Properties
        public int Id { get => id; set => id = value; }

        public int WorldForEmerged { get => worldForEmerged; set => worldForEmerged = value; }
        public int LevelForEmerged { get => levelForEmerged; set => levelForEmerged = value; }

        public Currency Price { get => price; set => price = value; }

        public TMP_Text PriceText { get => priceText; set => priceText = value; }

        public GameObject BuyButtonObject { get => buyButtonObject; set => buyButtonObject = value; }
        public GameObject PurchasedTextObject { get => purchasedTextObject; set => purchasedTextObject = value; }
        public TMP_Text OpenInLevelText { get => openInLevelText; set => openInLevelText = value; }


        public string OnTriggerEnterColliderName { get => onTriggerEnterColliderName; set => onTriggerEnterColliderName = value; }
        public UnityEvent OnTriggerEnterEvent { get => onTriggerEnterEvent; set => onTriggerEnterEvent = value; }
        #endregion

        #region Methods
        public void Initialize()
        {
            if (id > 0) // Skill
            {
                // Shows the absolute level number, (WorldForEmerged - 1) * LevelInWorldCount +
                // LevelForEmerged. Example: world 2, level 3 and 10 levels per world give 13.
                OpenInLevelText.text = Localizator.GetRegexText("open_in_level_txt", " %s", " " + ((WorldForEmerged - 1) * Game.Instance.LevelInWorldCount + LevelForEmerged));
                
                // Both the level and the matching skill must be unlocked; otherwise only the price
                // and the unlock hint are shown.
                if (ProfilesController.Instance.CurrentProfile.GetLevelData(WorldForEmerged, LevelForEmerged).IsOpen && ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(id).Achieved)
                {
                    AchievedObject item = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);

                    PriceText.text = Price.Quantity.ToString();

                    BuyButtonObject.GetComponent<MultipleButtonState>().Enabled();

                    // Buy and purchased objects are shown as opposites, so an owned item cannot be
                    // bought again.
                    BuyButtonObject.SetActive(!item.Achieved);
                    PurchasedTextObject.SetActive(item.Achieved);

                    OpenInLevelText.gameObject.SetActive(false);
                }
                else
                {
                    PriceText.text = Price.Quantity.ToString();

                    OpenInLevelText.gameObject.SetActive(true);

                    BuyButtonObject.SetActive(false);
                    PurchasedTextObject.SetActive(false);
                }
            }
            else if(id == 0) // Hp
            {
                // Here a level that is not open keeps the button visible but disabled instead of
                // hiding it, and no unlock hint is set.
                if (ProfilesController.Instance.CurrentProfile.GetLevelData(WorldForEmerged, LevelForEmerged).IsOpen)
                {
                    AchievedObject item = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);

                    PriceText.text = Price.Quantity.ToString();

                    BuyButtonObject.GetComponent<MultipleButtonState>().Enabled();

                    BuyButtonObject.SetActive(!item.Achieved);
                    PurchasedTextObject.SetActive(item.Achieved);
                }
                else
                {
                    AchievedObject item = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);

                    PriceText.text = Price.Quantity.ToString();

                    BuyButtonObject.GetComponent<MultipleButtonState>().Disabled();

                    BuyButtonObject.SetActive(!item.Achieved);
                    PurchasedTextObject.SetActive(item.Achieved);
                }
            }
            else // Wildcard
            {
                PriceText.text = Price.Quantity.ToString();

                // Four is the cap on collected wild cards; the button stays visible and is only
                // disabled at the cap.
                if (ProfilesController.Instance.CurrentProfile.CollectedWildCards.Count < 4)
                {
                    BuyButtonObject.GetComponent<MultipleButtonState>().Enabled();
                }
                else
                {
                    BuyButtonObject.GetComponent<MultipleButtonState>().Disabled();
                }
            }
        }

        /// <summary>
        /// Checks the balance first, so the confirm window is not opened when funds are short.
        /// </summary>
        public void Buy()
        {
            if (ProfilesController.Instance.CurrentProfile.GetCurrency(Price.Type).Quantity >= Price.Quantity)
            {
                StoreController.Instance.RequstBuyItem(this);
            }
            else
            {
                StoreController.Instance.EnableNoCurrencyWindow(true);
            }
        }


        /// <summary>
        /// Matches the other collider by its GameObject name exactly; any other collider is
        /// ignored.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name == OnTriggerEnterColliderName)
            {
                OnTriggerEnterEvent.Invoke();
            }
        }
        #endregion
    }
}

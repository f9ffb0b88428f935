/*
 * Fills a trophy card for its Type. It uses the current profile to choose between the unlocked
 * image and the lock, Resources to load the icon, and Localizator for the name and description. It
 * runs in Awake and again whenever TrophyWindow assigns a new Type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    public class Trophy : MonoBehaviour
    {
        #region Fields & Properties

        [SerializeField]
        private TrophiesTypes type;

        [Space]
        [SerializeField]
        private Image mainImage;

        [Space]
        [SerializeField]
        private GameObject lockImageObject;

        [Space]
        [SerializeField]
        private TMP_Text nameText;
        [SerializeField]
        private TMP_Text discriptionText;

        public TrophiesTypes Type { get => type; set => type = value; }
        public Image MainImage { get => mainImage; set => mainImage = value; }
        public GameObject LockImageObject { get => lockImageObject; set => lockImageObject = value; }
        public TMP_Text NameText { get => nameText; set => nameText = value; }
        public TMP_Text DiscriptionText { get => discriptionText; set => discriptionText = value; }

        #endregion

        #region Methods

        private void Awake()
        {
            this.Initialize();
        }

        public void Initialize()
        {
            TrophyData trophy = ProfilesController.Instance.CurrentProfile.GetTrophy(this.Type);

            // If the profile has no data for this type, the image and lock keep their previous
            // state, but the texts below are still updated.
            if (trophy != null)
            {
                // Both the sprite path and the text keys use the enum's integer value. For
                // example, a type with value 3 loads "Textures/Trophies/Trophy 3" and the keys
                // "achievements_3_name" and "achievements_3_description".
                this.MainImage.sprite = Resources.Load<Sprite>("Textures/Trophies/Trophy " + ((int)this.Type).ToString());
                this.MainImage.gameObject.SetActive(trophy.Achieved);

                this.LockImageObject.SetActive(!trophy.Achieved);
            }

            this.NameText.text = Localizator.GetText("achievements_" + ((int)this.Type).ToString() + "_name");
            this.DiscriptionText.text = Localizator.GetText("achievements_" + ((int)this.Type).ToString() + "_description");
        }

        #endregion
    }
}

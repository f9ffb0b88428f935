/*
 * Binds one UI button to one profile by name. Initialize copies the profile's name into the
 * profileName field and the label, picks the selected or normal sprite by comparing that name with
 * the controller's current profile name, and shows the button. Deinitialize clears the name, label
 * and sprite and hides it. SelectProfile sends the stored name to ProfilesController, so the
 * button keeps no reference to the Profile object itself, only its name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    /// <summary>
    /// Класс кнопки профиля
    /// </summary>
    public class ProfileButton : MonoBehaviour
    {
        /// <summary>
        /// Название профиля
        /// </summary>
        [SerializeField]
        private string profileName;

        /// <summary>
        /// Изображение кнопки
        /// </summary>
        [Space]
        [SerializeField]
        private Image profileButtonImage;

        /// <summary>
        /// Текст кнопки
        /// </summary>
        [SerializeField]
        private TMP_Text profileButtonText;

        /// <summary>
        /// Изображение обычной кнопки
        /// </summary>
        [Space]
        [SerializeField]
        private Sprite normalProfileSprite;

        /// <summary>
        /// Изображение выбранной кнопки
        /// </summary>
        [SerializeField]
        private Sprite selectedProfileSprite;

        /// <summary>
        /// Название профиля
        /// </summary>
        public string ProfileName
        {
            get
            {
                return profileName;
            }
            set
            {
                profileName = value;
            }
        }

        /// <summary>
        /// Изображение кнопки
        /// </summary>
        public Image ProfileButtonImage
        {
            get
            {
                return profileButtonImage;
            }
            set
            {
                profileButtonImage = value;
            }
        }

        /// <summary>
        /// Текст кнопки
        /// </summary>
        public TMP_Text ProfileButtonText
        {
            get
            {
                return profileButtonText;
            }
            set
            {
                profileButtonText = value;
            }
        }

        /// <summary>
        /// Изображение обычной кнопки
        /// </summary>
        public Sprite NormalProfileSprite
        {
            get
            {
                return normalProfileSprite;
            }
            set
            {
                normalProfileSprite = value;
            }
        }

        /// <summary>
        /// Изображение выбранной кнопки
        /// </summary>
        public Sprite SelectedProfileSprite
        {
            get
            {
                return selectedProfileSprite;
            }
            set
            {
                selectedProfileSprite = value;
            }
        }

        /// <summary>
        /// Инициализировать
        /// </summary>
        /// <param name="profile">Профиль</param>
        public void Initialize(Profile profile)
        {
            // The name stored here, not the Profile object, is what SelectProfile later sends, so
            // Initialize has to run first for a click to name a profile.
            ProfileName = profile.Name;
            ProfileButtonText.text = profile.Name;
            // The sprite is chosen once, by an ordinal, case-sensitive string comparison; if the
            // current profile changes later, this look stays until Initialize runs again.
            ProfileButtonImage.sprite = ProfilesController.Instance.ProfilesData.CurrentProfileName == ProfileName ? SelectedProfileSprite : NormalProfileSprite;

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Деинициализировать
        /// </summary>
        public void Deinitialize()
        {
            // Clearing also returns the button to its unselected look before it is hidden.
            ProfileName = string.Empty;
            ProfileButtonText.text = "";
            ProfileButtonImage.sprite = NormalProfileSprite;

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Выбрать профиль
        /// </summary>
        public void SelectProfile()
        {
            // Selection goes by name only; whatever ProfilesController does with that name happens
            // there.
            ProfilesController.Instance.SelectProfile(ProfileName);
        }
    }
}

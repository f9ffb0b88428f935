using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    /// <summary>
    /// Класс кнопки истории
    /// </summary>
    public class StoryButton : MonoBehaviour
    {
        /// <summary>
        /// ID истории
        /// </summary>
        [SerializeField]
        private int index;

        /// <summary>
        /// ID мира до открытия
        /// </summary>
        [Space]
        [SerializeField]
        private int worldIdToAvailable;

        /// <summary>
        /// ID уровня до открытия
        /// </summary>
        [Space]
        [SerializeField]
        private int levelIdToAvailable;

        /// <summary>
        /// Основное изображение кнопки
        /// </summary>
        [Space]
        [SerializeField]
        private Image mainImage;

        /// <summary>
        /// Обьект изображения блокировки
        /// </summary>
        [Space]
        [SerializeField]
        private GameObject lockImageObject;

        /// <summary>
        /// Состояние доступа
        /// </summary>
        [Space]
        [SerializeField]
        private bool isAvailable;

        /// <summary>
        /// Окно истории
        /// </summary>
        [Space]
        [SerializeField]
        private StoryWindow storyWindow;

        /// <summary>
        /// ID истории
        /// </summary>
        public int Index {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        /// <summary>
        /// ID мира до открытия
        /// </summary>
        public int WorldIdToAvailable
        {
            get
            {
                return worldIdToAvailable;
            }
            set
            {
                worldIdToAvailable = value;
            }
        }

        /// <summary>
        /// ID уровня до открытия
        /// </summary>
        public int LevelIdToAvailable
        {
            get
            {
                return levelIdToAvailable;
            }
            set
            {
                levelIdToAvailable = value;
            }
        }

        /// <summary>
        /// Основное изображение кнопки
        /// </summary>
        public Image MainImage
        {
            get
            {
                return mainImage;
            }
            set
            {
                mainImage = value;
            }
        }

        /// <summary>
        /// Обьект изображения блокировки
        /// </summary>
        public GameObject LockImageObject
        {
            get
            {
                return lockImageObject;
            }
            set
            {
                lockImageObject = value;
            }
        }

        /// <summary>
        /// Состояние доступа
        /// </summary>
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

        /// <summary>
        /// Окно истории
        /// </summary>
        public StoryWindow StoryWindow
        {
            get
            {
                return storyWindow;
            }
            set
            {
                storyWindow = value;
            }
        }

        /// <summary>
        /// Старт
        /// </summary>
        private void Start()
        {
            // Access is read once at Start from the level given by WorldIdToAvailable and
            // LevelIdToAvailable. Progress made later is not reflected until Start runs again.
            IsAvailable = ProfilesController.Instance.CurrentProfile.GetLevelData(WorldIdToAvailable, LevelIdToAvailable).IsOpen;
            // The lock image is shown exactly when the story is unavailable.
            LockImageObject.SetActive(!IsAvailable);
        }

        /// <summary>
        /// Загрузить историю
        /// </summary>
        public void LoadStory()
        {
            // A locked story ignores the click, and the window stays closed.
            if(isAvailable)
                this.StoryWindow.Enable(index);
        }
    }
}

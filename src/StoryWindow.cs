/*
 * Fills and opens a story window for one zero-based story index, as StoryButton requests when its
 * story is available. Enable reads three localized texts whose keys use the index plus one, makes
 * only the matching image object visible, and then activates the window's game object.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Класс окна истории
    /// </summary>
    public class StoryWindow : Window
    {
        /// <summary>
        /// Текст заголовка
        /// </summary>
        [SerializeField]
        private TMP_Text headText;

        /// <summary>
        /// Текст окна
        /// </summary>
        [Space]
        [SerializeField]
        private TMP_Text windowText;

        /// <summary>
        /// Дополнительный текст окна
        /// </summary>
        [Space]
        [SerializeField]
        private TMP_Text extraWindowText;

        /// <summary>
        /// Обьекты изображений
        /// </summary>
        [Space]
        [SerializeField]
        private List<GameObject> storyImageObjects;

        /// <summary>
        /// Текст заголовка
        /// </summary>
        public TMP_Text HeadText
        {
            get
            {
                return headText;
            }
            set
            {
                headText = value;
            }
        }

        /// <summary>
        /// Текст окна
        /// </summary>
        public TMP_Text WindowText
        {
            get
            {
                return windowText;
            }
            set
            {
                windowText = value;
            }
        }

        /// <summary>
        /// Дополнительный текст окна
        /// </summary>
        public TMP_Text ExtraWindowText
        {
            get
            {
                return extraWindowText;
            }
            set
            {
                extraWindowText = value;
            }
        }

        /// <summary>
        /// Обьекты изображений
        /// </summary>
        public List<GameObject> StoryImageObjects
        {
            get
            {
                return storyImageObjects;
            }
            set
            {
                storyImageObjects = value;
            }
        }

        /// <summary>
        /// Включить окно
        /// </summary>
        /// <param name="index">ID истории</param>
        public void Enable(int index)
        {
            // Keys are one-based while index is zero-based: index 0 reads stories_1_name,
            // stories_1_txt and stories_1_extra_txt.
            HeadText.text = Localizator.GetText("stories_" + (index + 1).ToString() + "_name");
            WindowText.text = Localizator.GetText("stories_" + (index + 1).ToString() + "_txt");
            ExtraWindowText.text = Localizator.GetText("stories_" + (index + 1).ToString() + "_extra_txt");

            // Every image is switched off first so that only one stays visible, even if an earlier
            // call showed a different story.
            for (int i = 0; i < StoryImageObjects.Count; i++)
                StoryImageObjects[i].SetActive(false);

            // The list is indexed directly, so index must lie between 0 and Count - 1; index 2
            // shows the third image alongside the stories_3 texts, while an out-of-range index
            // throws after the texts are already set and before the window is activated.
            StoryImageObjects[index].SetActive(true);

            // Activation comes last, so the window appears with its texts and image already in
            // place.
            gameObject.SetActive(true);
        }
    }
}

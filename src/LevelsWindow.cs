using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Класс интерфейса расположения уровней
    /// </summary>
    public class LevelsWindow : MonoBehaviour
    {
        /// <summary>
        /// Анимации элементов
        /// </summary>
        [Space]
        [Header("Components")]
        [SerializeField]
        private Animator animator;

        /// <summary>
        /// Заголовок
        /// </summary>
        [Space]
        [SerializeField]
        private TMP_Text worldNameText;

        /// <summary>
        /// Движущийся обьект указателя
        /// </summary>
        [Space]
        [SerializeField]
        private MovingObject pointerMovingObject;

        /// <summary>
        /// Позиции указателя на каждый мир
        /// </summary>
        [Space]
        [SerializeField]
        private List<Vector3> pointerPositions;

        /// <summary>
        /// Родительский обьект всех уровнец
        /// </summary>
        [Space]
        [SerializeField]
        private GameObject levelsParentObject;

        /// <summary>
        /// Обьект эффекта блокировки
        /// </summary>
        [Space]
        [SerializeField]
        private GameObject lockStateObject;

        /// <summary>
        /// Текст блокировки
        /// </summary>
        [Space]
        [SerializeField]
        private TMP_Text lockStateText;

        /// <summary>
        /// Компонент перемотки ScrollRect
        /// </summary>
        [Space]
        [SerializeField]
        private ScrollRectMover scrollRectMover;

        /// <summary>
        /// Префаб уровней
        /// </summary>
        [Space]
        [Header("Levels")]
        [SerializeField]
        private List<MapLevel> levels;

        /// <summary>
        /// Префабы событий
        /// </summary>
        [Space]
        [SerializeField]
        private List<MapHiddenObjectLevel> hiddenObjectLevels;

        /// <summary>
        /// Анимации элементов
        /// </summary>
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

        /// <summary>
        /// Заголовок
        /// </summary>
        public TMP_Text WorldNameText
        {
            get
            {
                return worldNameText;
            }
            set
            {
                worldNameText = value;
            }
        }

        /// <summary>
        /// Движущийся обьект указателя
        /// </summary>
        public MovingObject PointerMovingObject
        {
            get
            {
                return pointerMovingObject;
            }
            set
            {
                pointerMovingObject = value;
            }
        }

        /// <summary>
        /// Позиции указателя на каждый мир
        /// </summary>
        public List<Vector3> PointerPositions
        {
            get
            {
                return pointerPositions;
            }
            set
            {
                pointerPositions = value;
            }
        }

        /// <summary>
        /// Родительский обьект всех уровней
        /// </summary>
        public GameObject LevelsParentObject
        {
            get
            {
                return levelsParentObject;
            }
            set
            {
                levelsParentObject = value;
            }
        }

        /// <summary>
        /// Обьект эффекта блокировки
        /// </summary>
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

        /// <summary>
        /// Текст блокировки
        /// </summary>
        public TMP_Text LockStateText
        {
            get
            {
                return lockStateText;
            }
            set
            {
                lockStateText = value;
            }
        }

        /// <summary>
        /// Компонент перемотки ScrollRect
        /// </summary>
        public ScrollRectMover ScrollRectMover
        {
            get
            {
                return scrollRectMover;
            }
            set
            {
                scrollRectMover = value;
            }
        }

        /// <summary>
        /// Префаб уровней
        /// </summary>
        public List<MapLevel> Levels
        {
            get
            {
                return levels;
            }
            set
            {
                levels = value;
            }
        }

        /// <summary>
        /// Префабы событий
        /// </summary>
        public List<MapHiddenObjectLevel> HiddenObjectLevels
        {
            get
            {
                return hiddenObjectLevels;
            }
            set
            {
                hiddenObjectLevels = value;
            }
        }

        /// <summary>
        /// Выбрать мир
        /// </summary>
        /// <param name="value">Значение</param>
        public void SelectWorld(int value)
        {
            // Получение данных мира
            var worldData = ProfilesController.Instance.CurrentProfile.GetWorldData(value);

            // Переменные для уровней и событий
            MapLevel availableLevel = null;
            MapHiddenObjectLevel availableHiddenObjectLevel = null;

            // Изменения заголовка
            WorldNameText.text = Localizator.GetText("world_" + value.ToString() + "_name_txt");

            // Перемещение указателя
            // Worlds are numbered from 1, so world 1 uses PointerPositions[0], and the list needs
            // at least as many entries as there are worlds.
            PointerMovingObject.MoveTo(PointerPositions[value - 1]);

            // Если мир открыт
            if (worldData.IsOpen)
            {
                // An open world shows the level grid and hides the lock notice. The locked branch
                // does the reverse, so exactly one of the two is visible.
                LevelsParentObject.SetActive(true);
                LockStateObject.SetActive(false);

                // Every level is re-initialized for the chosen world, because the same MapLevel
                // objects are reused for all worlds.
                for (int i = 0; i < Levels.Count; i++)
                {
                    Levels[i].Initialize(value);
                    // All highlights are cleared first, so that at most one level or event ends up
                    // lit after the selection below.
                    Levels[i].LightEffectObject.SetActive(false);

                    // Если уровень открыт
                    if (Levels[i].IsAvailable)
                    {
                        // ScrollTo runs for each available level, so the scroll ends on the last
                        // available level in list order. Likewise, availableLevel ends as the last
                        // available, unpassed level.
                        this.ScrollRectMover.ScrollTo(Levels[i].transform.parent.GetComponent<RectTransform>());

                        // Если уровень не пройден
                        if (!Levels[i].IsPassed)
                            availableLevel = Levels[i];
                    }
                }

                // Events are scanned the same way. The last available, unpassed event in list
                // order is kept.
                for (int i = 0; i < HiddenObjectLevels.Count; i++)
                {
                    HiddenObjectLevels[i].Initialize(value);
                    HiddenObjectLevels[i].LightEffectObject.SetActive(false);

                    // Если событие открыто
                    if (HiddenObjectLevels[i].IsAvailable && !HiddenObjectLevels[i].IsPassed)
                        availableHiddenObjectLevel = HiddenObjectLevels[i];
                }

                // An open, unpassed event takes priority over a level for the highlight. If
                // neither exists, nothing is lit.
                if (availableHiddenObjectLevel != null)
                    availableHiddenObjectLevel.LightEffectObject.SetActive(true);

                else if (availableLevel != null)
                    availableLevel.LightEffectObject.SetActive(true);

                // CurrentWorld is stored only for open worlds. Selecting a locked world leaves the
                // previously stored world unchanged.
                ProfilesController.Instance.CurrentProfile.CurrentWorld = value;
            }

            // Если мир не открыт
            else
            {
                LevelsParentObject.SetActive(false);
                LockStateObject.SetActive(true);
                // %s becomes this world's number and %r the number before it. For world 3, the
                // notice gets "3" and "2".
                LockStateText.text = Localizator.RegexText(Localizator.GetRegexText("map_world_lock_txt", "%s", value.ToString()), "%r", (value - 1).ToString());
            }
        }
        
        /// <summary>
        /// Отобразить анимацию
        /// </summary>
        /// <param name="name">Название анимации</param>
        public void PlayAnimation(string name)
        {
            // A missing Animator is skipped silently instead of throwing.
            Animator?.Play(name);
        }

        /// <summary>
        /// Включить все уровни
        /// </summary>
        /// <param name="value">Значение</param>
        public void EnableAllLevels(bool value)
        {
            // Only map levels are toggled here. Event levels are left as they are.
            for (int i = 0; i < Levels.Count; i++)
                Levels[i].Enable(value);
        }
    }
}

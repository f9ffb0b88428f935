/*
 * Acts as the persistent singleton that holds game-wide configuration: counts for profiles,
 * worlds, levels, hidden objects, skills, items, dialogs and tutorial pages, plus trophy data. All
 * of these are set in the Inspector and exposed through properties. Awake publishes the instance
 * and keeps it across scene loads. Start then runs Initialize, which loads Game.xml, reads the
 * language from it and initializes localization, audio and splash screens in that order. The
 * AnyWindowActive flag is shared state that click handlers elsewhere check before reacting. The
 * enums below define card suits and values, currency and trophy types, each ending in an EnumCount
 * member.
 */
using Spine.Unity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Spine;
using UnityEngine.Audio;
using System.Xml;

namespace Solitaire
{
    public class Game : MonoBehaviour
    {
        /// <summary>
        /// Backing field for Instance; it is set in Awake and stays null for code that reads
        /// Game.Instance before then.
        /// </summary>
        private static Game instance;

        /// <summary>
        /// Hidden from the Inspector. HiddenObject and HiddenObjectsCloseUpSpace ignore clicks and
        /// opening requests while it is true, so it has to be cleared again when a window closes or
        /// those handlers stay blocked.
        /// </summary>
        [HideInInspector]
        private bool anyWindowActive;

        /// <summary>
        /// Any value entered in the Inspector is replaced when Initialize reads the language
        /// attribute from Game.xml.
        /// </summary>
        [Space]
        [Header("Localization")]
        [SerializeField]
        private string language;

        [Space]

        [Header("Profiles")]
        [SerializeField]
        private int maxProfileCount = 4;

        [Space]
        [Header("Worlds And Levels")]
        [SerializeField]
        private int worldCount;
        [Space]
        [SerializeField]
        private int levelInWorldCount = 40;
        [Space]
        [SerializeField]
        private int hiddenObjectLevelInWorldCount = 4;
        /// <summary>
        /// Level range bounds; their properties have private setters, so from outside Game they can
        /// only be changed through the Inspector.
        /// </summary>
        [Space]
        [SerializeField]
        private int minimalLevel = 1;
        [SerializeField]
        private int maximumLevel = 200;

        [Space]
        [Header("Hidden Objects")]
        [SerializeField]
        private int hiddenObjectsEachLevel;

        [Space]
        [Header("Skills")]
        [SerializeField]
        private int skillsCount = 4;

        [Space]
        [Header("Items")]
        [SerializeField]
        private int itemsCount = 5;

        [Space]
        [Header("Trophies")]
        [SerializeField]
        private List<TrophyData> trophiesData;

        [Space]
        [Header("Dialogs")]
        [SerializeField]
        private int dialogsCount = 12;

        [Space]
        [Header("Map Tutorial")]
        [SerializeField]
        private int mapTutorialPagesCount = 2;

        public static Game Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        public bool AnyWindowActive
        {
            get
            {
                return anyWindowActive;
            }
            set
            {
                anyWindowActive = value;
            }
        }

        public string Language
        {
            get
            {
                return language;
            }
            set
            {
                language = value;
            }
        }

        public int MaxProfileCount
        {
            get
            {
                return maxProfileCount;
            }
            set
            {
                maxProfileCount = value;
            }
        }

        public int WorldCount
        {
            get
            {
                return worldCount;
            }
            set
            {
                worldCount = value;
            }
        }

        public int LevelInWorldCount
        {
            get
            {
                return levelInWorldCount;
            }
            set
            {
                levelInWorldCount = value;
            }
        }

        public int HiddenObjectLevelInWorldCount
        {
            get
            {
                return hiddenObjectLevelInWorldCount;
            }
            set
            {
                hiddenObjectLevelInWorldCount = value;
            }
        }

        public int MinimalLevel
        {
            get
            {
                return minimalLevel;
            }
            private set
            {
                minimalLevel = value;
            }
        }

        public int MaximumLevel
        {
            get
            {
                return maximumLevel;
            }
            private set
            {
                maximumLevel = value;
            }
        }

        public int HiddenObjectsEachLevel
        {
            get
            {
                return hiddenObjectsEachLevel;
            }
            set
            {
                hiddenObjectsEachLevel = value;
            }
        }

        public int SkillsCount
        {
            get
            {
                return skillsCount;
            }
            set
            {
                skillsCount = value;
            }
        }

        public int ItemsCount
        {
            get
            {
                return itemsCount;
            }
            set
            {
                itemsCount = value;
            }
        }

        public List<TrophyData> TrophiesData
        {
            get
            {
                return trophiesData;
            }
            set
            {
                trophiesData = value;
            }
        }

        public int DialogsCount
        {
            get
            {
                return dialogsCount;
            }
            set
            {
                dialogsCount = value;
            }
        }

        public int MapTutorialPagesCount
        {
            get
            {
                return mapTutorialPagesCount;
            }
            set
            {
                mapTutorialPagesCount = value;
            }
        }

        /// <summary>
        /// Every Awake overwrites Instance with this component, and DontDestroyOnLoad keeps its
        /// GameObject alive across scene changes.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Unity calls Start after the Awake of every object active in the scene, so any singletons
        /// that assign themselves in Awake are already set when Initialize runs.
        /// </summary>
        private void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Besides Start, this can be called directly; each call reloads Game.xml, reassigns
        /// Language and reruns the three subsystem initializers.
        /// </summary>
        public void Initialize()
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xmlDocument.XmlResolver = null;

            // Starts as the first candidate. If neither file exists, this path is kept, Load
            // throws, and the catch block falls back to the bundled resource.
            string path = Application.dataPath + "/Resources/Game.xml";

            if (System.IO.File.Exists(Application.dataPath + "/Resources/Game.xml"))
            {
                path = Application.dataPath + "/Resources/Game.xml";
            }
            else if (System.IO.File.Exists(Application.dataPath + "/../Data/Resources/Game.xml"))
            {
                path = Application.dataPath + "/../Data/Resources/Game.xml";
            }

            XmlElement xmlElement;

            // Any exception from Load, such as a missing file or malformed XML, switches to the
            // TextAsset named Game inside a Resources folder.
            try
            {
                xmlDocument.Load(path);

            }
            catch
            {
                TextAsset textAsset = (TextAsset)Resources.Load("Game");

                xmlDocument.LoadXml(textAsset.text);
            }

            // The document's first child node is taken as the root and must be an element for this
            // cast.
            xmlElement = (XmlElement)xmlDocument.FirstChild;

            Language = xmlElement.GetAttribute("language");
             
            // Language is assigned before these calls, and the three initializers always run in
            // this fixed order.
            Localizator.Initialize();

            AudioController.Instance.Initialize();

            SplashScreensController.Instance.Initialize();
        }
    }

    /// <summary>
    /// Типы мастей карт
    /// </summary>
    public enum CardSuits
    {
        Hearts,
        Diamonds,
        Clubs,
        Spades,

        /// <summary>
        /// Not a suit: its value, 4, equals the number of suits declared before it.
        /// </summary>
        EnumCount
    }

    /// <summary>
    /// Типы значений карт
    /// </summary>
    public enum CardValues
    {
        /// <summary>
        /// Joker takes 0, so Ace through King map to 1 through 13 and each card's integer value
        /// equals its rank; for example, Queen is 12.
        /// </summary>
        Joker,
        Ace,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Jack,
        Queen,
        King,

        /// <summary>
        /// Value 14, counting Joker as well as the thirteen ranks.
        /// </summary>
        EnumCount
    }

    /// <summary>
    /// Типы валюты
    /// </summary>
    public enum CurrencyTypes
    {
        Coins,

        EnumCount   // Общее количество
    }

    /// <summary>
    /// Типы трофеев
    /// </summary>
    public enum TrophiesTypes
    {
        /// <summary>
        /// Blank takes 0, so the numbered types take 1 to 11 and EnumCount is 12.
        /// </summary>
        Blank,
        TrophiesType1,
        TrophiesType2,
        TrophiesType3,
        TrophiesType4,
        TrophiesType5,
        TrophiesType6,
        TrophiesType7,
        TrophiesType8,
        TrophiesType9,
        TrophiesType10,
        TrophiesType11,

        EnumCount
    }
}

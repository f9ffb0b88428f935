/*
 * Serializable progress record for one level: an id, open and passed flags, star and wild-card
 * counts, and the world, level and hidden-objects ids tied to opening it. It holds only fields,
 * properties and constructors; nothing here checks or links these values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

namespace Solitaire
{
    #region FileData
    [System.Serializable]

    public class LevelData
    {
        [Space]
        [SerializeField]
        private int id;

        [Space]
        [SerializeField]
        private bool isOpen;

        [Space]
        [SerializeField]
        private bool isPassed;

        /// <summary>
        /// Stored as given; nothing here limits the range.
        /// </summary>
        [Space]
        [SerializeField]
        private int starsCount;

        /// <summary>
        /// No constructor sets this, so it starts at 0 and changes only through the property or
        /// deserialization.
        /// </summary>
        [Space]
        [SerializeField]
        private int wildCardsCollectedCount;

        [Space]
        [SerializeField]
        private int worldIdToOpen;

        /// <summary>
        /// Backs the LevelIdToOpen property.
        /// </summary>
        [Space]
        [SerializeField]
        private int levelIdTopOpen;

        [Space]
        [SerializeField]
        private int hiddenObjectsIdToOpen;



        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                isOpen = value;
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

        public int StarsCount
        {
            get
            {
                return starsCount;
            }
            set
            {
                starsCount = value;
            }
        }

        public int WildCardsCollectedCount
        {
            get
            {
                return wildCardsCollectedCount;
            }
            set
            {
                wildCardsCollectedCount = value;
            }
        }

        public int WorldIdToOpen
        {
            get
            {
                return worldIdToOpen;
            }
            set
            {
                worldIdToOpen = value;
            }
        }

        public int LevelIdToOpen
        {
            get
            {
                return levelIdTopOpen;
            }
            set
            {
                levelIdTopOpen = value;
            }
        }

        public int HiddenObjectsIdToOpen
        {
            get
            {
                return hiddenObjectsIdToOpen;
            }
            set
            {
                hiddenObjectsIdToOpen = value;
            }
        }

        /// <summary>
        /// Public parameterless constructor, which XmlSerializer requires. Every value starts at 0
        /// or false.
        /// </summary>
        public LevelData()
        {

        }

        /// <summary>
        /// Leaves the wild-card count and the three ids to open at 0.
        /// </summary>
        public LevelData(int id, bool isOpen, bool isPassed, int starsCount)
        {
            Id = id;
            IsOpen = isOpen;
            IsPassed = isPassed;
            StarsCount = starsCount;
        }

        /// <summary>
        /// Same as the four-argument form plus the three ids to open. The wild-card count still
        /// starts at 0.
        /// </summary>
        public LevelData(int id, bool isOpen, bool isPassed, int starsCount, int worldIdToOpen, int levelIdToOpen, int hiddenObjectsIdToOpen)
        {
            Id = id;
            IsOpen = isOpen;
            IsPassed = isPassed;
            StarsCount = starsCount;

            WorldIdToOpen = worldIdToOpen;
            LevelIdToOpen = levelIdToOpen;
            HiddenObjectsIdToOpen = hiddenObjectsIdToOpen;
        }
    }

    #endregion
}

/*
 * Serializable record of one world: its id, open flag, and the level and hidden-object records it
 * contains.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    [System.Serializable]
    public class WorldData
    {
        [Space]
        [SerializeField]
        private int id;
        
        [Space]
        [SerializeField]
        private bool isOpen;

        /// <summary>
        /// Both lists are created at declaration, so the parameterless constructor yields empty
        /// lists rather than null.
        /// </summary>
        [Space]
        [SerializeField]
        private List<LevelData> levelsData = new List<LevelData>();

        [Space]
        [SerializeField]
        private List<HiddenObjectsData> hiddenObjectsData = new List<HiddenObjectsData>();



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

        public List<LevelData> LevelsData
        {
            get
            {
                return levelsData;
            }
            set
            {
                levelsData = value;
            }
        }

        public List<HiddenObjectsData> HiddenObjectsData
        {
            get
            {
                return hiddenObjectsData;
            }
            set
            {
                hiddenObjectsData = value;
            }
        }


        public WorldData()
        {

        }

        /// <summary>
        /// Adds each element of the given lists to this world's own lists, so the caller's list
        /// objects are not stored, though the LevelData and HiddenObjectsData elements are shared.
        /// Both arguments must be non-null.
        /// </summary>
        public WorldData(int id, bool isOpen, List<LevelData> levels, List<HiddenObjectsData> hiddenObjects)
        {
            Id = id;
            IsOpen = isOpen;

            for (int i = 0; i < levels.Count; i++)
            {
                LevelsData.Add(levels[i]);
            }

            for (int i = 0; i < hiddenObjects.Count; i++)
            {
                HiddenObjectsData.Add(hiddenObjects[i]);
            }
        }


    }
}

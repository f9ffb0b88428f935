/*
 * Tracks progress toward one trophy: a target count, a current count capped at that target, and
 * achieved and shown flags. IncreaseQuanity adds progress and calls Check. Check marks the trophy
 * achieved and, while Showed is false, asks TrophiesWindowsController to display it.
 */
using UnityEngine;

namespace Solitaire
{
    [System.Serializable]
    public class TrophyData
    {
        [SerializeField]
        private TrophiesTypes type;

        [Space]
        [SerializeField]
        private int quantityToGet;

        [Space]
        [SerializeField]
        private int currentQuantity;

        [Space]
        [SerializeField]
        private bool achieved;

        [Space]
        [SerializeField]
        private bool showed;



        public TrophiesTypes Type
        {
            get
            {
                return type;
            }
            private set
            {
                type = value;
            }
        }

        public int QuantityToGet
        {
            get
            {
                return quantityToGet;
            }
            set
            {
                quantityToGet = value;
            }
        }
        /// <summary>
        /// Values above QuantityToGet are cut down to it; for example, with a target of 10, storing
        /// 13 keeps 10. Negative values are kept.
        /// </summary>
        public int CurrentQuantity
        {
            get
            {
                return currentQuantity;
            }
            set
            {
                currentQuantity = value;
                if (currentQuantity > QuantityToGet)
                {
                    currentQuantity = QuantityToGet;
                }
            }
        }

        public bool Achieved
        {
            get
            {
                return achieved;
            }
            set
            {
                achieved = value;
            }
        }

        public bool Showed
        {
            get
            {
                return showed;
            }
            set
            {
                showed = value;
            }
        }



        public TrophyData()
        {

        }

        /// <summary>
        /// Copies field by field. QuantityToGet is set before CurrentQuantity so the cap compares
        /// against the copied target rather than the default 0.
        /// </summary>
        public TrophyData(TrophyData trophyData)
        {
            Type = trophyData.Type;
            QuantityToGet = trophyData.QuantityToGet;
            CurrentQuantity = trophyData.CurrentQuantity;
            Achieved = trophyData.Achieved;
            Showed = trophyData.Showed;
        }


        /// <summary>
        /// Ignored once achieved. Example: target 10 and current 8; adding 5 stores 10, and Check
        /// marks the trophy achieved.
        /// </summary>
        public void IncreaseQuanity(int value)
        {
            if (!Achieved)
            {
                CurrentQuantity += value;
                Check();
            }
        }

        /// <summary>
        /// A target of 0 is achieved on the first call. Showed is not changed here, so while it
        /// stays false, every call on an achieved trophy shows it again.
        /// </summary>
        public void Check()
        {
            if (!Achieved)
            {
                if (CurrentQuantity >= QuantityToGet)
                {
                    Achieved = true;
                    if (!Showed)
                    {
                        TrophiesWindowsController.Instance.ShowTrophy(Type);
                    }
                }
            }

            else if(!Showed)
            {
                TrophiesWindowsController.Instance.ShowTrophy(Type);
            }
        }

    }
}

/*
 * Serializable snapshot of one level's setup: deck size, tutorial page, object and resource data,
 * temporary effect IDs and a list of card states. The constructors copy the card-state list into a
 * new list. The resource lists passed to the full constructor are kept by reference and so stay
 * shared with the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{  
    [Serializable]
    public class GameplayLevel
    {
        //Общие параметры
        [SerializeField] private int cardsInDeckCount;
        [SerializeField] private int tutorialPageInLevel;

        [SerializeField] private int objectIDInLevel;
        [SerializeField] private int objectCountInLevel;

        [SerializeField] private List<int> resourcesIDInLevel = new List<int>();
        [SerializeField] private List<int> resourcesQuantityInLevel = new List<int>();

        [SerializeField] private List<int> tempEffectsIDInLevel = new List<int>();
        //Все Состояния карт
        [SerializeField] private List<GameplayCardState> cardsStates;

        //Геттеры и Сеттеры
        public int CardsInDeckCount { get { return cardsInDeckCount; } set { cardsInDeckCount = value; } }
        public int TutorialPageInLevel { get { return tutorialPageInLevel; } set { tutorialPageInLevel = value; } }
        public int ObjectIDInLevel { get { return objectIDInLevel; } set { objectIDInLevel = value; } }
        public int ObjectCountInLevel { get { return objectCountInLevel; } set { objectCountInLevel = value; } }
        public List<int> ResourcesIDInLevel { get { return resourcesIDInLevel; } set { resourcesIDInLevel = value; } }
        public List<int> ResourcesQuantityInLevel { get { return resourcesQuantityInLevel; } set { resourcesQuantityInLevel = value; } }
        public List<int> TempEffectsIDInLevel { get { return tempEffectsIDInLevel; } set { tempEffectsIDInLevel = value; } }
        public List<GameplayCardState> CardsStates { get { return cardsStates; } set { cardsStates = value; } }

        /// <summary>
        /// The resource and temp-effect lists come from their field initializers. cardsStates has
        /// none, so it must be created here or AddCardState would hit a null list.
        /// </summary>
        public GameplayLevel()
        {
            CardsInDeckCount = 0;
            CardsStates = new List<GameplayCardState>();
        }
        /// <summary>
        /// Leaves tutorialPageInLevel at 0 and tempEffectsIDInLevel as an empty list. A null
        /// cardsStates throws at Count.
        /// </summary>
        public GameplayLevel(int cardsInDeckCount, List<GameplayCardState> cardsStates)
        {
            CardsInDeckCount = cardsInDeckCount;
            ObjectIDInLevel = 0;
            ObjectCountInLevel = 0;
            ResourcesIDInLevel = new List<int>();
            ResourcesQuantityInLevel = new List<int>();
            CardsStates = new List<GameplayCardState>();
            // Copying element by element gives this level its own list, so later adds and removes
            // do not touch the caller's list.
            for (int i = 0; i < cardsStates.Count; i++)
            {
                CardsStates.Add(cardsStates[i]);
            }
        }
        public GameplayLevel(int cardsInDeckCount, int tutorialPageInLevel, int objectIdInLevel, int objectCountInLevel, List<int> resourcesIDInLevel, List<int> resourcesQuantityInLevel,List<GameplayCardState> cardsStates)
        {
            CardsInDeckCount = cardsInDeckCount;
            TutorialPageInLevel = tutorialPageInLevel;
            ObjectIDInLevel = objectIdInLevel;
            ObjectCountInLevel = objectCountInLevel;
            // Stored by reference, so later edits to the caller's lists show up in this level, and
            // the reverse.
            ResourcesIDInLevel = resourcesIDInLevel;
            ResourcesQuantityInLevel = resourcesQuantityInLevel;
            CardsStates = new List<GameplayCardState>();
            for (int i = 0; i < cardsStates.Count; i++)
            {
                CardsStates.Add(cardsStates[i]);
            }
        }

        //Методы
        public void SetCardsInDeckCount(int value)
        {
            CardsInDeckCount = value;
        }

        public void AddCardState(GameplayCardState cardState)
        {
            CardsStates.Add(cardState);
        }
        public void RemoveCardState(GameplayCardState cardState)
        {
            // Removes only the first entry equal to cardState; when nothing matches, the list is
            // unchanged.
            CardsStates.Remove(cardState);
        }
        public void RemoveAllCardsStates()
        {
            // Replaces the list instead of clearing it, so a list read earlier from CardsStates
            // keeps its old entries.
            CardsStates = new List<GameplayCardState>();
        }
    }
}

/*
 * Holds one player's saved state for a Unity solitaire game: currencies, world and level progress,
 * collected wild cards, skills, items, trophies, dialog and tutorial flags, and audio and display
 * settings. The progress methods walk a tree of WorldsData, where each world holds LevelsData and
 * HiddenObjectsData entries that are found by their Id field rather than by list position.
 * Finishing a level or hidden-objects stage follows the ids stored in that entry to open the next
 * world, level or stage, and updates the current and maximum progress values on the way. Most
 * mutators end by calling ProfilesController.Instance.SaveProfilesData(), so a change is persisted
 * straight away. The lower-level Set helpers for levels and hidden objects do not save; their
 * callers save once at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Serializable, together with SerializeField on the private fields, lets Unity serialize this
    /// state and show it in the inspector. Space and Header only change the inspector layout.
    /// </summary>
    [Serializable]
    public class Profile
    {
        [Space]
        [SerializeField] private List<Currency> currencies = new List<Currency>();
        
        [SerializeField] private string name;

        [Space]
        [Header("Levels Progress")]
        [SerializeField] private int currentWorld;

        [Space]
        [SerializeField] private int maximumAvailableWorld;

        [Space]
        [SerializeField] private int currentLevel;

        [Space]
        [SerializeField] private int maximumAvailableLevel;

        [Space]
        [SerializeField] private int currentHiddenObjects;

        
        [Space]
        [SerializeField] private List<WorldData> worldsData = new List<WorldData>();
        
        [Space]
        [SerializeField] private List<int> foundHiddenObjectsIds = new List<int>();
        
        [Space] 
        [Header("Wild Cards")]
        [SerializeField] private List<GameplayCardState> collectedWildCards = new List<GameplayCardState>();

        [Space]
        [Header("Skills")]
        [SerializeField] private List<AchievedObject> skillsEmerged = new List<AchievedObject>();
        
        [Space]
        [SerializeField] private List<int> currentSkillsCount = new List<int>();
        
        [Space]
        [SerializeField] private List<int> currentSkillsCooldownTime = new List<int>();

        [Space]
        [Header("Items")]
        [SerializeField] private List<AchievedObject> items = new List<AchievedObject>();

        [Space]
        [Header("Trophies")]
        [SerializeField] private List<TrophyData> trophiesData  = new List<TrophyData>();

        [Space]
        [Header("Dialogs")]
        [SerializeField] private DialogCharacters selectedDialogCharacter;

        [Space]
        [SerializeField] private List<AchievedObject> dialogsShowedStates = new List<AchievedObject>();

        [Space]
        [Header("Settings")]
        [SerializeField] int selectedShirtIndex;

        [SerializeField] int selectedSuitIndex;
        
        [Space]
        [SerializeField] [Range (0.0f, 1.0f)] float musicVolumeValue;

        [SerializeField] [Range (0.0f, 1.0f)] float soundVolumeValue;

        [SerializeField] bool isFullScreenEnable;

        [SerializeField] bool isCursorEnable;
        
        [SerializeField] DifficultyModeTypes difficultyMode;
        
        [Space]
        [Header("Tutorial")]
        [SerializeField] private List<AchievedObject> tutorialPagesOnMapStates = new List<AchievedObject>();
        
        public string Name
        {
            get => name;
            set => name = value;
        }
        
        public List<Currency> Currencies
        {
            get => currencies;
            set => currencies = value;
        }

        public int CurrentWorld
        {
            get => currentWorld;
            set => currentWorld = value;
        }
        
        public int MaximumAvailableWorld
        {
            get => maximumAvailableWorld;
            set => maximumAvailableWorld = value;
        }
        
        public int CurrentLevel
        {
            get => currentLevel;
            // Clamps the level to the range from Game.Instance.MinimalLevel to
            // Game.Instance.MaximumLevel + 1. For example, with a minimum of 1 and a maximum of
            // 10, an input of 15 is stored as 11 and an input of 0 is stored as 1.
            set
            {
                currentLevel = value;
                
                if (currentLevel < Game.Instance.MinimalLevel)
                {
                    currentLevel = Game.Instance.MinimalLevel;
                }
                else if (currentLevel > Game.Instance.MaximumLevel + 1)
                {
                    currentLevel = Game.Instance.MaximumLevel + 1;
                }
            }
        }

        public int MaximumAvailableLevel
        {
            get => maximumAvailableLevel;
            // Uses the same clamping as CurrentLevel, so the stored value can also be one past
            // Game.Instance.MaximumLevel.
            set
            {
                maximumAvailableLevel = value;

                if (maximumAvailableLevel < Game.Instance.MinimalLevel)
                {
                    maximumAvailableLevel = Game.Instance.MinimalLevel;
                }
                else if (maximumAvailableLevel > Game.Instance.MaximumLevel + 1)
                {
                    maximumAvailableLevel = Game.Instance.MaximumLevel + 1;
                }
            }
        }

        public int CurrentHiddenObjects
        {
            get => currentHiddenObjects;
            set => currentHiddenObjects = value;
        }

        public List<WorldData> WorldsData
        {
            get => worldsData;
            set => worldsData = value;
        }

        public List<int> FoundHiddenObjectsIds
        {
            get => foundHiddenObjectsIds;
            set => foundHiddenObjectsIds = value;
        }
        
        public List<GameplayCardState> CollectedWildCards
        {
            get => collectedWildCards;
            set => collectedWildCards = value;
        }
        
        public List<AchievedObject> SkillsEmerged
        {
            get => skillsEmerged;
            set => skillsEmerged = value;
        }
        
        public List<int> CurrentSkillsCount
        {
            get => currentSkillsCount;
            set => currentSkillsCount = value;
        }
        
        /// <summary>
        /// The property name is spelled differently from its field. The cooldown helpers below read
        /// and write through this property.
        /// </summary>
        public List<int> CurrentSkillsCooldonwTime
        {
            get => currentSkillsCooldownTime;
            set => currentSkillsCooldownTime = value;
        }
        
        public List<AchievedObject> Items
        {
            get => items;
            set => items = value;
        }
        
        public List<TrophyData> TrophiesData
        {
            get => trophiesData;
            set => trophiesData = value;
        }
        
        public DialogCharacters SelectedDialogCharacter
        {
            get => selectedDialogCharacter;
            set => selectedDialogCharacter = value;
        }
        
        public List<AchievedObject> DialogsShowedStates
        {
            get => dialogsShowedStates;
            set => dialogsShowedStates = value;
        }
        
        public List<AchievedObject> TutorialPagesOnMapStates
        {
            get => tutorialPagesOnMapStates;
            set => tutorialPagesOnMapStates = value;
        }
        
        public int SelectedShirtIndex
        {
            get => selectedShirtIndex;
            set => selectedShirtIndex = value;
        }

        public int SelectedSuitIndex
        {
            get => selectedSuitIndex;
            set => selectedSuitIndex = value;
        }

        public float MusicVolumeValue
        {
            get => musicVolumeValue;
            // The value is stored first, and then the audio controller is refreshed so it can pick
            // up the new volume. The null check lets this be set when no AudioController instance
            // exists.
            set
            {
                musicVolumeValue = value;
                
                if (AudioController.Instance != null) AudioController.Instance.Refresh();
            }
        }

        public float SoundVolumeValue
        {
            get => soundVolumeValue;
            set
            {
                soundVolumeValue = value;
                
                if (AudioController.Instance != null) AudioController.Instance.Refresh();
            }
        }

        public bool IsFullScreenEnable
        {
            get => isFullScreenEnable;
            set => isFullScreenEnable = value;
        }

        public bool IsCursorEnable
        {
            get => isCursorEnable;
            set => isCursorEnable = value;
        }
        
        public DifficultyModeTypes DifficultyMode
        {
            get => difficultyMode;
            set => difficultyMode = value;
        }
        

        /// <summary>
        /// Returns the first entry whose Type matches, or null when none does.
        /// </summary>
        public Currency GetCurrency(CurrencyTypes type)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == type) return Currencies[i];
            }

            return null;
        }
        
        /// <summary>
        /// Adds the amount to every entry of the given type, not just the first. When no entry
        /// matches, nothing changes, but the profile is still saved.
        /// </summary>
        public void AddCurrency(CurrencyTypes type, int quantity)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == type)
                {
                    Currencies[i].Quantity += quantity;
                }
            }

            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// Works the same as the overload above, but reads the type and amount from the given
        /// Currency object.
        /// </summary>
        public void AddCurrency(Currency currency)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == currency.Type)
                {
                    Currencies[i].Quantity += currency.Quantity;
                }
            }

            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// Subtracts the amount from every matching entry. No lower bound is applied, so the stored
        /// quantity is the plain result of the subtraction.
        /// </summary>
        public void RemoveCurrency(CurrencyTypes type, int quantity)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == type)
                {
                    Currencies[i].Quantity -= quantity;
                }
            }

            ProfilesController.Instance.SaveProfilesData();
        }

        public void RemoveCurrency(Currency currency)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == currency.Type)
                {
                    Currencies[i].Quantity -= currency.Quantity;
                }
            }

            ProfilesController.Instance.SaveProfilesData();
        }
        
        /// <summary>
        /// Called when the current level is completed. It reads the ids stored on that level to
        /// decide what to open next, then checks world-completion trophies, then runs
        /// CheckWorldToOpen, and finally saves once at the end.
        /// </summary>
        public void IncreaseLevelProgress()
        {
            var levelData = GetLevelData(CurrentWorld, CurrentLevel);

            var completedWorldCount = 0;

            // The world step must run before the level and hidden-objects steps. It can change
            // CurrentWorld, and the later steps use CurrentWorld to find the level and stage to
            // open, so they act inside the newly entered world. A WorldIdToOpen of 0 means there
            // is no world to open.
            if (levelData.WorldIdToOpen != 0 && levelData.WorldIdToOpen <= Game.Instance.WorldCount && CanOpenWorld(levelData.WorldIdToOpen))
            {
                CurrentWorld = levelData.WorldIdToOpen;
                
                if (!GetWorldData(levelData.WorldIdToOpen).IsOpen)
                {
                    // MaximumAvailableWorld only moves forward here when the target world was
                    // closed. Re-entering a world that is already open leaves it unchanged.
                    MaximumAvailableWorld = levelData.WorldIdToOpen;
                    SetWorldData(levelData.WorldIdToOpen, true);
                }
            }
            
            if (levelData.LevelIdToOpen != 0)
            {
                // CurrentLevel always moves to the target. MaximumAvailableLevel and the open flag
                // change only the first time. SetLevelData resets the stars to 0 and the passed
                // flag to false, which is harmless here because it only runs on a closed level.
                CurrentLevel = levelData.LevelIdToOpen;
                
                if (!GetLevelData(CurrentWorld, levelData.LevelIdToOpen).IsOpen)
                {
                    MaximumAvailableLevel = levelData.LevelIdToOpen;
                    SetLevelData(CurrentWorld, levelData.LevelIdToOpen, true, 0, false);
                }
            }
            
            // Opens the linked hidden-objects stage in CurrentWorld, which may already be the new
            // world, and marks it as not passed.
            if (levelData.HiddenObjectsIdToOpen != 0 && !GetHiddenObjectsData(CurrentWorld, levelData.HiddenObjectsIdToOpen).IsOpen)
            {
                SetHiddenObjectsData(CurrentWorld, levelData.HiddenObjectsIdToOpen, true, false);
            }
            
            // A world counts as completed only when every one of its levels has exactly 3 stars. A
            // world with no levels also counts, because a count of 0 equals a length of 0.
            for (int i = 0; i < WorldsData.Count; i++)
            {
                int completedLevelCount = 0;

                for (int j = 0; j < WorldsData[i].LevelsData.Count; j++)
                {
                    if (WorldsData[i].LevelsData[j].StarsCount == 3) completedLevelCount++;
                }
                    
                if (completedLevelCount == WorldsData[i].LevelsData.Count) completedWorldCount++;
            }

            // Each threshold is checked on its own, so one call can add to several trophies. For
            // example, with 3 completed worlds both the 1-world and 3-world trophies are increased
            // if they are not yet achieved. The achieved check keeps each trophy from being
            // increased again.
            if (completedWorldCount >= 1 && !GetTrophy(TrophiesTypes.TrophiesType4).Achieved) IncreaseTrophyQuanity(TrophiesTypes.TrophiesType4, 1);
            if (completedWorldCount >= 3 && !GetTrophy(TrophiesTypes.TrophiesType9).Achieved) IncreaseTrophyQuanity(TrophiesTypes.TrophiesType9, 1);
            if (completedWorldCount >= Game.Instance.WorldCount && !GetTrophy(TrophiesTypes.TrophiesType11).Achieved) IncreaseTrophyQuanity(TrophiesTypes.TrophiesType11, 1);

            // Runs after the level's own unlocks, so a world unlocked by a completed
            // hidden-objects stage is also picked up here.
            CheckWorldToOpen();
            
            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// Mirrors IncreaseLevelProgress, but starts from the hidden-objects stage given by
        /// CurrentHiddenObjects. It runs no trophy checks and does not call CheckWorldToOpen.
        /// </summary>
        public void IncreaseHiddenObjectProgress()
        {
            var hiddenObjectsData = GetHiddenObjectsData(CurrentWorld, CurrentHiddenObjects);
            
            if (hiddenObjectsData.WorldIdToOpen != 0 && hiddenObjectsData.WorldIdToOpen <= Game.Instance.WorldCount && CanOpenWorld(hiddenObjectsData.WorldIdToOpen))
            {
                CurrentWorld = hiddenObjectsData.WorldIdToOpen;
                
                if (!GetWorldData(hiddenObjectsData.WorldIdToOpen).IsOpen)
                {
                    MaximumAvailableWorld = hiddenObjectsData.WorldIdToOpen;
                    SetWorldData(hiddenObjectsData.WorldIdToOpen, true);
                }
            }
            
            if (hiddenObjectsData.LevelIdToOpen != 0)
            {
                CurrentLevel = hiddenObjectsData.LevelIdToOpen;
                
                if (!GetLevelData(CurrentWorld, hiddenObjectsData.LevelIdToOpen).IsOpen)
                {
                    MaximumAvailableLevel = hiddenObjectsData.LevelIdToOpen;
                    SetLevelData(CurrentWorld, hiddenObjectsData.LevelIdToOpen, true, 0, false);
                }
            }
            
            if (hiddenObjectsData.HiddenObjectsIdToOpen != 0 && !GetHiddenObjectsData(CurrentWorld, hiddenObjectsData.HiddenObjectsIdToOpen).IsOpen)
            {
                SetHiddenObjectsData(CurrentWorld, hiddenObjectsData.HiddenObjectsIdToOpen, true, false);
            }
            
            ProfilesController.Instance.SaveProfilesData();
        }
        
        public bool CanOpenWorld(int id)
        {
            // A world may open only when every level of the previous world, id - 1, has at least
            // one star. For example, id 3 checks world 2. If the previous world is not in
            // WorldsData, as for id 1 when there is no world 0, the result is true.
            var worldData = GetWorldData(id - 1);
            
            if (worldData != null)
            {
                for (int i = 0; i < worldData.LevelsData.Count; i++)
                {
                    if (worldData.LevelsData[i].StarsCount <= 0) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Looks at the stage in CurrentWorld whose id equals
        /// Game.Instance.HiddenObjectLevelInWorldCount. If that stage is passed, the world it
        /// points to is opened, together with the linked level inside that target world.
        /// </summary>
        public void CheckWorldToOpen()
        {
            HiddenObjectsData hiddenObjectsData = GetHiddenObjectsData(CurrentWorld, Game.Instance.HiddenObjectLevelInWorldCount);

            if (hiddenObjectsData.IsPassed)
            {
                // Unlike the progress methods, this does not change CurrentWorld or CurrentLevel.
                // It only raises the maximums and the open flags, and it saves only when this
                // branch is entered.
                if (hiddenObjectsData.WorldIdToOpen != 0 && hiddenObjectsData.WorldIdToOpen <= Game.Instance.WorldCount && CanOpenWorld(hiddenObjectsData.WorldIdToOpen))
                {
                    if (!GetWorldData(hiddenObjectsData.WorldIdToOpen).IsOpen)
                    {
                        MaximumAvailableWorld = hiddenObjectsData.WorldIdToOpen;
                        SetWorldData(hiddenObjectsData.WorldIdToOpen, true);
                    }
                    
                    if (hiddenObjectsData.LevelIdToOpen != 0 && !GetLevelData(hiddenObjectsData.WorldIdToOpen, hiddenObjectsData.LevelIdToOpen).IsOpen)
                    {
                        MaximumAvailableLevel = hiddenObjectsData.LevelIdToOpen;
                        SetLevelData(hiddenObjectsData.WorldIdToOpen, hiddenObjectsData.LevelIdToOpen, true, 0, false);
                    }
                
                    ProfilesController.Instance.SaveProfilesData();
                }
            }
        }
        
        /// <summary>
        /// Returns the first world whose Id matches, or null when none does. Callers that use the
        /// result straight away rely on the id being present.
        /// </summary>
        public WorldData GetWorldData(int id)
        {
            for (int i = 0; i < WorldsData.Count; i++)
            {
                if (WorldsData[i].Id == id)
                {
                    return WorldsData[i];
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Updates only the first matching world, then saves at once. When no world matches,
        /// nothing is written or saved.
        /// </summary>
        public void SetWorldData(int id, bool isOpen)
        {
            for (int i = 0; i < WorldsData.Count; i++)
            {
                if (WorldsData[i].Id == id)
                {
                    WorldsData[i].IsOpen = isOpen;

                    ProfilesController.Instance.SaveProfilesData();

                    return;
                }
            }
        }
        
        /// <summary>
        /// Searches only inside worlds with a matching Id and returns the first level with levelId.
        /// It returns null when either the world or the level is missing.
        /// </summary>
        public LevelData GetLevelData(int worldId, int levelId)
        {
            for (int i = 0; i < WorldsData.Count; i++)
            {
                if (WorldsData[i].Id == worldId)
                {
                    for (int j = 0; j < WorldsData[i].LevelsData.Count; j++)
                    {
                        if (WorldsData[i].LevelsData[j].Id == levelId)
                        {
                            return WorldsData[i].LevelsData[j];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Overwrites the open flag, the passed flag and the star count together, and updates every
        /// matching level rather than stopping at the first. It does not save.
        /// </summary>
        public void SetLevelData(int worldId, int levelId, bool isOpen, int starsCount, bool isPassed)
        {
            for (int i = 0; i < WorldsData.Count; i++)
            {
                if (WorldsData[i].Id == worldId)
                {
                    for (int j = 0; j < WorldsData[i].LevelsData.Count; j++)
                    {
                        if (WorldsData[i].LevelsData[j].Id == levelId)
                        {
                            WorldsData[i].LevelsData[j].IsOpen = isOpen;
                            WorldsData[i].LevelsData[j].IsPassed = isPassed;
                            WorldsData[i].LevelsData[j].StarsCount = starsCount;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Works like GetLevelData, but searches the hidden-objects stages of the world.
        /// </summary>
        public HiddenObjectsData GetHiddenObjectsData(int worldId, int hiddenObjectsId)
        {
            for (int i = 0; i < WorldsData.Count; i++)
            {
                if (WorldsData[i].Id == worldId)
                {
                    for (int j = 0; j < WorldsData[i].HiddenObjectsData.Count; j++)
                    {
                        if (WorldsData[i].HiddenObjectsData[j].Id == hiddenObjectsId)
                        {
                            return WorldsData[i].HiddenObjectsData[j];
                        }
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Sets both flags on every matching stage and does not save. The callers save afterwards.
        /// </summary>
        public void SetHiddenObjectsData(int worldId, int hiddenObjectsId, bool isOpen, bool isPassed)
        {
            for (int i = 0; i < WorldsData.Count; i++)
            {
                if (WorldsData[i].Id == worldId)
                {
                    for (int j = 0; j < WorldsData[i].HiddenObjectsData.Count; j++)
                    {
                        if (WorldsData[i].HiddenObjectsData[j].Id == hiddenObjectsId)
                        {
                            WorldsData[i].HiddenObjectsData[j].IsOpen = isOpen;
                            WorldsData[i].HiddenObjectsData[j].IsPassed = isPassed;
                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// Skips ids that are already present. Neither this method nor RemoveFoundHiddenObject
        /// saves the profile.
        /// </summary>
        public void AddFoundHiddenObject(int id)
        {
            if (!FoundHiddenObjectsIds.Contains(id)) FoundHiddenObjectsIds.Add(id);
        }
        
        public void RemoveFoundHiddenObject(int id)
        {
            FoundHiddenObjectsIds.Remove(id);
        }
        

        /// <summary>
        /// There is no guard here. If the world or level is missing, GetLevelData returns null and
        /// reading the count throws to the caller.
        /// </summary>
        public int GetCollectedWildCardsInLevelsCount(int worldId, int levelId)
        {
            return GetLevelData(worldId, levelId).WildCardsCollectedCount;
        }
        
        public void SetCollectedWildCardsInLevelsCount(int worldId, int levelId, int value)
        {
            // If the level is missing, the null dereference throws and the exception is swallowed,
            // so nothing is written or saved.
            try
            {
                GetLevelData(worldId, levelId).WildCardsCollectedCount = value; 
                ProfilesController.Instance.SaveProfilesData();
            }
            catch
            {
                // ignored
            }
        }
        
        public void IncreaseColledctedWildCardsInLevelsCount(int worldId, int levelId)
        {
            // Adds one and saves. A missing level is ignored in the same way as in the setter
            // above.
            try
            {
                GetLevelData(worldId, levelId).WildCardsCollectedCount += 1;
                ProfilesController.Instance.SaveProfilesData();
            }
            catch
            {
                // ignored
            }
        }
        
        public void AddWildCardToCollectedWildCards(GameplayCardState value)
        {
            // Duplicates are allowed. The same card state can be added more than once.
            CollectedWildCards.Add(value); 
            ProfilesController.Instance.SaveProfilesData();
        }
        
        public void RemoveWildCardFromCollectedWildCards(GameplayCardState value)
        {
            // Tries an equality match first. If that finds nothing, it falls back to removing only
            // the first card with the same Suit and Value. When neither matches, nothing is
            // removed and nothing is saved.
            if (CollectedWildCards.Contains(value))
            {
                CollectedWildCards.Remove(value);
                ProfilesController.Instance.SaveProfilesData();
            }
            else
            {
                for (int i = 0; i < CollectedWildCards.Count; i++)
                {
                    if (CollectedWildCards[i].Suit == value.Suit && CollectedWildCards[i].Value == value.Value)
                    {
                        CollectedWildCards.RemoveAt(i);
                        ProfilesController.Instance.SaveProfilesData();
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Returns the first skill entry with the id, or null.
        /// </summary>
        public AchievedObject GetSkillEmergedStateWithId(int id)
        {
            for (int i = 0; i < SkillsEmerged.Count; i++)
            {
                if (SkillsEmerged[i].Id == id) return SkillsEmerged[i];
            }

            return null;
        }

        /// <summary>
        /// Only the first matching entry is changed, followed by a save. An unknown id changes
        /// nothing.
        /// </summary>
        public void SetSkillEmergedStateWitId(int id, bool value)
        {
            for (int i = 0; i < SkillsEmerged.Count; i++)
            {
                if (SkillsEmerged[i].Id == id)
                {
                    SkillsEmerged[i].Achieved = value;
                    ProfilesController.Instance.SaveProfilesData();
                    return;
                }
            }
        }

        public int GetCurrentSkillCountWithId(int id)
        {
            // The skill id is one-based. An id outside 1 to the list length makes the indexer
            // throw, and the catch turns that into 0.
            try
            {
                return CurrentSkillsCount[id - 1];
            }
            catch
            {
                return 0;
            }
        }

        public void SetCurrentSkillCountWithId(int id, int value)
        {
            // An id outside the list range is ignored without saving. A valid id is written and
            // then saved.
            try
            {
                CurrentSkillsCount[id - 1] = value;
                ProfilesController.Instance.SaveProfilesData();
            }
            catch
            {
                // ignored
            }
        }
        
        public int GetCurrentSkillCooldonwTimeWithId(int id)
        {
            try
            {
                // Uses the same one-based mapping as the skill count, so id 2 reads index 1. An
                // out-of-range id returns 0.
                return CurrentSkillsCooldonwTime[id - 1];
            }
            catch
            {
                return 0;
            }
        }

        public void SetCurrentSkillCooldownTimeWithId(int id, int value)
        {
            // Writes only to the list and does not call SaveProfilesData. An out-of-range id is
            // ignored.
            try
            {
                CurrentSkillsCooldonwTime[id - 1] = value;
            }
            catch
            {
                // ignored
            }
        }
        

        /// <summary>
        /// Returns the first item with the id, or null.
        /// </summary>
        public AchievedObject GetItemStateWithId(int id)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Id == id) return Items[i];
            }

            return null;
        }

        public void SetItemStateWithId(int id, bool value)
        {
            // After the first matching item is updated and saved, the trophy checks run, because
            // an item change can complete the all-items trophy.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Id == id)
                {
                    Items[i].Achieved = value;
                    ProfilesController.Instance.SaveProfilesData();

                    CheckAllTrophies();

                    return;
                }
            }
        }
        
        /// <summary>
        /// Counts the achieved items. If all of them are achieved, the all-items trophy is
        /// increased once. Then every trophy's own Check runs.
        /// </summary>
        public void CheckAllTrophies()
        {
            var achievedItemQuantity = 0;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Achieved) achievedItemQuantity++;
            }
            
            // An empty item list also satisfies this check. An achieved trophy is not increased
            // again.
            if (achievedItemQuantity == Items.Count && !GetTrophy(TrophiesTypes.TrophiesType10).Achieved)
            {
                // This goes through ProfilesController's current profile, not through this
                // instance. The trophy that is increased belongs to whichever profile the
                // controller treats as current.
                ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType10, 1);
            }
            
            for (int i = 0; i < TrophiesData.Count; i++)
            {
                TrophiesData[i].Check();
            }
        }

        /// <summary>
        /// Increases only the first trophy of the matching type and saves. An unknown type changes
        /// nothing and does not save.
        /// </summary>
        public void IncreaseTrophyQuanity(TrophiesTypes type, int value)
        {
            for (int i = 0; i < TrophiesData.Count; i++)
            {
                if (TrophiesData[i].Type == type)
                {
                    TrophiesData[i].IncreaseQuanity(value); 
                    ProfilesController.Instance.SaveProfilesData();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown type. The progress and trophy checks above read Achieved
        /// from the result directly.
        /// </summary>
        public TrophyData GetTrophy(TrophiesTypes type)
        {
            for (int i = 0; i < TrophiesData.Count; i++)
            {
                if (TrophiesData[i].Type == type) return TrophiesData[i];
            }

            return null;
        }

        /// <summary>
        /// Only the first matching trophy's Showed flag is changed, followed by a save.
        /// </summary>
        public void SetTrophyShowedState(TrophiesTypes type, bool value)
        {
            for (int i = 0; i < TrophiesData.Count; i++)
            {
                if (TrophiesData[i].Type == type)
                {
                    TrophiesData[i].Showed = value;
                    ProfilesController.Instance.SaveProfilesData();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first dialog state with the id, or null.
        /// </summary>
        public AchievedObject GetDialogsShowedStateWithId(int id)
        {
            for (int i = 0; i < DialogsShowedStates.Count; i++)
            {
                if (DialogsShowedStates[i].Id == id) return DialogsShowedStates[i];
            }

            return null;
        }

        /// <summary>
        /// Sets the flag on the first match and saves. An unknown id is a no-op.
        /// </summary>
        public void SetDialogsShowedStateWithId(int id, bool value)
        {
            for (int i = 0; i < DialogsShowedStates.Count; i++)
            {
                if (DialogsShowedStates[i].Id == id)
                {
                    DialogsShowedStates[i].Achieved = value;
                    ProfilesController.Instance.SaveProfilesData();
                    return;
                }
            }
        }
        
        /// <summary>
        /// Returns the first tutorial page state with the id, or null.
        /// </summary>
        public AchievedObject GetTutorialPagesOnMapStatesWithId(int id)
        {
            for (int i = 0; i < TutorialPagesOnMapStates.Count; i++)
            {
                if (TutorialPagesOnMapStates[i].Id == id) return TutorialPagesOnMapStates[i];
            }

            return null;
        }

        /// <summary>
        /// Sets the flag on the first matching page and saves. An unknown id leaves the profile
        /// unchanged and unsaved.
        /// </summary>
        public void SetTutorialPagesOnMapStatesWithId(int id, bool value)
        {
            for (int i = 0; i < TutorialPagesOnMapStates.Count; i++)
            {
                if (TutorialPagesOnMapStates[i].Id == id)
                {
                    TutorialPagesOnMapStates[i].Achieved = value;
                    ProfilesController.Instance.SaveProfilesData();
                    return;
                }
            }
        }
    }
}

/*
 * Debug component that is kept across scene loads only when a file named Cheats exists in
 * Application.dataPath or in its parent folder; otherwise Awake destroys it. Each frame Update
 * reads keys. F1 toggles the debug window for the active scene and hides the other two. A single
 * else-if chain of keypad keys grants currency, completes trophies, passes the next open level or
 * hidden-objects stage, passes everything on the map, or finishes the current card or
 * hidden-objects round. All progress goes through ProfilesController.Instance.CurrentProfile, and
 * map changes become visible by reloading the Map scene.
 */
using System.IO;
using UnityEngine;
namespace Solitaire
{
    public class Cheats : MonoBehaviour
    {

        /// <summary>
        /// There is one window per scene kind (Map, Gameplay, HiddenObjects), and F1 leaves at most
        /// one of the three active.
        /// </summary>
        [SerializeField] private GameObject mapWindowObject;

        [Space][SerializeField] private GameObject gameplayWindowObject;

        [Space][SerializeField] private GameObject minigameWindowObject;
        private void Awake()
        {
            // Both paths are built from Application.dataPath; the second one looks one folder
            // above it.
            if (File.Exists(Application.dataPath + "/Cheats"))
            {
                DontDestroyOnLoad(gameObject);
            }
            else if (File.Exists(Application.dataPath + "/../Cheats"))
            {
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Without either file the whole GameObject is destroyed, so none of the keys below
                // work in that installation.
                Debug.LogError("Cheats deastroy");
                Destroy(gameObject);
            }
        }

        private void Update()
        {
            // F1 is a separate if, not part of the keypad chain, so it can act in the same frame
            // as a keypad key.
            if (Input.GetKeyDown(KeyCode.F1))
            {
                if (ScenesController.GetActiveSceneName() == Scenes.Map)
                {
                    // The toggle reads activeInHierarchy, so a window whose parent is inactive
                    // counts as hidden and gets switched on.
                    mapWindowObject.SetActive(!mapWindowObject.activeInHierarchy);
                    gameplayWindowObject.SetActive(false);
                    minigameWindowObject.SetActive(false);

                }
                else if (ScenesController.GetActiveSceneName() == Scenes.Gameplay)
                {
                    mapWindowObject.SetActive(false);
                    gameplayWindowObject.SetActive(!gameplayWindowObject.activeInHierarchy);
                    minigameWindowObject.SetActive(false);
                }
                else if (ScenesController.GetActiveSceneName() == Scenes.HiddenObjects)
                {
                    mapWindowObject.SetActive(false);
                    gameplayWindowObject.SetActive(false);
                    minigameWindowObject.SetActive(!minigameWindowObject.activeInHierarchy);
                }
                else
                {
                    // In any other scene F1 only hides all three windows.
                    mapWindowObject.SetActive(false);
                    gameplayWindowObject.SetActive(false);
                    minigameWindowObject.SetActive(false);
                }
            }
            // KeypadPlus adds 500 of every currency type, from index 0 up to but not including
            // EnumCount.
            if (Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                for (int i = 0; i < (int)CurrencyTypes.EnumCount; i++)
                {
                    ProfilesController.Instance.CurrentProfile.AddCurrency((CurrencyTypes)i, 500);
                }
            }
            else if (Input.GetKeyDown(KeyCode.KeypadPeriod))
            {
                // The loop starts at TrophiesType1 rather than 0 and raises each trophy by its own
                // QuantityToGet; CheckAllTrophies runs once, after every trophy has been raised.
                for (int i = (int)TrophiesTypes.TrophiesType1; i < (int)TrophiesTypes.EnumCount; i++)
                {
                    ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity((TrophiesTypes)i, ProfilesController.Instance.CurrentProfile.GetTrophy((TrophiesTypes)i).QuantityToGet);
                }
                ProfilesController.Instance.CurrentProfile.CheckAllTrophies();
            }
            else if (Input.GetKeyDown(KeyCode.Keypad0))
            {
                // Worlds are searched in list order, and inside each world all levels come before
                // any hidden-objects stage; only the first open, unpassed entry is passed, and the
                // return after it limits one press to one entry. Example: if world 0 has every
                // level passed and hidden-objects stage 0 open but unpassed, that stage is the one
                // marked passed.
                if (ScenesController.GetActiveSceneName() == Scenes.Map)
                {
                    for (int i = 0; i < ProfilesController.Instance.CurrentProfile.WorldsData.Count; i++)
                    {
                        WorldData worldData = ProfilesController.Instance.CurrentProfile.WorldsData[i];
                        for (int j = 0; j < worldData.LevelsData.Count; j++)
                        {
                            LevelData levelData = worldData.LevelsData[j];
                            if (levelData.IsOpen && !levelData.IsPassed)
                            {
                                // The arguments true, 3, true mark the level as open, with 3 stars
                                // and passed.
                                ProfilesController.Instance.CurrentProfile.SetLevelData(worldData.Id, levelData.Id, true, 3, true);

                                // The profile's current world and level are pointed at this level
                                // before IncreaseLevelProgress runs.
                                ProfilesController.Instance.CurrentProfile.CurrentWorld = worldData.Id;
                                ProfilesController.Instance.CurrentProfile.CurrentLevel = levelData.Id;
                                ProfilesController.Instance.CurrentProfile.IncreaseLevelProgress();
                                // The Map scene is reloaded so the map shows the new state.
                                ScenesController.LoadScene(Scenes.Map);
                                return;
                            }
                        }
                        for (int j = 0; j < worldData.HiddenObjectsData.Count; j++)
                        {
                            HiddenObjectsData hiddenObjectsData = worldData.HiddenObjectsData[j];
                            if (hiddenObjectsData.IsOpen && !hiddenObjectsData.IsPassed)
                            {
                                ProfilesController.Instance.CurrentProfile.SetHiddenObjectsData(worldData.Id, hiddenObjectsData.Id, true, true);

                                // Only CurrentHiddenObjects is set here; CurrentWorld keeps
                                // whatever value it already had.
                                ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects = hiddenObjectsData.Id;
                                ProfilesController.Instance.CurrentProfile.IncreaseHiddenObjectProgress();
                                ScenesController.LoadScene(Scenes.Map);
                                return;
                            }
                        }
                    }
                }
                else if (ScenesController.GetActiveSceneName() == Scenes.Gameplay)
                {
                    // The coroutine runs on this Cheats component, which persists across scenes,
                    // rather than on the gameplay controller.
                    StartCoroutine(GameplayController.Instance.MoveCardsToFinishPosition());
                }
                else if (ScenesController.GetActiveSceneName() == Scenes.HiddenObjects)
                {
                    // Each searched object's id is removed from the profile's found objects before
                    // the stage is marked passed.
                    for (int i = 0; i < HiddenObjectsController.Instance.SeachedHiddenObjects.Count; i++)
                    {
                        ProfilesController.Instance.CurrentProfile.RemoveFoundHiddenObject(HiddenObjectsController.Instance.SeachedHiddenObjects[i].Id);
                    }
                    // This check comes before SetHiddenObjectsData below marks the stage passed,
                    // so TrophiesType2 rises by 1 only when the stage was not already passed.
                    if (!ProfilesController.Instance.CurrentProfile.GetHiddenObjectsData(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects).IsPassed)
                    {
                        ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType2, 1);
                    }
                    ProfilesController.Instance.CurrentProfile.SetHiddenObjectsData(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects, true, true);

                    // After 1.35 seconds the close-up view is hidden if it is open, and the end
                    // dialog page is opened by a built name. For example, CurrentWorld 2 and
                    // CurrentHiddenObjects 3 give "World 2 Hidden Objects 3 End".
                    StartCoroutine(HiddenObjectsController.Instance.DoAfterDelay(1.35f, () =>
                    {
                        if (HiddenObjectsController.Instance.IsCloseUpSpaceActive)
                        {
                            HiddenObjectsController.Instance.HiddenObjectsArea.HiddenObjectsCloseUpSpace.SetActive(false);
                        }
                        DialogsController.Instance.EnablePage("World " + ProfilesController.Instance.CurrentProfile.CurrentWorld + " Hidden Objects " + ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects + " End");
                        ProfilesController.Instance.CurrentProfile.IncreaseHiddenObjectProgress();
                    }));
                }
            }
            else if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                // On the map, Keypad1 opens every world, passes every level with 3 stars and
                // passes every hidden-objects stage, then reloads the Map once at the end.
                if (ScenesController.GetActiveSceneName() == Scenes.Map)
                {
                    for (int i = 0; i < ProfilesController.Instance.CurrentProfile.WorldsData.Count; i++)
                    {
                        WorldData worldData = ProfilesController.Instance.CurrentProfile.WorldsData[i];
                        ProfilesController.Instance.CurrentProfile.SetWorldData(worldData.Id, true);
                        for (int j = 0; j < worldData.LevelsData.Count; j++)
                        {
                            LevelData levelData = worldData.LevelsData[j];
                            ProfilesController.Instance.CurrentProfile.SetLevelData(worldData.Id, levelData.Id, true, 3, true);
                        }
                        for (int j = 0; j < worldData.HiddenObjectsData.Count; j++)
                        {
                            HiddenObjectsData hiddenObjectsData = worldData.HiddenObjectsData[j];
                            ProfilesController.Instance.CurrentProfile.SetHiddenObjectsData(worldData.Id, hiddenObjectsData.Id, true, true);
                        }
                    }
                    ScenesController.LoadScene(Scenes.Map);
                }
                else if (ScenesController.GetActiveSceneName() == Scenes.Gameplay)
                {
                    // In Gameplay this does the same as Keypad0; in any other scene Keypad1 does
                    // nothing.
                    StartCoroutine(GameplayController.Instance.MoveCardsToFinishPosition());
                }
            }
        }
    }
}

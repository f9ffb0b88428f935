/*
 * Controls the world map scene. Awake points the levels window at the profile's current world. On
 * the first visit, when no dialog character is chosen, Start shows the initial dialogue and the
 * character picker and skips tutorials; on later visits it checks for a map tutorial to show. The
 * focus methods play camera animations named after the current world, level or hidden-object
 * round, and the remaining public methods pass UI events on to the scene, store, audio and profile
 * controllers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    public class MapController : MonoBehaviour
    {
        private static MapController instance;


        [Space]
        [SerializeField] private Animator mapAnimator;

        [Space]
        [SerializeField] private List<Glossary> mapAnimationGlossary;

        [Space]
        [Header("Other")]
        [SerializeField] private LevelsWindow levelsWindow;

        [Space]
        [SerializeField] private GameObject selectMainCharacterWindowObject;


        public static MapController Instance { get => instance; set => instance = value; }


        public Animator MapAnimator { get => mapAnimator; set => mapAnimator = value; }

        public List<Glossary> MapAnimationGlossary { get => mapAnimationGlossary; set => mapAnimationGlossary = value; }

        public LevelsWindow LevelsWindow { get => levelsWindow; set => levelsWindow = value; }

        public GameObject SelectMainCharacterWindowObject { get => selectMainCharacterWindowObject; set => selectMainCharacterWindowObject = value; }


        private void Awake()
        {
            Instance = this;

            // Runs in Awake, so the levels window already shows the right world before any Start
            // in the scene.
            LevelsWindow.SelectWorld(ProfilesController.Instance.CurrentProfile.CurrentWorld);
        }

        private void Start()
        {
            if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Blank)
            {
                DialogsController.Instance.EnablePage("Initial Dialogue");

                // The picker opens at once only if no dialog is active right after the request.
                if (!DialogsController.Instance.GetDialogIsActive())
                {
                    SelectMainCharacterWindowObject.SetActive(true);
                }

                // Tutorials are not checked on this visit.
                return;
            }

            CheckAvailableTutorial();
        }

        private void Update()
        {
            // R reloads the map synchronously at any time, even with a window open.
            if (Input.GetKeyDown(KeyCode.R))
            {
                ScenesController.LoadScene(Scenes.Map);
            }
        }


        public void EnableStore(bool value)
        {
            StoreController.Instance.EnableStoryWindow(value);
        }

        public void LoadScene(string name)
        {
            ScenesController.LoadSceneAsync(name);
        }


        public void PlayAnimation(string name)
        {
            MapAnimator?.Play(name);
        }

        public void PlaySound(int audioKey)
        {
            // Takes an int so UI events can pass the sound key, which is cast to AudioKeys.
            AudioController.Instance?.PlaySound((AudioKeys)audioKey);
        }


        public void FocusToCurrentWorld()
        {
            // Every glossary entry whose Id matches the current world plays its animation, looked
            // up by the current level as text (level 4 uses key "4"). If several entries match,
            // the last one played wins.
            for (int i = 0; i < MapAnimationGlossary.Count; i++)
            {
                if (MapAnimationGlossary[i].Id == ProfilesController.Instance.CurrentProfile.CurrentWorld)
                {
                    PlayAnimation(MapAnimationGlossary[i].GetValue(ProfilesController.Instance.CurrentProfile.CurrentLevel.ToString()));
                }
            }
        }
        public void FocusToExtraCurrentWorld()
        {
            // World 2, round 3 plays "World 2 Hidden Objects Area 3".
            PlayAnimation("World " + ProfilesController.Instance.CurrentProfile.CurrentWorld.ToString() + " Hidden Objects Area " + ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects.ToString());
        }


        public void SelectCharacter(int value)
        {
            ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter = (DialogCharacters)value;
            ProfilesController.Instance.SaveProfilesData();
        }


        /// <summary>
        /// Shows at most one page: the first, in list order, whose world is set, whose level or
        /// hidden-object round is open, and which the profile has not yet marked as achieved. The
        /// page is marked achieved here but the profile is not saved here.
        /// </summary>
        public void CheckAvailableTutorial()
        {
            for (int i = 0; i < TutorialController.Instance.Pages.Count; i++)
            {
                // Pages with world 0 are never shown from the map.
                if (TutorialController.Instance.Pages[i].WorldIdToAvailable != 0)
                {
                    // If the level check fails or the level is unset, the same page is then tried
                    // against its hidden-object round, so a page with both ids can be triggered by
                    // either one.
                    if (TutorialController.Instance.Pages[i].LevelIdToAvailable != 0)
                    {
                        LevelData levelData = ProfilesController.Instance.CurrentProfile.GetLevelData(TutorialController.Instance.Pages[i].WorldIdToAvailable, TutorialController.Instance.Pages[i].LevelIdToAvailable);

                        if (levelData != null)
                        {
                            if (levelData.IsOpen)
                            {
                                if (!ProfilesController.Instance.CurrentProfile.GetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id).Achieved)
                                {
                                    TutorialController.Instance.EnablePage(TutorialController.Instance.Pages[i].Id);
                                    ProfilesController.Instance.CurrentProfile.SetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id, true);
                                    
                                    return;
                                }
                            }
                        }
                    }

                    if (TutorialController.Instance.Pages[i].HiddenObjectIdToAvailable != 0)
                    {
                        // Lookups for a round the profile has no data for return null and are
                        // skipped.
                        HiddenObjectsData hiddenObjectsData = ProfilesController.Instance.CurrentProfile.GetHiddenObjectsData(TutorialController.Instance.Pages[i].WorldIdToAvailable, TutorialController.Instance.Pages[i].HiddenObjectIdToAvailable);

                        if (hiddenObjectsData != null)
                        {
                            if (hiddenObjectsData.IsOpen)
                            {
                                if (!ProfilesController.Instance.CurrentProfile.GetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id).Achieved)
                                {
                                    TutorialController.Instance.EnablePage(TutorialController.Instance.Pages[i].Id);
                                    ProfilesController.Instance.CurrentProfile.SetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id, true);
                                    
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

/*
 * Runs one hidden-object round and its pause window. Start loads the area prefab for the profile's
 * current world and round, gathers the objects marked as searched, hides those the profile already
 * lists as found, and activates up to six of the rest, each given a text label from a shared pool.
 * FindObject retires one active target; it does not start a replacement itself, so the round
 * completes when the active list empties, and then the saved finds are cleared, a trophy is given
 * on a first pass and progress moves on. The pause-window methods copy profile settings into the
 * controls, and each control change writes back to the profile and saves it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Solitaire
{
    public class HiddenObjectsController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the latest instance, so other scripts reach the live controller through
        /// Instance.
        /// </summary>
        private static HiddenObjectsController instance;


        [Space]
        [SerializeField] private Texture2D defaultCursor;

        [Space]
        [SerializeField] private Texture2D extraCursor;

        [Space]
        [SerializeField] private GameObject hiddenObjectsParentObject;

        [Space]
        [SerializeField] private HiddenObjectsHint hiddenObjectsHint;

        [Space]
        [SerializeField] private MovingObject hintMovingObject;

        [Space]
        [SerializeField] private HiddenObjectsArea hiddenObjectsArea;

        [Space]
        [SerializeField] private List<HiddenObject> seachedHiddenObjects;

        [Space]
        [SerializeField] private List<HiddenObject> currentSeachedHiddenObjects;

        [Space]
        [SerializeField] private List<AnimationText> bufferAnimationTexts;

        [Space]
        [SerializeField] private Color normalAnimationTextColor;

        [Space]
        [SerializeField] private Color extraAnimationTextColor;

        [Space]
        [SerializeField] private bool isCloseUpSpaceActive;

        // The round played, kept for Restart, since completing it can move the profile on to the
        // next world; and whether it is complete, so Skip does not complete it again.
        [HideInInspector] private int currentWorld;
        [HideInInspector] private int currentHiddenObjects;
        [HideInInspector] private bool isComplete;

        [Space]
        [Header("Pause Window")]
        [SerializeField] private GameObject pauseWindowObject;

        [Space]
        [SerializeField] private List<GameObject> shirtsBorderObjects;
        [SerializeField] private List<GameObject> suitsBorderObjects;

        [Space]
        [SerializeField] private Slider musicSlider;
        [SerializeField] private Slider soundSlider;
        [SerializeField] private Toggle fullscreenToggle;
        [SerializeField] private Toggle cursorToggle;

        [Space]
        [SerializeField] private List<MultipleButtonState> difficultyMultipleButtonsStates;


        public static HiddenObjectsController Instance { get => instance; set => instance = value; }
        public Texture2D DefaultCursor { get => defaultCursor; set => defaultCursor = value; }
        public Texture2D ExtraCursor { get => extraCursor; set => extraCursor = value; }

        public GameObject HiddenObjectsParentObject { get => hiddenObjectsParentObject; set => hiddenObjectsParentObject = value; }
        public HiddenObjectsHint HiddenObjectsHint { get => hiddenObjectsHint; set => hiddenObjectsHint = value; }
        public MovingObject HintMovingObject { get => hintMovingObject; set => hintMovingObject = value; }
        public HiddenObjectsArea HiddenObjectsArea { get => hiddenObjectsArea; set => hiddenObjectsArea = value; }
        public List<HiddenObject> SeachedHiddenObjects { get => seachedHiddenObjects; set => seachedHiddenObjects = value; }
        public List<HiddenObject> CurrentSeachedHiddenObjects { get => currentSeachedHiddenObjects; set => currentSeachedHiddenObjects = value; }


        public List<AnimationText> BufferAnimationTexts { get => bufferAnimationTexts; set => bufferAnimationTexts = value; }

        public Color NormalAnimationTextColor { get => normalAnimationTextColor; set => normalAnimationTextColor = value; }
        public Color ExtraAnimationTextColor { get => extraAnimationTextColor; set => extraAnimationTextColor = value; }

        public bool IsCloseUpSpaceActive { get => isCloseUpSpaceActive; set => isCloseUpSpaceActive = value; }

        public GameObject PauseWindowObject { get => pauseWindowObject; set => pauseWindowObject = value; }

        public List<GameObject> ShirtsBorderObjects { get => shirtsBorderObjects; set => shirtsBorderObjects = value; }
        public List<GameObject> SuitsBorderObjects { get => suitsBorderObjects; set => suitsBorderObjects = value; }
        public Slider MusicSlider { get => musicSlider; set => musicSlider = value; }
        public Slider SoundSlider { get => soundSlider; set => soundSlider = value; }
        public Toggle FullscreenToggle { get => fullscreenToggle; set => fullscreenToggle = value; }
        public Toggle CursorToggle { get => cursorToggle; set => cursorToggle = value; }

        public List<MultipleButtonState> DifficultyMultipleButtonsStates { get => difficultyMultipleButtonsStates; set => difficultyMultipleButtonsStates = value; }


        /// <summary>
        /// Every Awake in a loading scene runs before any Start, so objects in the same scene can
        /// use Instance from their own Start.
        /// </summary>
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Cached before anything else can advance the profile, so Restart can return to this
            // exact round.
            currentWorld = ProfilesController.Instance.CurrentProfile.CurrentWorld;
            currentHiddenObjects = ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects;

            // The prefab path is built from the world and round numbers: world 2, round 3 loads
            // "Prefabs/Hidden Objects/World 2 Hidden Objects Area 3". If no prefab exists at that
            // path, Instantiate fails and the rest of Start does not run.
            HiddenObjectsArea = (HiddenObjectsArea)((GameObject)Instantiate(Resources.Load("Prefabs/Hidden Objects/World " + ProfilesController.Instance.CurrentProfile.CurrentWorld + " Hidden Objects Area " + ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects))).GetComponent("HiddenObjectsArea");
            // SetParent keeps the world position by default, so the local position and scale are
            // reset afterwards to place the area at the parent's origin at unit scale.
            HiddenObjectsArea.transform.SetParent(HiddenObjectsParentObject.transform);
            HiddenObjectsArea.transform.localPosition = Vector3.zero;
            HiddenObjectsArea.transform.localScale = Vector3.one;

            for (int i = 0; i < HiddenObjectsArea.HiddenObjects.Count; i++)
            {
                // Objects without IsSearched are never targets and are left untouched.
                if (HiddenObjectsArea.HiddenObjects[i].IsSearched)
                {
                    // Resumes a partly played round: ids saved by earlier finds come back as found
                    // and hidden.
                    if (ProfilesController.Instance.CurrentProfile.FoundHiddenObjectsIds.Contains(HiddenObjectsArea.HiddenObjects[i].Id))
                    {
                        HiddenObjectsArea.HiddenObjects[i].IsFounded = true;
                        HiddenObjectsArea.HiddenObjects[i].gameObject.SetActive(false);
                    }

                    // Found objects are still added so that completion can clear their ids and
                    // InitializeNextHiddenObject can skip them.
                    SeachedHiddenObjects.Add(HiddenObjectsArea.HiddenObjects[i]);
                }
            }

            // Each call activates at most one object, so up to six targets are active at once.
            // With 10 searched objects of which 7 are already found, only 3 become active and the
            // last three calls do nothing.
            for (int i = 0; i < 6; i++)
            {
                InitializeNextHiddenObject();
            }

            // The start dialog page is named after the round, for example "World 2 Hidden Objects
            // 3 Start".
            DialogsController.Instance.EnablePage("World " + ProfilesController.Instance.CurrentProfile.CurrentWorld + " Hidden Objects " + ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects + " Start");
        }

        private void Update()
        {
            // Escape opens the pause window only when no other window is active and the pause
            // window is not already showing.
            if (Input.GetKeyDown(KeyCode.Escape) && !Game.Instance.AnyWindowActive && !PauseWindowObject.activeInHierarchy)
            {
                EnablePauseWindow(true);
            }
        }


        /// <summary>
        /// When the profile has the custom cursor turned off, the system cursor is restored
        /// whatever the argument is. The custom cursors use a top-left hotspot.
        /// </summary>
        public void EnableExtraCursor(bool value)
        {
            if (ProfilesController.Instance.CurrentProfile.IsCursorEnable)
            {
                if (value)
                {
                    Cursor.SetCursor(ExtraCursor, Vector2.zero, CursorMode.ForceSoftware);
                }
                else
                {
                    Cursor.SetCursor(DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
                }
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }

        /// <summary>
        /// Scans in list order and activates the first object that is neither found nor already
        /// active, then stops. If the label pool is empty, the object is initialized with null.
        /// </summary>
        public void InitializeNextHiddenObject()
        {
            for (int i = 0; i < SeachedHiddenObjects.Count; i++)
            {
                if (!SeachedHiddenObjects[i].IsFounded && !CurrentSeachedHiddenObjects.Contains(SeachedHiddenObjects[i]))
                {
                    SeachedHiddenObjects[i].Initialize(GetAnimationTextFromBuffer());

                    CurrentSeachedHiddenObjects.Add(SeachedHiddenObjects[i]);

                    return;
                }
            }
        }

        /// <summary>
        /// Expects an active target that still holds a label, because that label's Hide animation
        /// is played before the reference is cleared. The label is not returned to the pool here.
        /// </summary>
        public void FindObject(HiddenObject hiddenObject)
        {
            hiddenObject.IsFounded = true;
            hiddenObject.AnimationText.PlayAnimation("Hide");
            hiddenObject.AnimationText = null;

            CurrentSeachedHiddenObjects.Remove(hiddenObject);

            // Reached when the last active target is found, whether or not every searched object
            // was found.
            if (CurrentSeachedHiddenObjects.Count <= 0)
            {
                // Set before the completion work so that a later Skip leaves the round alone.
                isComplete = true;
                // The round's ids are copied before progress advances, so the delayed end dialog
                // still names the round just finished.
                int tempCurrentWorld = ProfilesController.Instance.CurrentProfile.CurrentWorld;
                int tempCurrentHiddenObjects = ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects;

                // Clears every saved find for this round, so a replay starts with all objects
                // visible.
                for (int i = 0; i < SeachedHiddenObjects.Count; i++)
                {
                    ProfilesController.Instance.CurrentProfile.RemoveFoundHiddenObject(SeachedHiddenObjects[i].Id);
                }

                // The trophy is only given on a first pass. This check must run before
                // SetHiddenObjectsData below, because that call marks the round as passed.
                if (!ProfilesController.Instance.CurrentProfile.GetHiddenObjectsData(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects).IsPassed)
                {
                    ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType2, 1);
                }

                ProfilesController.Instance.CurrentProfile.SetHiddenObjectsData(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects, true, true);
                ProfilesController.Instance.CurrentProfile.IncreaseHiddenObjectProgress();

                // The end dialog opens 1.35 seconds later. The coroutine belongs to this
                // component, so it stops if the component is destroyed first.
                StartCoroutine(DoAfterDelay(1.35f, () =>
                {
                    if (IsCloseUpSpaceActive)
                    {
                        HiddenObjectsArea.HiddenObjectsCloseUpSpace.SetActive(false);
                    }

                    DialogsController.Instance.EnablePage("World " + tempCurrentWorld + " Hidden Objects " + tempCurrentHiddenObjects + " End");
                }));
            }
            else
            {
                // Only a non-final find records its id and saves the profile at once, which is
                // what lets Start restore a partly played round.
                ProfilesController.Instance.CurrentProfile.AddFoundHiddenObject(hiddenObject.Id);
                ProfilesController.Instance.SaveProfilesData();
            }
        }

        /// <summary>
        /// Returns null when the pool is empty. Callers pass that null straight to
        /// HiddenObject.Initialize.
        /// </summary>
        public AnimationText GetAnimationTextFromBuffer()
        {
            if (BufferAnimationTexts.Count > 0)
            {
                AnimationText animationText = BufferAnimationTexts[0];
                BufferAnimationTexts.RemoveAt(0);
                return animationText;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returning a label that is already pooled does nothing, so the same label cannot be
        /// handed to two objects.
        /// </summary>
        public void ReturnAnimationTextToBuffer(AnimationText animationText)
        {
            if (!BufferAnimationTexts.Contains(animationText))
            {
                BufferAnimationTexts.Add(animationText);
            }
        }

        /// <summary>
        /// Points the hint marker at the first active target and does nothing when none is active.
        /// There are three cases: with no close-up space, the marker goes to the object; with an
        /// open, enabled close-up space, it goes to the object inside it; otherwise it goes to the
        /// space's trigger, and both the trigger and the object light up when the move ends.
        /// </summary>
        public void Hint()
        {
            if (CurrentSeachedHiddenObjects.Count > 0)
            {
                HiddenObject tempHiddenObject = CurrentSeachedHiddenObjects[0];

                if (tempHiddenObject.HiddenObjectsCloseUpSpace != null)
                {
                    // Pointing inside the close-up space needs both this controller's flag and the
                    // space being active and enabled. If either is false, the marker goes to the
                    // trigger.
                    if (IsCloseUpSpaceActive && tempHiddenObject.HiddenObjectsCloseUpSpace.isActiveAndEnabled)
                    {
                        HintMovingObject.gameObject.SetActive(true);
                        // Positions are taken as local positions, so the marker and the targets
                        // must share a parent space for the move to land on them. Both callbacks
                        // first fire the marker's own default start or finish events.
                        HintMovingObject.MoveTo(tempHiddenObject.transform.localPosition, true, new UnityAction(() =>
                        {
                            HintMovingObject.DefaultStartMoveEvent.Invoke();
                        }), new UnityAction(() =>
                        {
                            HintMovingObject.DefaultFinishMoveEvent.Invoke();

                            tempHiddenObject.HiddenObjectHintEffectObject.SetActive(true);
                        }));
                    }
                    else
                    {
                        HintMovingObject.gameObject.SetActive(true);
                        HintMovingObject.MoveTo(tempHiddenObject.HiddenObjectsCloseUpSpace.HiddenObjectsCloseUpSpaceTriggerObject.transform.localPosition, true, new UnityAction(() =>
                        {
                            HintMovingObject.DefaultStartMoveEvent.Invoke();
                        }), new UnityAction(() =>
                        {
                            HintMovingObject.DefaultFinishMoveEvent.Invoke();

                            tempHiddenObject.HiddenObjectsCloseUpSpace.HiddenObjectsCloseUpSpaceHintEffectObject.SetActive(true);
                            tempHiddenObject.HiddenObjectHintEffectObject.SetActive(true);
                        }));
                    }
                }
                else
                {
                    HintMovingObject.gameObject.SetActive(true);
                    HintMovingObject.MoveTo(tempHiddenObject.transform.localPosition, true, new UnityAction(() =>
                    {
                        HintMovingObject.DefaultStartMoveEvent.Invoke();
                    }), new UnityAction(() =>
                    {
                        HintMovingObject.DefaultFinishMoveEvent.Invoke();

                        tempHiddenObject.HiddenObjectHintEffectObject.SetActive(true);
                    }));
                }
            }
        }
        /// <summary>
        /// Puts the cached world and round back into the profile, because completion may have moved
        /// it on, and then reloads this scene synchronously.
        /// </summary>
        public void Restart()
        {
            ProfilesController.Instance.CurrentProfile.CurrentWorld = currentWorld;
            ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects = currentHiddenObjects;
            ScenesController.LoadScene(Scenes.HiddenObjects);
        }
        public void ToMap()
        {
            ScenesController.LoadSceneAsync(Scenes.Map);
        }
        public void SendAlert(string name)
        {
            EventAlertSystemController.Instance.ShowAlert(name);
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so a time scale of 0 holds the action back. A null
        /// action is skipped.
        /// </summary>
        public IEnumerator DoAfterDelay(float delay, UnityAction action)
        {
            yield return new WaitForSeconds(delay);
            action?.Invoke();
        }


        #region Pause Window

        /// <summary>
        /// Opening syncs every control from the profile; closing only hides the window.
        /// </summary>
        public void EnablePauseWindow(bool value)
        {
            if (value)
            {
                for (int i = 0; i < ShirtsBorderObjects.Count; i++)
                {
                    ShirtsBorderObjects[i].SetActive(false);
                }
                for (int i = 0; i < SuitsBorderObjects.Count; i++)
                {
                    SuitsBorderObjects[i].SetActive(false);
                }

                // A stored index of 0 would read element -1 and throw, so both indices are
                // expected to start at 1.
                ShirtsBorderObjects[ProfilesController.Instance.CurrentProfile.SelectedShirtIndex - 1].SetActive(true);
                SuitsBorderObjects[ProfilesController.Instance.CurrentProfile.SelectedSuitIndex - 1].SetActive(true);

                // Assigning a slider value or toggle state that differs from the current one
                // raises that control's change event, so any handler wired to it runs during this
                // sync.
                MusicSlider.value = ProfilesController.Instance.CurrentProfile.MusicVolumeValue;
                SoundSlider.value = ProfilesController.Instance.CurrentProfile.SoundVolumeValue;
                FullscreenToggle.isOn = Screen.fullScreen;
                CursorToggle.isOn = ProfilesController.Instance.CurrentProfile.IsCursorEnable;

                // Difficulty enum values map to buttons offset by one, with Blank below the
                // first. An unset difficulty is saved as Casual when the menu first opens.
                if (ProfilesController.Instance.CurrentProfile.DifficultyMode != DifficultyModeTypes.Blank)
                {
                    for (int i = 0; i < DifficultyMultipleButtonsStates.Count; i++)
                    {
                        DifficultyMultipleButtonsStates[i].Enabled();
                    }

                    // With DifficultyMode set to 2, the button at index 1 is the one disabled.
                    DifficultyMultipleButtonsStates[((int)ProfilesController.Instance.CurrentProfile.DifficultyMode - 1)].Disabled();
                }
                else
                {
                    // This goes through SetDifficultyMode, so the default is saved as well as
                    // shown.
                    SetDifficultyMode((int)DifficultyModeTypes.Casual);
                }
            }

            PauseWindowObject.SetActive(value);
        }
        
        /// <summary>
        /// The index is 1-based, as in EnablePauseWindow. The border, the profile and the saved
        /// data are all updated at once.
        /// </summary>
        public void SelectShirt(int index)
        {
            for (int i = 0; i < ShirtsBorderObjects.Count; i++)
            {
                ShirtsBorderObjects[i].SetActive(false);
            }

            ShirtsBorderObjects[index - 1].SetActive(true);

            AudioController.Instance.PlaySound(AudioKeys.Click2);

            ProfilesController.Instance.CurrentProfile.SelectedShirtIndex = index;
            ProfilesController.Instance.SaveProfilesData();
        }
        public void SelectSuit(int index)
        {
            for (int i = 0; i < SuitsBorderObjects.Count; i++)
            {
                SuitsBorderObjects[i].SetActive(false);
            }

            SuitsBorderObjects[index - 1].SetActive(true);

            AudioController.Instance.PlaySound(AudioKeys.Click2);

            ProfilesController.Instance.CurrentProfile.SelectedSuitIndex = index;
            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// Both slider handlers save the profile on every change, so dragging a slider saves once
        /// per step.
        /// </summary>
        public void MusicSliderValueChanged(float value)
        {
            AudioController.Instance.PlaySound(AudioKeys.Click3);

            ProfilesController.Instance.CurrentProfile.MusicVolumeValue = value;
            ProfilesController.Instance.SaveProfilesData();
        }
        public void SoundSliderValueChanged(float value)
        {
            AudioController.Instance.PlaySound(AudioKeys.Click3);

            ProfilesController.Instance.CurrentProfile.SoundVolumeValue = value;
            ProfilesController.Instance.SaveProfilesData();
        }
        public void FullscreenValueChange()
        {
            // The resolution is fixed at 1366x768 on every toggle. Screen.fullScreen does not
            // reflect the change within this frame, so the new state is stored.
            bool fullScreen = !Screen.fullScreen;
            Screen.SetResolution(1366, 768, fullScreen);

            AudioController.Instance.PlaySound(AudioKeys.Click1);

            ProfilesController.Instance.CurrentProfile.IsFullScreenEnable = fullScreen;
            ProfilesController.Instance.SaveProfilesData();
        }
        /// <summary>
        /// The enabled cursor comes from OptionsController.Instance, not from this component's
        /// DefaultCursor.
        /// </summary>
        public void CursorToggleValueChange(bool value)
        {
            if (value)
            {
                Cursor.SetCursor(OptionsController.Instance.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }

            AudioController.Instance.PlaySound(AudioKeys.Click1);

            ProfilesController.Instance.CurrentProfile.IsCursorEnable = value;
            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// The value is the int form of DifficultyModeTypes. Value 1 disables the first button and
        /// stores mode 1, so values below 1 or above the button count throw.
        /// </summary>
        public void SetDifficultyMode(int value)
        {
            for (int i = 0; i < DifficultyMultipleButtonsStates.Count; i++)
            {
                DifficultyMultipleButtonsStates[i].Enabled();
            }

            DifficultyMultipleButtonsStates[value - 1].Disabled();

            ProfilesController.Instance.CurrentProfile.DifficultyMode = (DifficultyModeTypes)value;
            ProfilesController.Instance.SaveProfilesData();
        }

        /// <summary>
        /// Completes the round with the same saving and reward steps as the last find, but opens
        /// the end dialog at once with no delay. A round already complete is left as it is.
        /// </summary>
        public void Skip()
        {
            if (isComplete)
            {
                return;
            }
            isComplete = true;
            int tempCurrentWorld = ProfilesController.Instance.CurrentProfile.CurrentWorld;
            int tempCurrentHiddenObjects = ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects;

            for (int i = 0; i < SeachedHiddenObjects.Count; i++)
            {
                ProfilesController.Instance.CurrentProfile.RemoveFoundHiddenObject(SeachedHiddenObjects[i].Id);
            }

            if (!ProfilesController.Instance.CurrentProfile.GetHiddenObjectsData(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects).IsPassed)
            {
                ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType2, 1);
            }

            ProfilesController.Instance.CurrentProfile.SetHiddenObjectsData(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentHiddenObjects, true, true);
            ProfilesController.Instance.CurrentProfile.IncreaseHiddenObjectProgress();

            if (IsCloseUpSpaceActive)
            {
                HiddenObjectsArea.HiddenObjectsCloseUpSpace.SetActive(false);
            }

            DialogsController.Instance.EnablePage("World " + tempCurrentWorld + " Hidden Objects " + tempCurrentHiddenObjects + " End");
        }

        #endregion
    }
}

/*
 * Drives the options window: when it opens, its controls are filled from the current profile held
 * by ProfilesController. Each UI callback then updates its highlight or button state, plays a
 * click through AudioController, and writes the new value into that profile before saving. Shirt,
 * suit and difficulty each keep one selected entry per list by clearing all entries first and then
 * marking one. EnableOptionsWindows(true) reads the current profile straight away, so that profile
 * must exist before the window is opened.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    /// <summary>
    /// Options screen singleton that survives scene loads; every change is written to the current
    /// profile and saved at once. Shirt, suit and difficulty indices are one-based, so index 1
    /// selects list element 0.
    /// </summary>
    public class OptionsController : MonoBehaviour
    {
        #region Variables

        #region Private

        /// <summary>
        /// Backing field for Instance; each Awake overwrites it, so it points at the most recently
        /// awoken controller.
        /// </summary>
        private static OptionsController instance;

        /// <summary>
        /// Cursor image applied as a software cursor while the cursor option is on.
        /// </summary>
        [Space]
        [SerializeField]
        [Header("Other")]
        private Texture2D defaultCursor;

        [Space]
        [SerializeField]
        [Header("Windows")]
        private GameObject optionsWindowObject;

        /// <summary>
        /// One border object per shirt; position i highlights shirt index i + 1, and one of them is
        /// active at a time.
        /// </summary>
        [Space]
        [SerializeField]
        [Header("Options Window")]
        private List<GameObject> shirtsBorderObjects;
        [SerializeField]
        private List<GameObject> suitsBorderObjects;

        [Space]
        [SerializeField]
        private Slider musicSlider;
        [SerializeField]
        private Slider soundSlider;
        [SerializeField]
        private Toggle fullscreenToggle;
        [SerializeField]
        private Toggle cursorToggle;

        /// <summary>
        /// One button per difficulty; position i stands for DifficultyModeTypes value i + 1, and
        /// the selected mode's button is the one left disabled.
        /// </summary>
        [Space]
        [SerializeField]
        private List<MultipleButtonState> difficultyMultipleButtonsStates;

        #endregion

        #region Public

        public static OptionsController Instance
        {
            get { return instance; }
            set { instance = value; }
        }
        public Texture2D DefaultCursor
        {
            get { return defaultCursor; }
            set { defaultCursor = value; }
        }
        public GameObject OptionsWindowObject
        {
            get { return optionsWindowObject; }
            set { optionsWindowObject = value; }
        }
        public List<GameObject> ShirtsBorderObjects
        {
            get { return shirtsBorderObjects; }
            set { shirtsBorderObjects = value; }
        }
        public List<GameObject> SuitsBorderObjects
        {
            get { return suitsBorderObjects; }
            set { suitsBorderObjects = value; }
        }
        public Slider MusicSlider
        {
            get { return musicSlider; }
            set { musicSlider = value; }
        }
        public Slider SoundSlider
        {
            get { return soundSlider; }
            set { soundSlider = value; }
        }
        public Toggle FullscreenToggle
        {
            get { return fullscreenToggle; }
            set { fullscreenToggle = value; }
        }
        public Toggle CursorToggle
        {
            get { return cursorToggle; }
            set { cursorToggle = value; }
        }
        public List<MultipleButtonState> DifficultyMultipleButtonsStates
        {
            get { return difficultyMultipleButtonsStates; }
            set { difficultyMultipleButtonsStates = value; }
        }
        #endregion

        #endregion


        #region MonoBehaviour

        #region Functions

        private void Awake()
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Runs every physics step, so the toggle follows Screen.fullScreen even when fullscreen
        /// changes without going through this window.
        /// </summary>
        private void FixedUpdate()
        {
            FullscreenToggle.isOn = Screen.fullScreen;
        }
        #endregion

        #endregion


        #region Custom

        #region Functions

        #region Options Window

        /// <summary>
        /// Clears every border before activating one, so a single one is highlighted; index 3
        /// activates element 2 and stores 3 in the profile.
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
        /// Stores the slider value as given, with no scaling, and saves the profiles on each call.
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
        /// <summary>
        /// Ignores the toggle's own value and flips the real screen state instead, so the toggle
        /// and the screen cannot drift apart; each switch also resets the resolution to 1366 by
        /// 768.
        /// </summary>
        public void FullscreenValueChange()
        {
            bool fullScreen = !Screen.fullScreen;
            Screen.SetResolution(1366, 768, fullScreen);

            AudioController.Instance.PlaySound(AudioKeys.Click1);

            // Screen.fullScreen still reports the old state in the frame SetResolution is called,
            // so the new state is stored.
            ProfilesController.Instance.CurrentProfile.IsFullScreenEnable = fullScreen;

            ProfilesController.Instance.SaveProfilesData();
        }
        /// <summary>
        /// True installs DefaultCursor as a software-drawn cursor with its hotspot at the top-left;
        /// false passes null, which returns to the system cursor.
        /// </summary>
        public void CursorToggleValueChange(bool value)
        {
            if (value)
            {
                Cursor.SetCursor(DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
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
        /// All buttons are enabled and then the chosen one disabled, so the current mode cannot be
        /// picked again; value 2 disables element 1 and stores (DifficultyModeTypes)2.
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
        #endregion

        #region Other

        /// <summary>
        /// Closing only hides the window; opening first copies profile values into every control,
        /// so the window shows the saved state.
        /// </summary>
        public void EnableOptionsWindows(bool value)
        {
            if (value)
            {
                //Set Options
                for (int i = 0; i < ShirtsBorderObjects.Count; i++)
                {
                    ShirtsBorderObjects[i].SetActive(false);
                }
                for (int i = 0; i < SuitsBorderObjects.Count; i++)
                {
                    SuitsBorderObjects[i].SetActive(false);
                }

                ShirtsBorderObjects[ProfilesController.Instance.CurrentProfile.SelectedShirtIndex - 1].SetActive(true);
                SuitsBorderObjects[ProfilesController.Instance.CurrentProfile.SelectedSuitIndex - 1].SetActive(true);

                MusicSlider.value = ProfilesController.Instance.CurrentProfile.MusicVolumeValue;
                SoundSlider.value = ProfilesController.Instance.CurrentProfile.SoundVolumeValue;

                // The fullscreen toggle is read from the screen, not from the profile's
                // IsFullScreenEnable, because the screen state is what FullscreenValueChange
                // flips.
                FullscreenToggle.isOn = Screen.fullScreen;
                CursorToggle.isOn = ProfilesController.Instance.CurrentProfile.IsCursorEnable;

                // A Blank mode has no button to mark, so it falls through to Casual, which also
                // writes Casual to the profile and saves it just by opening the window.
                if (ProfilesController.Instance.CurrentProfile.DifficultyMode != DifficultyModeTypes.Blank)
                {
                    for (int i = 0; i < DifficultyMultipleButtonsStates.Count; i++)
                    {
                        DifficultyMultipleButtonsStates[i].Enabled();
                    }

                    DifficultyMultipleButtonsStates[((int)ProfilesController.Instance.CurrentProfile.DifficultyMode) - 1].Disabled();
                }
                else
                {
                    SetDifficultyMode((int)DifficultyModeTypes.Casual);
                }
            }

            OptionsWindowObject.SetActive(value);
        }
        #endregion

        #endregion

        #endregion

    }
}

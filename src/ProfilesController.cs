/*
 * Keeps the game's player profiles: it loads them from a JSON file in the persistent data folder
 * at start, restores the selected profile's cursor and full-screen settings, and saves the whole
 * ProfilesData back after every create, delete or select. A new profile is built with every world,
 * level, hidden-objects entry, skill, item, trophy, dialog and tutorial page pre-filled from
 * Game.Instance counts, and only world 1 level 1 is set afterwards. The profiles, create and
 * delete windows are driven from here, and after each change the profile buttons and the add and
 * delete buttons are refreshed from the current list. One instance is exposed through Instance and
 * survives scene loads.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Solitaire
{
    public class ProfilesController : MonoBehaviour
    {
        /// <summary>
        /// Singleton reference set in Awake; other controllers such as StoreController reach the
        /// current profile through Instance.
        /// </summary>
        private static ProfilesController instance;

        /// <summary>
        /// Holds every profile plus the name of the selected one; replaced wholesale when
        /// LoadProfilesData succeeds and written out whole by SaveProfilesData.
        /// </summary>
        [SerializeField]
        private ProfilesData profilesData;

        #region Current
        /// <summary>
        /// Live profile the rest of the game reads and changes; every method that changes the
        /// selection also updates ProfilesData.CurrentProfileName to match.
        /// </summary>
        [Space]
        [SerializeField]
        private Profile currentProfile;
        #endregion

        #region Windows
        [Space]
        [Header("Windows")]
        [SerializeField]
        private GameObject profilesWindowObject;
        [SerializeField]
        private GameObject createProfileWindowObject;
        [SerializeField]
        private GameObject deleteProfileWindowObject;
        #endregion

        #region Profiles Window
        /// <summary>
        /// One button per profile slot, filled in list order, so it needs at least as many entries
        /// as there are profiles.
        /// </summary>
        [Space]
        [Header("Profiles Window")]
        [SerializeField]
        private List<ProfileButton> profilesButtons;
        [SerializeField]
        private MultipleButtonState addProfileButtonState;
        [SerializeField]
        private MultipleButtonState deleteProfileButtonState;
        #endregion

        #region Create Profile Window
        [Space]
        [Header("Create Profile Window")]
        [SerializeField]
        private TMP_InputField profileNameInputField;
        [SerializeField]
        private MultipleButtonState addProfileButtonCreateProfileWindow;
        [SerializeField]
        private MultipleButtonState closeProfileButtonCreateProfileWindow;
        [SerializeField]
        private GameObject extraCreateProfileWindowTextObject;
        #endregion

        #region Delete Profile Window
        [Space]
        [Header("Delete Profile Window")]
        [SerializeField]
        private TMP_Text deleteProfileWindowText;
        #endregion

        #region Properties
        public static ProfilesController Instance { get => instance; set => instance = value; }
        public ProfilesData ProfilesData { get => profilesData; set => profilesData = value; }
        /// <summary>
        /// Every assignment, including those in Initialize and on profile switches, also calls
        /// AudioController.Instance.Refresh, so that controller must exist before a profile is set.
        /// </summary>
        public Profile CurrentProfile { get => currentProfile; set { currentProfile = value; AudioController.Instance.Refresh(); } }
        public GameObject ProfilesWindowObject { get => profilesWindowObject; set => profilesWindowObject = value; }
        public GameObject CreateProfileWindowObject { get => createProfileWindowObject; set => createProfileWindowObject = value; }
        public GameObject DeleteProfileWindowObject { get => deleteProfileWindowObject; set => deleteProfileWindowObject = value; }
        public List<ProfileButton> ProfilesButtons { get => profilesButtons; set => profilesButtons = value; }
        public MultipleButtonState AddProfileButtonState { get => addProfileButtonState; set => addProfileButtonState = value; }
        public MultipleButtonState DeleteProfileButtonState { get => deleteProfileButtonState; set => deleteProfileButtonState = value; }
        public TMP_InputField ProfileNameInputField { get => profileNameInputField; set => profileNameInputField = value; }
        public MultipleButtonState AddProfileButtonCreateProfileWindow { get => addProfileButtonCreateProfileWindow; set => addProfileButtonCreateProfileWindow = value; }
        public MultipleButtonState CloseProfileButtonCreateProfileWindow { get => closeProfileButtonCreateProfileWindow; set => closeProfileButtonCreateProfileWindow = value; }
        public GameObject ExtraCreateProfileWindowTextObject { get => extraCreateProfileWindowTextObject; set => extraCreateProfileWindowTextObject = value; }
        public TMP_Text DeleteProfileWindowText { get => deleteProfileWindowText; set => deleteProfileWindowText = value; }
        #endregion

        #region Methods
        private void Awake()
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Initialization runs in Start, after Awake, and reads OptionsController.Instance,
        /// Game.Instance and AudioController.Instance, which must be set by then.
        /// </summary>
        private void Start() => Initialize();

        private void Initialize()
        {
            // Load data
            LoadProfilesData();

            // With no saved profiles, a sceneLoaded handler is attached that opens the create
            // window once the title scene is active, and the default software cursor is applied.
            if (ProfilesData.Profiles.Count <= 0)
            {
                // Open create profile window on title scene
                SceneManager.sceneLoaded += OnSceneLoaded;

                Cursor.SetCursor(OptionsController.Instance.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
            }
            else
            {
                //  Get Current Profile
                CurrentProfile = ProfilesData.GetProfile(ProfilesData.CurrentProfileName);

                // Set Cursor settings
                if (CurrentProfile.IsCursorEnable)
                {
                    Cursor.SetCursor(OptionsController.Instance.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
                }
                else
                {
                    // A null texture with CursorMode.Auto returns to the system cursor.
                    Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                }

                // Set Full screen settings
                if (CurrentProfile.IsFullScreenEnable)
                {
                    // The resolution is fixed at 1366x768 in both branches; only the full-screen
                    // flag comes from the profile.
                    Screen.SetResolution(1366, 768, true);
                }
                else
                {
                    Screen.SetResolution(1366, 768, false);
                }

                // Check for exists new trophies
                CurrentProfile.CheckAllTrophies();
            }

            // Reset
            ResetProfilesButtonsState();
            // Runs in both branches; with an empty list, delete is disabled and add stays enabled
            // unless MaxProfileCount is zero or less.
            ResetWindowButtonsState();
        }

        /// <summary>
        /// Builds a complete profile named name, appends it, makes it current, refreshes the
        /// buttons and saves. The name is not checked here; the create window's input handlers do
        /// the duplicate and blank checks. Every list is sized from Game.Instance counts, so a
        /// saved profile holds as many entries as those counts had at creation time.
        /// </summary>
        public void CreateProfile(string name)
        {
            // Create and fill new profile
            Profile profile = new Profile();

            profile.Name = name;

            // Fill currencies
            for (int i = 0; i < (int)CurrencyTypes.EnumCount; i++)
            {
                // One Currency per enum value below EnumCount, each starting at zero, so the list
                // covers every currency type in enum order.
                profile.Currencies.Add(new Currency((CurrencyTypes)i, 0));
            }

            profile.CurrentWorld = 1;
            profile.MaximumAvailableWorld = 1;
            profile.CurrentLevel = 1;
            profile.MaximumAvailableLevel = 1;

            // Fill levels states
            for (int i = 0; i < Game.Instance.WorldCount; ++i)
            {
                List<LevelData> levelStates = new List<LevelData>();
                List<HiddenObjectsData> hiddenObjectsStates = new List<HiddenObjectsData>();

                for (int j = 0; j < Game.Instance.LevelInWorldCount; ++j)
                {
                    // Every HiddenObjectsEachLevel-th level, counted from 1, gets a hidden-objects
                    // entry, and its LevelData carries that entry's index in the last argument
                    // instead of the two values before it.
                    if ((j + 1) % Game.Instance.HiddenObjectsEachLevel == 0)
                    {
                        // Count + 1 is read before the Add below, so it equals the index the new
                        // HiddenObjectsData receives. Example with LevelInWorldCount 6 and
                        // HiddenObjectsEachLevel 3: levels 3 and 6 get indices 1 and 2.
                        levelStates.Add(new LevelData(j + 1, false, false, 0, 0, 0, hiddenObjectsStates.Count + 1));

                        // The fourth and fifth values depend on position: a middle entry gets 0
                        // and j + 2, the last level of a world that is not the last gets i + 2 and
                        // 1, and the last level of the last world gets 0 and 0. With WorldCount 2
                        // and 6 levels, world 1 level 6 gives 2 and 1, and world 2 level 6 gives 0
                        // and 0.
                        hiddenObjectsStates.Add(new HiddenObjectsData(hiddenObjectsStates.Count + 1, false, false, j + 1 == Game.Instance.LevelInWorldCount ? (i + 2 <= Game.Instance.WorldCount ? i + 2 : 0) : 0, j + 1 != Game.Instance.LevelInWorldCount ? (j + 2) : (i + 2 > Game.Instance.WorldCount ? 0 : 1), 0));
                    }
                    else
                    {
                        // Ordinary levels get 0 and j + 2, except the last level of a world, which
                        // gets i + 2 and 1; the trailing 0 sits where hidden-objects levels store
                        // their entry index.
                        levelStates.Add(new LevelData(j + 1, false, false, 0, j + 1 == Game.Instance.LevelInWorldCount ? (i + 2) : 0, j + 1 == Game.Instance.LevelInWorldCount ? 1 : (j + 2), 0));
                    }
                }

                // Worlds are numbered from 1; SetWorldData below changes world 1 only after all
                // worlds exist.
                profile.WorldsData.Add(new WorldData(i + 1, false, levelStates, hiddenObjectsStates));
            }

            // Fill skills states
            for (int i = 0; i < Game.Instance.SkillsCount; ++i)
            {
                // Skills, dialogs and tutorial pages are numbered from 1, while items below are
                // numbered from 0.
                profile.SkillsEmerged.Add(new AchievedObject(i + 1, false));

                // Each skill starts with a count of 1 and a cooldown of 0; the three skill lists
                // share one position per skill.
                profile.CurrentSkillsCount.Add(1);
                profile.CurrentSkillsCooldonwTime.Add(0);
            }

            // Fill items states
            for (int i = 0; i < Game.Instance.ItemsCount; ++i)
            {
                // Item ids start at 0, matching StoreItem ids, where id 0 and positive ids are
                // looked up through GetItemStateWithId.
                profile.Items.Add(new AchievedObject(i, false));
            }

            // Fill trophies data
            for (int i = 0; i < Game.Instance.TrophiesData.Count; ++i)
            {
                // A new TrophyData is constructed from each Game.Instance entry, one per template
                // and in the same order.
                profile.TrophiesData.Add(new TrophyData(Game.Instance.TrophiesData[i]));
            }

            // Fill dialogs
            for (int i = 0; i < Game.Instance.DialogsCount; ++i)
            {
                profile.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
            }

            // Fill tutorial pages
            for (int i = 0; i < Game.Instance.MapTutorialPagesCount; ++i)
            {
                profile.TutorialPagesOnMapStates.Add(new AchievedObject(i + 1, false));
            }

            // Fill default settings
            profile.SelectedShirtIndex = 1;
            profile.SelectedSuitIndex = 1;
            profile.MusicVolumeValue = 0.5f;
            profile.SoundVolumeValue = 0.5f;
            // Full screen follows the current window state instead of a fixed default.
            profile.IsFullScreenEnable = Screen.fullScreen;
            profile.IsCursorEnable = true;

            // These run after every list is filled, because they update entries that were added
            // above.
            profile.SetWorldData(1, true);
            profile.SetLevelData(1, 1, true, 0, false);

            // Added before it is selected, so CurrentProfileName names a profile that is in the
            // list.
            ProfilesData.Profiles.Add(profile);

            // Select it
            ProfilesData.CurrentProfileName = profile.Name;
            // Assigned last, after the profile is complete and listed, because the setter triggers
            // AudioController.Instance.Refresh.
            CurrentProfile = profile;

            ResetProfilesButtonsState();
            ResetWindowButtonsState();

            // Save data
            SaveProfilesData();
        }
        /// <summary>
        /// Parameterless form of CreateProfile(string) with the same steps; the name is taken from
        /// ProfileNameInputField.
        /// </summary>
        public void CreateProfile()
        {
            // Create and fill new profile
            Profile profile = new Profile();

            profile.Name = ProfileNameInputField.text;

            // Fill currencies
            for (int i = 0; i < (int)CurrencyTypes.EnumCount; i++)
            {
                profile.Currencies.Add(new Currency((CurrencyTypes)i, 0));
            }

            profile.CurrentWorld = 1;
            profile.MaximumAvailableWorld = 1;
            profile.CurrentLevel = 1;
            profile.MaximumAvailableLevel = 1;

            // Fill levels states
            for (int i = 0; i < Game.Instance.WorldCount; ++i)
            {
                List<LevelData> levelStates = new List<LevelData>();
                List<HiddenObjectsData> hiddenObjectsStates = new List<HiddenObjectsData>();

                for (int j = 0; j < Game.Instance.LevelInWorldCount; ++j)
                {
                    if ((j + 1) % Game.Instance.HiddenObjectsEachLevel == 0)
                    {
                        levelStates.Add(new LevelData(j + 1, false, false, 0, 0, 0, hiddenObjectsStates.Count + 1));

                        hiddenObjectsStates.Add(new HiddenObjectsData(hiddenObjectsStates.Count + 1, false, false, j + 1 == Game.Instance.LevelInWorldCount ? (i + 2 <= Game.Instance.WorldCount ? i + 2 : 0) : 0, j + 1 != Game.Instance.LevelInWorldCount ? (j + 2) : (i + 2 > Game.Instance.WorldCount ? 0 : 1), 0));
                    }
                    else
                    {
                        levelStates.Add(new LevelData(j + 1, false, false, 0, j + 1 == Game.Instance.LevelInWorldCount ? (i + 2) : 0, j + 1 == Game.Instance.LevelInWorldCount ? 1 : (j + 2), 0));
                    }
                }
                
                profile.WorldsData.Add(new WorldData(i + 1, false, levelStates, hiddenObjectsStates));
            }

            // Fill skills states
            for (int i = 0; i < Game.Instance.SkillsCount; ++i)
            {
                profile.SkillsEmerged.Add(new AchievedObject(i + 1, false));

                profile.CurrentSkillsCount.Add(1);
                profile.CurrentSkillsCooldonwTime.Add(0);
            }

            // Fill items states
            for (int i = 0; i < Game.Instance.ItemsCount; ++i)
            {
                profile.Items.Add(new AchievedObject(i, false));
            }

            // Fill trophies data
            for (int i = 0; i < Game.Instance.TrophiesData.Count; ++i)
            {
                profile.TrophiesData.Add(new TrophyData(Game.Instance.TrophiesData[i]));
            }

            // Fill dialogs
            for (int i = 0; i < Game.Instance.DialogsCount; ++i)
            {
                profile.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
            }

            // Fill tutorial pages
            for (int i = 0; i < Game.Instance.MapTutorialPagesCount; ++i)
            {
                profile.TutorialPagesOnMapStates.Add(new AchievedObject(i + 1, false));
            }

            // Fill default settings
            profile.SelectedShirtIndex = 1;
            profile.SelectedSuitIndex = 1;
            profile.MusicVolumeValue = 0.5f;
            profile.SoundVolumeValue = 0.5f;
            profile.IsFullScreenEnable = Screen.fullScreen;
            profile.IsCursorEnable = true;

            profile.SetWorldData(1, true);
            profile.SetLevelData(1, 1, true, 0, false);

            ProfilesData.Profiles.Add(profile);

            // Select it
            ProfilesData.CurrentProfileName = profile.Name;
            CurrentProfile = profile;

            ResetProfilesButtonsState();
            ResetWindowButtonsState();

            // Save data
            SaveProfilesData();
        }
        /// <summary>
        /// Removes the named profile if present and hands the selection to the first remaining one.
        /// When the last profile is removed, the current name and profile stay as they were; the
        /// delete button is disabled at one profile, so the window does not reach that case. A name
        /// that matches nothing changes nothing and saves nothing.
        /// </summary>
        public void DeleteProfile(string name)
        {
            Profile profile = ProfilesData.GetProfile(name);
            
            if (profile != null)
            {
                ProfilesData.Profiles.Remove(profile);

                if (ProfilesData.Profiles.Count > 0)
                {
                    ProfilesData.CurrentProfileName = ProfilesData.Profiles[0].Name;
                    CurrentProfile = ProfilesData.Profiles[0];
                }

                ResetProfilesButtonsState();
                ResetWindowButtonsState();

                // Save data
                SaveProfilesData();
            }
        }
        /// <summary>
        /// Same as DeleteProfile(string), applied to the currently selected profile name.
        /// </summary>
        public void DeleteProfile()
        {
            Profile profile = ProfilesData.GetProfile(ProfilesData.CurrentProfileName);

            if (profile != null)
            {
                ProfilesData.Profiles.Remove(profile);

                if (ProfilesData.Profiles.Count > 0)
                {
                    ProfilesData.CurrentProfileName = ProfilesData.Profiles[0].Name;
                    CurrentProfile = ProfilesData.Profiles[0];
                }

                ResetProfilesButtonsState();
                ResetWindowButtonsState();

                // Save data
                SaveProfilesData();
            }
        }
        /// <summary>
        /// The selection is saved immediately, so the next start reopens this profile through
        /// Initialize.
        /// </summary>
        public void SelectProfile(string name)
        {
            ProfilesData.CurrentProfileName = name;
            CurrentProfile = ProfilesData.GetProfile(name);

            ResetProfilesButtonsState();
            ResetWindowButtonsState();

            // Save data
            SaveProfilesData();
        }


        /// <summary>
        /// Reads the whole ProfilesData from Application.persistentDataPath/Profiles. Any failure,
        /// such as an empty or unreadable file, is swallowed and leaves ProfilesData as it was
        /// before the call.
        /// </summary>
        public void LoadProfilesData()
        {
            try
            {
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(ProfilesData));

                using (FileStream fileStream = new FileStream(Application.persistentDataPath + "/Profiles", FileMode.OpenOrCreate, FileAccess.Read))
                {
                    ProfilesData = (ProfilesData)dataContractJsonSerializer.ReadObject(fileStream);
                }
            }
            catch (Exception)
            {
            }
        }
        public void SaveProfilesData()
        {
            try
            {
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(ProfilesData));

                // FileMode.Create replaces any existing file, so each save writes the full data
                // set; errors are only logged.
                using (FileStream fileStream = new FileStream(Application.persistentDataPath + "/Profiles", FileMode.Create, FileAccess.Write))
                {
                    dataContractJsonSerializer.WriteObject(fileStream, ProfilesData);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }


        /// <summary>
        /// Clears every button first so slots beyond the profile count end up deinitialized, then
        /// fills slot i with profile i. Example: with 5 buttons and 2 profiles, all 5 are cleared
        /// and buttons 0 and 1 show the two profiles.
        /// </summary>
        public void ResetProfilesButtonsState()
        {
            if (ProfilesData.Profiles.Count >= 0)
            {
                for (int i = 0; i < ProfilesButtons.Count; ++i)
                {
                    ProfilesButtons[i].Deinitialize();
                }

                for (int i = 0; i < ProfilesData.Profiles.Count; ++i)
                {
                    ProfilesButtons[i].Initialize(ProfilesData.Profiles[i]);
                }
            }
        }

        /// <summary>
        /// Add is allowed below Game.Instance.MaxProfileCount and delete only with two or more
        /// profiles, so the delete button cannot empty the list. With MaxProfileCount 3, three
        /// profiles disable add and one profile disables delete.
        /// </summary>
        public void ResetWindowButtonsState()
        {
            if (ProfilesData.Profiles.Count >= Game.Instance.MaxProfileCount)
            {
                AddProfileButtonState.Disabled();
            }
            else
            {
                AddProfileButtonState.Enabled();
            }
            if (ProfilesData.Profiles.Count <= 1)
            {
                DeleteProfileButtonState.Disabled();
            }
            else
            {
                DeleteProfileButtonState.Enabled();
            }
        }

        /// <summary>
        /// Returns true when the name has at least one character other than the space ' '; other
        /// whitespace such as tabs counts as a real character. Examples: 'Ann' and '  a' pass,
        /// while '' and '   ' fail.
        /// </summary>
        public bool ValidateName(string name)
        {
            if (name.Length > 0 && name != string.Empty)
            {
                for (int i = 0; i < name.Length; ++i)
                {
                    if (name[i].ToString() != " ")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Opening the window rebuilds the buttons so they reflect the current list.
        /// </summary>
        public void EnableProfileWindow(bool value)
        {
            ProfilesWindowObject.SetActive(value);

            if (value)
            {
                ResetProfilesButtonsState();
                ResetWindowButtonsState();
            }
        }
        /// <summary>
        /// On open, prefills the localized default name, focuses the field and runs a duplicate
        /// check on that name directly. The close button is disabled while no profile exists, so on
        /// a first run the window can only be left by creating one.
        /// </summary>
        public void EnableCreateProfileWindow(bool value)
        {
            CreateProfileWindowObject.SetActive(value);

            if (value)
            {
                ProfileNameInputField.text = Localizator.GetText("profile_default_name");
                ProfileNameInputField.ActivateInputField();

                if (ProfilesData.HasProfileWithName(ProfileNameInputField.text))
                {
                    AddProfileButtonCreateProfileWindow.Disabled();
                    ExtraCreateProfileWindowTextObject.SetActive(true);
                }
                else
                {
                    AddProfileButtonCreateProfileWindow.Enabled();
                    ExtraCreateProfileWindowTextObject.SetActive(false);
                }

                if (ProfilesData.Profiles.Count <= 0)
                {
                    CloseProfileButtonCreateProfileWindow.Disabled();
                }
                else
                {
                    CloseProfileButtonCreateProfileWindow.Enabled();
                }
            }

        }
        /// <summary>
        /// Fills the text before showing the window; the current profile's name, with a leading
        /// space, is passed as the replacement for the ' %s' token.
        /// </summary>
        public void EnableDeleteProfileWindow(bool value)
        {
            if (value)
            {
                DeleteProfileWindowText.text = Localizator.GetRegexText("profile_delete_txt", " %s", " " + CurrentProfile.Name);
            }
            
            DeleteProfileWindowObject.SetActive(value);
        }

        /// <summary>
        /// The duplicate check comes first: a duplicate disables Add and shows the extra text,
        /// while a blank or space-only name only disables Add and hides the extra text.
        /// </summary>
        public void ProfileNameInputFieldValueChanged(string value)
        {
            if (ProfilesData.HasProfileWithName(value))
            {
                AddProfileButtonCreateProfileWindow.Disabled();
                ExtraCreateProfileWindowTextObject.SetActive(true);
                return;
            }

            if (ValidateName(value))
            {
                AddProfileButtonCreateProfileWindow.Enabled();
                ExtraCreateProfileWindowTextObject.SetActive(false);
            }
            else
            {
                AddProfileButtonCreateProfileWindow.Disabled();
                ExtraCreateProfileWindowTextObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Fires on every scene load but does nothing until the active scene is the title scene; it
        /// then opens the create window and unsubscribes, so it acts once.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (ScenesController.GetActiveSceneName() == Scenes.Title)
            {
                EnableCreateProfileWindow(true);

                SceneManager.sceneLoaded -= OnSceneLoaded;
            }
        }
        #endregion
    }
}

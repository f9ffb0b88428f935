// Issue: profiles, options and the title screen's windows.
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Solitaire;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>
    /// These tests drive the title screen's windows through clicks and typing; several restart on
    /// the same folder to check what was saved.
    /// </summary>
    public class TitleTests
    {
        private static TMP_InputField NameField => ProfilesController.Instance.ProfileNameInputField;
        /// <summary>
        /// Add on the create window; its interactable state shows whether the typed name is
        /// accepted.
        /// </summary>
        private static Button CreateAdd => TestGame.Find("Create Profile Window/Add").GetComponent<Button>();

        /// <summary>
        /// On a first start the create window is already open; otherwise it is reached through
        /// Profiles and then Add.
        /// </summary>
        private static void CreateProfile(string name)
        {
            if (!TestGame.Find("Create Profile Window").activeSelf)
            {
                TestGame.Click(TestGame.Find("Title/Profiles"));
                TestGame.Click(TestGame.Find("Profiles Window/Add"));
            }
            // Host.Type puts the name into the input field before Add is clicked.
            Host.Type(NameField, name);
            TestGame.Click(CreateAdd.gameObject);
        }

        [Fact]
        public void CreatedProfileIsSavedAndLoadedOnTheNextStart()
        {
            // A fresh folder with no profiles, so CreateProfile types straight into the open
            // create window.
            string folder = TestGame.StartToTitle();
            CreateProfile("Ann");

            Assert.False(TestGame.Find("Create Profile Window").activeSelf);
            Profile profile = TestGame.Profile;
            Assert.Equal("Ann", profile.Name);
            // A new profile gets 3 worlds of 4 levels each, with only level 1 of world 1 open.
            Assert.Equal(3, profile.WorldsData.Count);
            Assert.All(profile.WorldsData, w => Assert.Equal(4, w.LevelsData.Count));
            Assert.Equal(2, profile.WorldsData[0].HiddenObjectsData.Count);
            Assert.True(profile.GetLevelData(1, 1).IsOpen);
            Assert.Equal(Enumerable.Range(1, 13), profile.DialogsShowedStates.Select(d => d.Id));
            Assert.Equal(11, profile.TrophiesData.Count);
            // The profiles are saved to a file named Profiles in the persistent folder.
            Assert.True(File.Exists(Path.Combine(folder, "Profiles")));

            profile.IsCursorEnable = false;
            profile.IsFullScreenEnable = false;
            // The two settings changed above are saved explicitly before the restart reads them
            // back.
            ProfilesController.Instance.SaveProfilesData();
            TestGame.StartToTitle(folder);

            Assert.False(TestGame.Find("Create Profile Window").activeSelf);
            Assert.Equal("Ann", TestGame.Profile.Name);
            // On the next start the saved settings are applied: windowed mode and no custom
            // cursor.
            Assert.False(Screen.fullScreen);
            Assert.Null(UnityEngine.Cursor.Current);
        }

        [Fact]
        public void BlankOrTakenNameCannotBeAdded()
        {
            // The existing profile is named "Player", the same as the default name the create
            // window fills in.
            TestGame.StartWithProfile();
            TestGame.Click(TestGame.Find("Title/Profiles"));
            TestGame.Click(TestGame.Find("Profiles Window/Add"));

            // So the window opens with a taken name: Add is disabled and Name Taken shows.
            Assert.False(CreateAdd.interactable);
            Assert.True(TestGame.Find("Create Profile Window/Name Taken").activeSelf);
            // A name of only spaces keeps Add disabled but does not count as taken.
            Host.Type(NameField, "   ");
            Assert.False(CreateAdd.interactable);
            Assert.False(TestGame.Find("Create Profile Window/Name Taken").activeSelf);
            Host.Type(NameField, "Bob");
            Assert.True(CreateAdd.interactable);
        }

        [Fact]
        public void AddIsDisabledAtTheMaximumProfileCount()
        {
            TestGame.StartWithProfile();
            CreateProfile("B");
            CreateProfile("C");
            // Player, B and C make three profiles, and Add stays enabled.
            Assert.True(ProfilesController.Instance.AddProfileButtonState.Button.interactable);
            CreateProfile("D");

            Assert.Equal(4, ProfilesController.Instance.ProfilesData.Profiles.Count);
            // D makes four, the most allowed, so Add turns off.
            Assert.False(ProfilesController.Instance.AddProfileButtonState.Button.interactable);
        }

        [Fact]
        public void SelectingAndDeletingProfiles()
        {
            TestGame.StartWithProfile();
            CreateProfile("Bob");
            // A newly created profile becomes the current one.
            Assert.Equal("Bob", TestGame.Profile.Name);

            // The slots follow the order of creation: Profile 1 is Player and Profile 2 is Bob.
            TestGame.Click(TestGame.Find("Profiles Window/Profile 1"));
            Assert.Equal("Player", TestGame.Profile.Name);
            TestGame.Click(TestGame.Find("Profiles Window/Profile 2"));
            Assert.Equal("Bob", ProfilesController.Instance.ProfilesData.CurrentProfileName);

            // Delete acts on the current profile, Bob, and asks for confirmation first.
            TestGame.Click(TestGame.Find("Profiles Window/Delete"));
            Assert.Equal("Delete profile Bob?", ProfilesController.Instance.DeleteProfileWindowText.text);
            TestGame.Click(TestGame.Find("Delete Profile Window/Yes"));

            Assert.Equal(new[] { "Player" }, ProfilesController.Instance.ProfilesData.Profiles.Select(p => p.Name));
            Assert.Equal("Player", TestGame.Profile.Name);
            Assert.False(TestGame.Find("Profiles Window/Profile 2").activeSelf);
            // With one profile left, Delete cannot be used.
            Assert.False(ProfilesController.Instance.DeleteProfileButtonState.Button.interactable);
        }

        [Fact]
        public void OptionsAreSavedAndKeptAfterARestart()
        {
            string folder = TestGame.StartWithProfile();
            TestGame.Click(TestGame.Find("Title/Options"));
            TestGame.Click(TestGame.Find("Options Window/Shirt 2"));
            TestGame.Click(TestGame.Find("Options Window/Suit 3"));
            // The sliders are set directly rather than dragged.
            OptionsController.Instance.MusicSlider.value = 0.2f;
            OptionsController.Instance.SoundSlider.value = 0.9f;
            // Each click on a toggle turns its setting off, as the checks after the restart show.
            TestGame.Click(TestGame.Find("Options Window/Fullscreen Toggle"));
            TestGame.Click(TestGame.Find("Options Window/Cursor Toggle"));
            TestGame.Click(TestGame.Find("Options Window/Advanced"));

            Assert.True(TestGame.Find("Options Window/Shirt 2/Border").activeSelf);
            // The music volume reaches the playing track at once, before any restart.
            Assert.Equal(0.2f, AudioController.Instance.CurrentTrack.Source.volume, 3);
            // Nothing is saved explicitly here, so the options window itself has saved these
            // choices by the time of the restart.
            TestGame.StartToTitle(folder);
            Profile profile = TestGame.Profile;
            Assert.Equal(2, profile.SelectedShirtIndex);
            Assert.Equal(3, profile.SelectedSuitIndex);
            Assert.Equal(0.2f, profile.MusicVolumeValue, 3);
            Assert.Equal(0.9f, profile.SoundVolumeValue, 3);
            Assert.False(profile.IsFullScreenEnable);
            Assert.False(Screen.fullScreen);
            // For one second after the start, nothing turns fullscreen back on.
            Assert.False(Host.RunUntil(() => Screen.fullScreen || TestGame.Profile.IsFullScreenEnable, 1f));
            Assert.False(profile.IsCursorEnable);
            Assert.Equal(DifficultyModeTypes.Advanced, profile.DifficultyMode);
        }

        [Fact]
        public void StoryOpensWithItsTextsAndALockedOneDoesNothing()
        {
            TestGame.StartWithProfile();
            TestGame.Click(TestGame.Find("Title/Extras"));
            TestGame.Click(TestGame.Find("Extras Window/Stories"));

            // Story 2 is locked on a new profile, so clicking it leaves Story Window closed.
            TestGame.Click(TestGame.Find("Stories Window/Story 2"));
            Assert.False(TestGame.Find("Story Window").activeSelf);
            TestGame.Click(TestGame.Find("Stories Window/Story 1"));
            StoryWindow window = TestGame.Find("Story Window").GetComponent<StoryWindow>();
            Assert.True(window.gameObject.activeSelf);
            // The title and the text come from the localization keys of story 1.
            Assert.Equal(Localizator.GetText("stories_1_name"), window.HeadText.text);
            Assert.Equal(Localizator.GetText("stories_1_txt"), window.WindowText.text);
            Assert.True(TestGame.Find("Story Window/Story Image 1").activeSelf);
        }

        [Fact]
        public void DiaryPagesOpenOnceTheirDialogIsSeen()
        {
            TestGame.StartWithProfile();
            // Seeing dialogs 2 and 4 opens two diary pages; on the second, Next is hidden because
            // no page follows.
            TestGame.Profile.SetDialogsShowedStateWithId(2, true);
            TestGame.Profile.SetDialogsShowedStateWithId(4, true);
            TestGame.Click(TestGame.Find("Title/Diary"));

            Assert.True(TestGame.Find("Diary Window/Page 1").activeSelf);
            Assert.True(TestGame.Find("Diary Window/Next").activeSelf);
            TestGame.Click(TestGame.Find("Diary Window/Next"));
            Assert.True(TestGame.Find("Diary Window/Page 2").activeSelf);
            Assert.False(TestGame.Find("Diary Window/Page 1").activeSelf);
            Assert.False(TestGame.Find("Diary Window/Next").activeSelf);
            TestGame.Click(TestGame.Find("Diary Window/Previous"));
            Assert.True(TestGame.Find("Diary Window/Page 1").activeSelf);
        }

        [Fact]
        public void GameLogoIsShownWhenTheFileIsThere()
        {
            // The logo goes inside the copied Assets folder, which becomes the data path, so the
            // repository's own files stay as they are.
            TestGame.WithDataCopy(root => TestGame.WritePng(Path.Combine(root, "Assets", "Resources", "Localization", "English", "gameLogo.png"), 300, 150), () =>
            {
                TestGame.StartWithProfile();
                Sprite logo = TestGame.Find("Title/Logo").GetComponent<Image>().sprite;
                // The sprite's size comes from the width and height in the header WritePng wrote.
                Assert.Equal(300, logo.texture.width);
                Assert.Equal(150, logo.texture.height);
            });
        }

        [Fact]
        public void WallpapersPageThroughAndSetTheOpenOne()
        {
            TestGame.StartWithProfile();
            TestGame.Click(TestGame.Find("Title/Extras"));
            TestGame.Click(TestGame.Find("Extras Window/Wallpapers"));

            // The first wallpaper is open and can be set; the next one is locked.
            Assert.True(TestGame.Find("Wallpapers Window/Set").activeSelf);
            Assert.False(TestGame.Find("Wallpapers Window/Lock").activeSelf);
            TestGame.Click(TestGame.Find("Wallpapers Window/Next"));
            Assert.False(TestGame.Find("Wallpapers Window/Set").activeSelf);
            Assert.True(TestGame.Find("Wallpapers Window/Lock").activeSelf);
            TestGame.Click(TestGame.Find("Wallpapers Window/Previous"));
            TestGame.Click(TestGame.Find("Wallpapers Window/Set"));

            // The wallpaper settings are written to registry.txt, one key=value per line, in
            // WindowsState.Directory.
            string[] registry = File.ReadAllLines(Path.Combine(WindowsState.Directory, "registry.txt"));
            Assert.Contains(@"HKCU\Control Panel\Desktop\WallpaperStyle=2", registry);
            Assert.Contains(@"HKCU\Control Panel\Desktop\TileWallpaper=0", registry);
            string wallpaper = File.ReadAllText(Path.Combine(WindowsState.Directory, "wallpaper.txt"));
            // The wallpaper path points at the first background in StreamingAssets, and that file
            // must exist.
            Assert.EndsWith("/StreamingAssets/Backgrounds/Background 1.jpg", wallpaper);
            Assert.True(File.Exists(wallpaper));
        }

        [Fact]
        public void ExitQuitsTheGame()
        {
            TestGame.StartWithProfile();
            TestGame.Click(TestGame.Find("Title/Exit"));
            // Exit only requests a quit from the host, which the test reads back.
            Assert.True(Host.QuitRequested);
        }
    }
}

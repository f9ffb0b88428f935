// Issue: the map: worlds and levels, dialogs, tutorials and alerts.
using System.Linq;
using Solitaire;
using TMPro;
using UnityEngine;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plays from the title to the map scene through the test host and checks what the map shows
    /// and what clicks on it load. ToMap builds a profile, lets a test change it before Play,
    /// clicks through the difficulty window and waits for Map. Quiet is the usual change: it picks
    /// a character and marks both map tutorial pages seen, so nothing opens over the map. Level and
    /// Round search all live objects by id, so they return the entries of whichever world is shown
    /// at the moment of the call. Some tests restart on the same profile folder with StartToTitle
    /// to check what was saved.
    /// </summary>
    public class MapTests
    {
        /// <summary>Makes a profile, lets the change run before Play, then plays to the map.</summary>
        private static string ToMap(System.Action<Profile> change = null)
        {
            // The folder is returned so a test can later restart the game on the same saved
            // profile.
            string folder = TestGame.StartWithProfile();
            // The change runs after the profile exists but before Play, so the map is built from
            // it. With null, the fresh profile is used as is, which brings the first-visit
            // dialogue.
            change?.Invoke(TestGame.Profile);
            TestGame.Click(TestGame.Find("Title/Play"));
            // Apply is clicked with whatever difficulty the window preselects.
            TestGame.Click(TestGame.Find("Difficulty Window/Apply"));
            TestGame.WaitForScene("Map");
            return folder;
        }

        /// <summary>A character chosen and the map tutorial pages seen: nothing opens over the map.</summary>
        private static void Quiet(Profile profile)
        {
            profile.SelectedDialogCharacter = DialogCharacters.Character1;
            profile.SetTutorialPagesOnMapStatesWithId(1, true);
            profile.SetTutorialPagesOnMapStatesWithId(2, true);
        }


        /// <summary>
        /// Both helpers search every live object, so after a world switch they return the entries
        /// now shown. First throws when no entry has the id.
        /// </summary>
        private static MapLevel Level(int id) => Host.All<MapLevel>().First(l => l.LevelId == id);
        private static MapHiddenObjectLevel Round(int id) => Host.All<MapHiddenObjectLevel>().First(r => r.HiddenObjectLevelId == id);
        private static string Text(string path) => TestGame.Find(path).GetComponent<TMP_Text>().text;
        /// <summary>
        /// Uses activeInHierarchy, so an object counts as hidden when it or any of its parents is
        /// off.
        /// </summary>
        private static bool Active(string path) => TestGame.Find(path).activeInHierarchy;

        [Fact]
        public void PlayAsksTheDifficultyOnceThenGoesStraightToTheMap()
        {
            string folder = TestGame.StartWithProfile();
            TestGame.Click(TestGame.Find("Title/Play"));
            // On a fresh profile Play opens the difficulty window and stays in the Title scene.
            Assert.True(Active("Difficulty Window"));
            Assert.Equal("Title", Host.ActiveScene);

            TestGame.Click(TestGame.Find("Difficulty Window/Advanced"));
            TestGame.Click(TestGame.Find("Difficulty Window/Apply"));
            // The loading screen shows right after Apply, before the Map scene has loaded.
            Assert.True(LoadingScreen.Instance.LoadingObject.activeSelf);
            TestGame.WaitForScene("Map");

            // After a restart on the same folder, Advanced is read back from the saved profile and
            // Play skips the window.
            TestGame.StartToTitle(folder);
            Assert.Equal(DifficultyModeTypes.Advanced, TestGame.Profile.DifficultyMode);
            TestGame.Click(TestGame.Find("Title/Play"));
            Assert.False(Active("Difficulty Window"));
            TestGame.WaitForScene("Map");
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void MapShowsTheWorldItsLevelsAndRounds()
        {
            ToMap(p =>
            {
                Quiet(p);
                // Level 1 is passed with 2 stars and level 2 is open but not passed; level 3 is
                // left locked.
                p.SetLevelData(1, 1, true, 2, true);
                p.SetLevelData(1, 2, true, 0, false);
            });

            Assert.Equal("Green Valley", Text("Map/World Name"));
            Assert.Equal(1, TestGame.Profile.CurrentWorld);
            Assert.True(Active("Map/Levels Scroll/Content/Levels"));
            Assert.False(Active("Map/World Lock"));
            Assert.False(Level(1).LockStateObject.activeSelf);
            // Only stars active in the hierarchy count: 2 of them for the 2-star pass.
            Assert.Equal(2, Level(1).StarsObjects.Count(s => s.activeInHierarchy));
            Assert.False(Level(2).LockStateObject.activeSelf);
            // An open, unpassed level hides its stars and shows the light effect that marks it as
            // next to play.
            Assert.False(Level(2).StarParentObject.activeSelf);
            Assert.True(Level(2).LightEffectObject.activeSelf);
            Assert.True(Level(3).LockStateObject.activeSelf);
            Assert.Equal("3", Level(3).LevelNumberText.text);
            Assert.Equal("The Attic", Round(1).HiddenObjectNameText.text);
            // Round 1 stays locked because its data was never set open in this profile.
            Assert.True(Round(1).LockStateObject.activeSelf);
            // BackgroundObjects are chosen per world: index 0 shows in world 1, and index 1 in
            // world 2, as the world 2 check below shows.
            Assert.True(Round(2).BackgroundObjects[0].activeSelf);
            // The map view focuses on the current world's level.
            Assert.Equal("World 1 Level 1", MapController.Instance.MapAnimator.CurrentState);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void WorldTabsPageBetweenWorldsAndALockedWorldShowsItsLock()
        {
            ToMap(Quiet);
            TestGame.Click(TestGame.Find("Map/World 2"));
            // Clicking a locked world's tab shows its lock text and hides the levels, while
            // CurrentWorld stays 1.
            Assert.True(Active("Map/World Lock"));
            Assert.Equal("World 2 is locked. Pass world 1 to open it.", Text("Map/World Lock/Text"));
            Assert.False(Active("Map/Levels Scroll/Content/Levels"));
            Assert.Equal(1, TestGame.Profile.CurrentWorld);

            // World 2 and its first level are opened in the profile while the map is up; clicking
            // the tab again then shows the world with its own name.
            TestGame.Profile.SetWorldData(2, true);
            TestGame.Profile.SetLevelData(2, 1, true, 0, false);
            TestGame.Click(TestGame.Find("Map/World 2"));
            Assert.Equal("Old Harbour", Text("Map/World Name"));
            Assert.False(Active("Map/World Lock"));
            Assert.False(Level(1).LockStateObject.activeSelf);
            Assert.True(Level(2).LockStateObject.activeSelf);
            Assert.True(Round(1).BackgroundObjects[1].activeSelf);
            // Switching to an open world makes it current in the profile, and switching back sets
            // 1 again.
            Assert.Equal(2, TestGame.Profile.CurrentWorld);

            TestGame.Click(TestGame.Find("Map/World 1"));
            Assert.Equal("Green Valley", Text("Map/World Name"));
            Assert.Equal(1, TestGame.Profile.CurrentWorld);
        }

        [Fact]
        public void ClickingAnOpenLevelLoadsItWithThatLevelCurrent()
        {
            ToMap(p =>
            {
                Quiet(p);
                p.SetLevelData(1, 2, true, 0, false);
            });

            // Level 3 is locked, so the click loads nothing and CurrentLevel keeps its value of 1.
            TestGame.Click(Level(3).gameObject);
            Host.Run(1f);
            Assert.Equal("Map", Host.ActiveScene);
            Assert.Equal(1, TestGame.Profile.CurrentLevel);

            TestGame.Click(Level(2).gameObject);
            // The levels window starts its Hide clip and CurrentLevel is set at once, before the
            // Gameplay scene loads.
            Assert.Equal("Hide", MapController.Instance.LevelsWindow.Animator.CurrentState);
            Assert.Equal(2, TestGame.Profile.CurrentLevel);
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Gameplay", 10f));
            Assert.Equal(1, TestGame.Profile.CurrentWorld);
            Assert.Equal(2, TestGame.Profile.CurrentLevel);
        }

        [Fact]
        public void ClickingAnOpenRoundLoadsHiddenObjectsWithThatRoundCurrent()
        {
            ToMap(p =>
            {
                Quiet(p);
                p.SetHiddenObjectsData(1, 2, true, false);
            });
            // Round 2, opened on its own, gets the light effect as the round to play.
            Assert.True(Round(2).LightEffectObject.activeSelf);

            // Round 1 was never opened, so the click is ignored and the scene stays Map.
            TestGame.Click(Round(1).gameObject);
            Host.Run(1f);
            Assert.Equal("Map", Host.ActiveScene);

            TestGame.Click(Round(2).gameObject);
            // Rounds leave with the Extra Hide clip, where levels use Hide.
            Assert.Equal("Extra Hide", MapController.Instance.LevelsWindow.Animator.CurrentState);
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Hidden Objects", 10f));
            Assert.Equal(2, TestGame.Profile.CurrentHiddenObjects);
        }

        [Fact]
        public void LevelClicksAreIgnoredWhileAWindowIsOpen()
        {
            ToMap(Quiet);
            TestGame.Click(TestGame.Find("Map/Store"));
            Assert.True(Active("Store Window"));
            // With the store window open, the level click neither starts the Hide clip nor changes
            // the scene.
            TestGame.Click(Level(1).gameObject);
            Host.Run(1f);
            Assert.Equal("Map", Host.ActiveScene);
            Assert.NotEqual("Hide", MapController.Instance.LevelsWindow.Animator.CurrentState);

            TestGame.Click(TestGame.Find("Store Window/Close"));
            // After Close, the same click loads Gameplay.
            TestGame.Click(Level(1).gameObject);
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Gameplay", 10f));
        }

        [Fact]
        public void FirstVisitPlaysTheInitialDialogueThenTheCharacterIsChosen()
        {
            // Without a change, the profile has no character and no dialogue seen, so the initial
            // dialogue opens. Its shown flag, id 13, is set as soon as it shows.
            string folder = ToMap();
            Assert.True(Active("Dialogs/Background"));
            Assert.Equal("Welcome to the valley, traveller!", Text("Dialogs/Background/Text"));
            Assert.True(TestGame.Profile.GetDialogsShowedStateWithId(13).Achieved);

            TestGame.Click(TestGame.Find("Dialogs/Background/Next"));
            Assert.Equal("Play the cards and search the places on the map.", Text("Dialogs/Background/Text"));
            // Previous goes back one step.
            TestGame.Click(TestGame.Find("Dialogs/Background/Previous"));
            Assert.Equal("Welcome to the valley, traveller!", Text("Dialogs/Background/Text"));
            // Each step moves on by itself after its time.
            Host.Run(15.1f);
            Assert.Equal("Play the cards and search the places on the map.", Text("Dialogs/Background/Text"));
            // After the lock time, a click anywhere moves on too.
            Host.Run(1f);
            // This click lands on the world name, not on a dialog button, and still advances the
            // dialogue.
            TestGame.Click(TestGame.Find("Map/World Name"));
            Assert.Equal("First, tell me who you are.", Text("Dialogs/Background/Text"));
            // The character window waits until the dialogue has ended.
            Assert.False(Active("Select Character Window"));

            TestGame.Click(TestGame.Find("Dialogs/Background/Next"));
            Assert.False(Active("Dialogs/Background"));
            Assert.True(Active("Select Character Window"));
            // One host step lets the window fill in the names before they are read.
            Host.Step();
            Assert.Equal("Tom", Text("Select Character Window/Character 2/Name"));
            TestGame.Click(TestGame.Find("Select Character Window/Character 2"));
            Assert.False(Active("Select Character Window"));
            Assert.Equal(DialogCharacters.Character2, TestGame.Profile.SelectedDialogCharacter);
            // The map tutorial follows the choice.
            Assert.True(Active("Tutorial/Tutorial Page 1"));

            // A restart on the same folder reads back both the character and the seen dialogue, so
            // both were saved.
            TestGame.StartToTitle(folder);
            Assert.Equal(DialogCharacters.Character2, TestGame.Profile.SelectedDialogCharacter);
            Assert.True(TestGame.Profile.GetDialogsShowedStateWithId(13).Achieved);
        }

        [Fact]
        public void SkippedDialogueIsNotShownAgain()
        {
            ToMap();
            // The open dialog blocks the map's levels.
            TestGame.Click(Level(1).gameObject);
            // An unchanged animator state shows that the level click was ignored.
            Assert.NotEqual("Hide", MapController.Instance.LevelsWindow.Animator.CurrentState);
            TestGame.Click(TestGame.Find("Dialogs/Background/Skip"));
            Assert.False(Active("Dialogs/Background"));
            Assert.True(Active("Select Character Window"));

            // After returning to the title and playing again, the skipped dialogue stays closed.
            // The character window opens again, since no character has been chosen.
            TestGame.Click(TestGame.Find("Map/Title"));
            TestGame.WaitForScene("Title");
            TestGame.Click(TestGame.Find("Title/Play"));
            TestGame.WaitForScene("Map");
            Assert.False(DialogsController.Instance.GetDialogIsActive());
            Assert.False(Active("Dialogs/Background"));
            Assert.True(Active("Select Character Window"));
        }

        [Fact]
        public void RoundDialogsAreBuiltFromTheDialogsText()
        {
            ToMap(p =>
            {
                Quiet(p);
                p.SetHiddenObjectsData(1, 1, true, false);
            });
            TestGame.Click(Round(1).gameObject);
            TestGame.WaitForScene("Hidden Objects");

            DialogsController dialogs = DialogsController.Instance;
            // Twelve pages with ids 1 to 12 in order, from world 1 round 1 End at index 1 to world
            // 3 round 2 End at index 11.
            Assert.Equal(Enumerable.Range(1, 12), dialogs.DialogPages.Select(p => p.Id));
            Assert.Equal("World 1 Hidden Objects 1 End", dialogs.DialogPages[1].Key);
            Assert.Equal("World 3 Hidden Objects 2 End", dialogs.DialogPages[11].Key);
            // The round's start page: the main character (the chosen Character 1) speaks first.
            Assert.Equal("World 1 Hidden Objects 1 Start", dialogs.CurrentPage.Key);
            Assert.Equal("What a dusty attic! So many things up here.", Text("Dialogs/Background/Text"));
            Assert.Equal("Character1Show", dialogs.Animator.CurrentState);
            // Showing the round's start page sets shown state 1.
            Assert.True(TestGame.Profile.GetDialogsShowedStateWithId(1).Achieved);
            // Two NextStep calls reach the third step, where Character 2 speaks.
            dialogs.NextStep();
            dialogs.NextStep();
            Assert.Equal("Character2Show", dialogs.Animator.CurrentState);
            Assert.Equal("Look closely. Every thing has its place.", Text("Dialogs/Background/Text"));
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void MapTutorialPagesShowOnceEachWhenTheirLevelOrRoundIsOpen()
        {
            // Only the character is set, so the dialogue stays closed and tutorial page 1 opens.
            ToMap(p => p.SelectedDialogCharacter = DialogCharacters.Character1);
            Assert.True(Active("Tutorial/Tutorial Page 1/Step 1"));
            // The page is marked seen as soon as it opens, not when it closes.
            Assert.True(TestGame.Profile.GetTutorialPagesOnMapStatesWithId(1).Achieved);
            Assert.Equal("This is the map. Each world has its levels.", Text("Tutorial/Tutorial Page 1/Step 1/Text"));
            TestGame.Click(TestGame.Find("Tutorial/Tutorial Page 1/Step 1/Next"));
            Assert.True(Active("Tutorial/Tutorial Page 1/Step 2"));
            // TrophiesType1 is not yet earned after the first step; only the last step's Next
            // grants it.
            Assert.False(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Achieved);
            TestGame.Click(TestGame.Find("Tutorial/Tutorial Page 1/Step 2/Next"));
            Assert.False(Active("Tutorial/Tutorial Page 1"));
            // Finishing a tutorial gives its trophy.
            Assert.True(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Achieved);
            Assert.False(Active("Tutorial/Tutorial Page 2"));

            // Round 1 opens: on the next visit its page shows, and Skip closes it.
            TestGame.Profile.SetHiddenObjectsData(1, 1, true, false);
            // The R key makes the map run its checks again; page 2 now qualifies because round 1
            // is open.
            TestGame.Key(KeyCode.R);
            Assert.True(Host.RunUntil(() => Active("Tutorial/Tutorial Page 2"), 5f));
            Assert.False(Active("Tutorial/Tutorial Page 1"));
            TestGame.Click(TestGame.Find("Tutorial/Tutorial Page 2/Skip"));
            Assert.False(Active("Tutorial/Tutorial Page 2"));

            // Both pages are now marked seen, so a further visit shows none.
            TestGame.Key(KeyCode.R);
            Host.Run(0.5f);
            Assert.DoesNotContain(TutorialController.Instance.Pages, p => p.gameObject.activeSelf);
        }

        [Fact]
        public void AlertsShowOneAfterAnother()
        {
            ToMap(Quiet);
            // The first alert shows at once. The unknown key shows nothing, so the second known
            // alert follows the first.
            EventAlertSystemController.Instance.ShowAlert("World 1 Level 1 Passed");
            EventAlertSystemController.Instance.ShowAlert("No Such Alert");
            EventAlertSystemController.Instance.ShowAlert("World 1 Level 2 Passed");
            Assert.True(Active("Alert Window"));
            Assert.Equal("World 1 Level 1 passed!", Text("Alert Window/Text"));

            // Each alert is gone within 5.7 seconds, so after two such spans both have been shown
            // and closed.
            Host.Run(5.7f);
            Assert.True(Active("Alert Window"));
            Assert.Equal("World 1 Level 2 passed!", Text("Alert Window/Text"));
            Host.Run(5.7f);
            Assert.False(Active("Alert Window"));
        }

        [Fact]
        public void BackOnTheMapAPassedLevelShowsItsStarsAndTheNextLevelIsOpen()
        {
            ToMap(Quiet);
            TestGame.Click(Level(1).gameObject);
            TestGame.WaitForScene("Gameplay");

            // What the end of the level saves (GameplayController.CompleteLevel), then To map.
            TestGame.Profile.SetLevelData(1, 1, true, 3, true);
            TestGame.Profile.IncreaseLevelProgress();
            // The Map scene is loaded directly after these saves, so the map reads them as it
            // builds.
            ScenesController.LoadSceneAsync(Solitaire.Scenes.Map);
            TestGame.WaitForScene("Map");

            // All 3 stars show, and level 2 is now open and marked as next to play.
            Assert.Equal(3, Level(1).StarsObjects.Count(s => s.activeInHierarchy));
            Assert.False(Level(2).LockStateObject.activeSelf);
            Assert.True(Level(2).LightEffectObject.activeSelf);
            Assert.Equal(2, TestGame.Profile.CurrentLevel);
        }
    }
}

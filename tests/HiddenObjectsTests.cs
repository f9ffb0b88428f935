// The hidden-object round (issue 7): finding the listed objects, the close-up, the hint and its
// cooldown, finishing or skipping a round, restart, to map and the pause window.
using System.Linq;
using Solitaire;
using UnityEngine;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the hidden-object scene through the test host and checks what clicks, keys and time
    /// do to the round and to the saved profile. Each test enters through EnterRound, which makes
    /// the world and round current and marks the round open before the scene loads. The tests then
    /// act through Find, TestGame.Click and Host.Run, and read back list labels, object states and
    /// profile fields. HiddenObjectsHint.CurrentCooldownTime is static and shared between tests, so
    /// EnterRound zeroes it once the scene is up. Restart tests wait in WaitForReload, because
    /// loading the scene again replaces the controller instance.
    /// </summary>
    public class HiddenObjectsTests
    {
        /// <summary>Comes to the round from the title as the map does: the round current and open.</summary>
        private static void EnterRound(int world, int round, bool skipDialog = true)
        {
            // The profile fields are set before LoadSceneAsync so that the scene reads the chosen
            // world and round when it starts.
            TestGame.StartWithProfile();
            TestGame.Profile.CurrentWorld = world;
            TestGame.Profile.CurrentHiddenObjects = round;
            TestGame.Profile.SetHiddenObjectsData(world, round, true, false);
            ScenesController.LoadSceneAsync("Hidden Objects");
            TestGame.WaitForScene("Hidden Objects");
            // The cooldown is static: a new run of the game starts without one.
            HiddenObjectsHint.CurrentCooldownTime = 0;
            // Clicking Skip closes the round's start dialog. Tests that check the dialog pass
            // skipDialog false, and while it is open, object clicks and Escape do nothing.
            if (skipDialog) TestGame.Click(TestGame.Find("Dialogs/Background/Skip"));
        }

        /// <summary>
        /// Looks the object up by its HiddenObject Id rather than by path. First throws if the area
        /// has no object with that id, so a wrong id fails the test at once.
        /// </summary>
        private static GameObject Item(int id) => HiddenObjectsController.Instance.HiddenObjectsArea.HiddenObjects.First(o => o.Id == id).gameObject;

        /// <summary>Clicks an object and lets its label's "Hide" clip end.</summary>
        private static void Find(int id)
        {
            TestGame.Click(Item(id));
            // The 0.6 seconds let the clip end, so when Find returns, the label list has already
            // been refilled and can be read.
            Host.Run(0.6f);
        }

        /// <summary>Lets the scene load again, as Restart does, and its round start.</summary>
        private static void WaitForReload()
        {
            // The old instance is kept so the wait can tell it apart from the new scene's
            // controller.
            HiddenObjectsController old = HiddenObjectsController.Instance;
            // A non-null HiddenObjectsArea means the new round's area is built. A reload that
            // keeps the same instance, or takes over 5 seconds, fails here.
            Assert.True(Host.RunUntil(() => !ReferenceEquals(old, HiddenObjectsController.Instance) && HiddenObjectsController.Instance.HiddenObjectsArea != null, 5f));
        }

        /// <summary>
        /// Labels show localized names, so expected arrays are built from ids through the same
        /// lookup rather than from literal text.
        /// </summary>
        private static string Name(int id) => Localizator.GetText("hidden_object_" + id + "_name");

        /// <summary>
        /// Reads the six list slots in order, Label 1 to Label 6; every list assertion compares
        /// exactly six names.
        /// </summary>
        private static string[] Labels() => Enumerable.Range(1, 6).Select(i => TestGame.Find("Objects List/Label " + i).GetComponent<AnimationText>().Text.text).ToArray();

        private static DialogsController Dialogs => DialogsController.Instance;

        private static GameObject Pause => TestGame.Find("Hidden Objects/Pause Window");

        [Fact]
        public void ClickingAListedObjectFindsItAndTheNextTakesItsPlace()
        {
            // With the dialog left open, the start page is current and the list already shows
            // objects 1 to 6.
            EnterRound(1, 1, skipDialog: false);
            Assert.Equal("World 1 Hidden Objects 1 Start", Dialogs.CurrentPage.Key);
            Assert.Equal(Enumerable.Range(1, 6).Select(Name), Labels());
            TestGame.Click(TestGame.Find("Dialogs/Background/Skip"));
            Assert.False(Dialogs.GetDialogIsActive());

            Find(2);

            Assert.False(Item(2).activeSelf);
            Assert.Equal(new[] { 2 }, TestGame.Profile.FoundHiddenObjectsIds);
            // Finding 2 puts the next unlisted id, 7, into slot 2 while the other slots keep their
            // places: [1,2,3,4,5,6] becomes [1,7,3,4,5,6].
            Assert.Equal(new[] { 1, 7, 3, 4, 5, 6 }.Select(Name), Labels());
            // Checks that the find was written to the Profiles file under the persistent data
            // path, not only held in memory. The key match ignores case.
            Assert.Contains("\"foundHiddenObjectsIds\":[2]", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "Profiles")), System.StringComparison.OrdinalIgnoreCase);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void AnObjectNotListedFindsNothing()
        {
            EnterRound(1, 1);

            // Object 8 is in the area but not listed, so clicking it leaves it visible, records
            // nothing and keeps six objects searched.
            Find(8);

            Assert.True(Item(8).activeSelf);
            Assert.Empty(TestGame.Profile.FoundHiddenObjectsIds);
            Assert.Equal(6, HiddenObjectsController.Instance.CurrentSeachedHiddenObjects.Count);
        }

        [Fact]
        public void AClickWhileTheStartDialogShowsFindsNothing()
        {
            EnterRound(1, 1, skipDialog: false);

            // The click and Escape both come while the start dialog shows; neither records a find
            // nor opens the pause window.
            Find(1);
            TestGame.Key(KeyCode.Escape);

            Assert.Empty(TestGame.Profile.FoundHiddenObjectsIds);
            Assert.False(Pause.activeSelf);
        }

        [Fact]
        public void AnObjectInTheCloseUpIsFoundOnlyWithTheCloseUpOpen()
        {
            EnterRound(1, 1);

            // Object 4 belongs to the close-up, so clicking it with the close-up shut records
            // nothing.
            Find(4);
            Assert.Empty(TestGame.Profile.FoundHiddenObjectsIds);

            GameObject trigger = TestGame.Find("World 1 Hidden Objects Area 1(Clone)/Close-Up Trigger");
            // Hovering the trigger swaps in the controller's extra cursor, and leaving it restores
            // the default one.
            Host.Hover(trigger, true);
            Assert.Same(HiddenObjectsController.Instance.ExtraCursor, Cursor.Current);
            Host.Hover(trigger, false);
            Assert.Same(HiddenObjectsController.Instance.DefaultCursor, Cursor.Current);
            TestGame.Click(trigger);
            Assert.True(HiddenObjectsController.Instance.IsCloseUpSpaceActive);
            // With the close-up open, object 1 in the main area is not found but 4 is, so only 4
            // is recorded.
            Find(1);
            Find(4);
            Assert.Equal(new[] { 4 }, TestGame.Profile.FoundHiddenObjectsIds);

            TestGame.Click(TestGame.Find("World 1 Hidden Objects Area 1(Clone)/Close-Up/Close"));
            Assert.False(HiddenObjectsController.Instance.IsCloseUpSpaceActive);
            // Once the close-up is closed, the main area works again and finds are appended in
            // order, giving [4, 1].
            Find(1);
            Assert.Equal(new[] { 4, 1 }, TestGame.Profile.FoundHiddenObjectsIds);
        }

        [Fact]
        public void TheHintPointsAtAListedObjectAndWaitsForItsCooldown()
        {
            EnterRound(1, 1);
            GameObject hint = TestGame.Find("Hidden Objects/Hint");
            GameObject effect = Item(1).GetComponent<HiddenObject>().HiddenObjectHintEffectObject;

            TestGame.Click(hint);
            Host.Run(2f);

            Assert.True(effect.activeSelf);
            // The range allows for the 2 seconds just run off the cooldown started by the click.
            Assert.InRange(HiddenObjectsHint.CurrentCooldownTime, 27f, 29f);

            // The effect is switched off by hand so that a second click during the cooldown can be
            // seen to do nothing.
            effect.SetActive(false);
            TestGame.Click(hint);
            Host.Run(2f);
            Assert.False(effect.activeSelf);
        }

        [Fact]
        public void TheCooldownDoesNotCountWhileAWindowIsOpen()
        {
            EnterRound(1, 1);
            TestGame.Click(TestGame.Find("Hidden Objects/Hint"));
            Host.Run(1f);

            // Escape opens the pause window. Over the next 5 seconds the remaining cooldown must
            // not change at all; it is compared exactly.
            TestGame.Key(KeyCode.Escape);
            float left = HiddenObjectsHint.CurrentCooldownTime;
            Host.Run(5f);
            Assert.Equal(left, HiddenObjectsHint.CurrentCooldownTime);

            TestGame.Click(TestGame.Find("Pause Window/Continue"));
            // After Continue, the cooldown must reach exactly 0 within 35 seconds. The hint's
            // animator is then in Recovery, and a click moves it to Using, so the hint works
            // again.
            Assert.True(Host.RunUntil(() => HiddenObjectsHint.CurrentCooldownTime == 0, 35f));
            Assert.Equal("Recovery", HiddenObjectsHint.Instance.Animator.CurrentState);
            TestGame.Click(TestGame.Find("Hidden Objects/Hint"));
            Assert.Equal("Using", HiddenObjectsHint.Instance.Animator.CurrentState);
        }

        [Fact]
        public void TheHintPointsAtTheCloseUpWhileItIsClosed()
        {
            EnterRound(1, 1);
            // After 1 to 3 are found, the test expects the hint, with the close-up shut, to light
            // both the close-up trigger and object 4 inside it.
            Find(1);
            Find(2);
            Find(3);

            TestGame.Click(TestGame.Find("Hidden Objects/Hint"));
            Host.Run(2f);

            Assert.True(TestGame.Find("World 1 Hidden Objects Area 1(Clone)/Close-Up Trigger/Hint Effect").activeSelf);
            Assert.True(Item(4).GetComponent<HiddenObject>().HiddenObjectHintEffectObject.activeSelf);
        }

        [Fact]
        public void FindingEveryObjectPassesTheRound()
        {
            EnterRound(1, 1);
            foreach (int id in new[] { 1, 2, 3, 5, 6 }) Find(id);
            TestGame.Click(TestGame.Find("World 1 Hidden Objects Area 1(Clone)/Close-Up Trigger"));
            Find(4);
            // No wait follows this last click, so the profile checks below see the state right
            // after the final find.
            TestGame.Click(Item(7));

            Profile profile = TestGame.Profile;
            Assert.True(profile.GetHiddenObjectsData(1, 1).IsPassed);
            // Passing round 1 of world 1 opens level 3 and makes it current.
            Assert.True(profile.GetLevelData(1, 3).IsOpen);
            Assert.Equal(3, profile.CurrentLevel);
            Assert.Equal(1, profile.GetTrophy(TrophiesTypes.TrophiesType2).CurrentQuantity);
            // The found ids are cleared once the round is passed.
            Assert.Empty(profile.FoundHiddenObjectsIds);

            // After 1.4 seconds the close-up has been shut and the round's End dialog is showing.
            Host.Run(1.4f);
            Assert.False(HiddenObjectsController.Instance.IsCloseUpSpaceActive);
            Assert.Equal("World 1 Hidden Objects 1 End", Dialogs.CurrentPage.Key);
            Assert.True(TestGame.Find("Dialogs/Background").activeSelf);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void SkipPassesTheRoundAndTheTrophyCountsOnlyTheFirstPass()
        {
            EnterRound(1, 1);

            TestGame.Click(TestGame.Find("Hidden Objects/Skip"));

            Assert.True(TestGame.Profile.GetHiddenObjectsData(1, 1).IsPassed);
            Assert.True(TestGame.Profile.GetLevelData(1, 3).IsOpen);
            Assert.Equal("World 1 Hidden Objects 1 End", Dialogs.CurrentPage.Key);
            Assert.Equal(1, TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType2).CurrentQuantity);

            TestGame.Click(TestGame.Find("Dialogs/Background/Skip"));
            TestGame.Click(TestGame.Find("Hidden Objects/Menu"));
            TestGame.Click(TestGame.Find("Pause Window/Restart"));
            // Restart reloads the same round. It is already passed, so no start dialog opens this
            // time.
            WaitForReload();
            Assert.False(Dialogs.GetDialogIsActive());
            TestGame.Click(TestGame.Find("Hidden Objects/Skip"));

            // A second Skip of a passed round neither adds to the trophy nor opens the End dialog
            // again.
            Assert.Equal(1, TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType2).CurrentQuantity);
            Assert.False(Dialogs.GetDialogIsActive());
        }

        [Fact]
        public void PassingTheLastRoundOfAWorldOpensTheNextWorld()
        {
            EnterRound(1, 2);
            // Levels 1 to 4 of world 1 are marked passed so that skipping round 2 can finish the
            // world.
            for (int level = 1; level <= 4; level++) TestGame.Profile.SetLevelData(1, level, true, 1, true);

            TestGame.Click(TestGame.Find("Hidden Objects/Skip"));

            // Finishing the world moves CurrentWorld to 2 and opens world 2 together with its
            // first level.
            Assert.Equal(2, TestGame.Profile.CurrentWorld);
            Assert.True(TestGame.Profile.GetWorldData(2).IsOpen);
            Assert.True(TestGame.Profile.GetLevelData(2, 1).IsOpen);
            Assert.Equal("World 1 Hidden Objects 2 End", Dialogs.CurrentPage.Key);

            // The round stays the one played: Skip again passes nothing, Restart replays it.
            TestGame.Click(TestGame.Find("Dialogs/Background/Skip"));
            TestGame.Click(TestGame.Find("Hidden Objects/Skip"));
            // CurrentWorld is now 2, yet Skip must not mark round 2 of world 2 as passed.
            Assert.False(TestGame.Profile.GetHiddenObjectsData(2, 2).IsPassed);
            Assert.False(Dialogs.GetDialogIsActive());
            TestGame.Click(TestGame.Find("Hidden Objects/Menu"));
            TestGame.Click(TestGame.Find("Pause Window/Restart"));
            WaitForReload();
            // The reloaded area is still world 1's round 2, named after its cloned prefab.
            Assert.Equal("World 1 Hidden Objects Area 2(Clone)", HiddenObjectsController.Instance.HiddenObjectsArea.name);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void RestartKeepsTheObjectsFound()
        {
            EnterRound(1, 1);
            Find(1);

            TestGame.Key(KeyCode.Escape);
            TestGame.Click(TestGame.Find("Pause Window/Restart"));
            WaitForReload();

            // Restart keeps the found id, so object 1 stays hidden and the list starts from 2 with
            // 7 appended: [2,3,4,5,6,7].
            Assert.False(Item(1).activeSelf);
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }.Select(Name), Labels());
        }

        [Fact]
        public void EscapeOpensThePauseWindowAndToMapLeavesForTheMap()
        {
            EnterRound(1, 1);
            // The shirt index is changed only after the scene has loaded, and the pause window
            // must still mark Shirt 2 when Escape opens it.
            TestGame.Profile.SelectedShirtIndex = 2;

            TestGame.Key(KeyCode.Escape);

            Assert.True(Pause.activeSelf);
            Assert.True(Game.Instance.AnyWindowActive);
            Assert.True(TestGame.Find("Pause Window/Shirt 2/Border").activeSelf);
            // The toggle turns fullscreen off both on the screen and in the profile setting.
            TestGame.Click(TestGame.Find("Pause Window/Fullscreen Toggle"));
            Assert.False(Screen.fullScreen);
            Assert.False(TestGame.Profile.IsFullScreenEnable);
            TestGame.Click(TestGame.Find("Pause Window/Continue"));
            Assert.False(Pause.activeSelf);

            TestGame.Key(KeyCode.Escape);
            TestGame.Click(TestGame.Find("Pause Window/To Map"));
            // To Map must bring the Map scene active within 10 seconds.
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Map", 10f));
        }
    }
}

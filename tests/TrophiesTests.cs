// Issue 8: trophies (counting, pop-ups, the gallery), the cheats and the level check tool.
using System;
using System.IO;
using System.Linq;
using Solitaire;
using UnityEngine;
using UnityHost;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>
    /// Each test starts its own game through the TestGame helpers, drives it with Host.Step or
    /// Host.Run, and then reads the profile and the scene objects; the cheat tests wrap their body
    /// in WithCheats, so the game sees a Cheats file only during that run.
    /// </summary>
    public class TrophiesTests
    {
        /// <summary>
        /// This is the one pop-up window the trophy tests inspect: activeSelf tells whether a
        /// trophy is on screen, and Trophy tells which one.
        /// </summary>
        private static TrophyWindow PopUp => TrophiesWindowsController.Instance.TrophyWindow;

        [Fact]
        public void PlayCountsTrophiesAndPopUpsShowOneAfterAnother()
        {
            StartWithProfile();
            // One increase is not enough to achieve TrophiesType2, since after a step it is still
            // unachieved and nothing pops up; the second increase further down achieves it.
            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType2, 1);
            Host.Step();
            Assert.False(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType2).Achieved);
            Assert.False(PopUp.gameObject.activeSelf);

            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType1, 1);
            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType3, 1);
            // The pop-up appears only on a frame after the increases, so a step must run before
            // the checks.
            Host.Step();
            Assert.True(PopUp.gameObject.activeSelf);
            Assert.Equal(Localizator.GetText("achievements_1_name"), PopUp.Trophy.NameText.text);
            // Type 1 is shown and marked Showed, while type 3 is achieved but waits with Showed
            // still false: achieved trophies that have not been shown queue behind the open
            // pop-up.
            Assert.True(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Showed);
            Assert.True(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType3).Achieved);
            Assert.False(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType3).Showed);

            // The pop-up closes itself after 5 s; its "Disable" clip shows the next one.
            Host.Run(5.6f);
            // The 5.6 s run covers the 5 s close plus the Disable clip, after which the window is
            // open again with type 3, now marked Showed.
            Assert.True(PopUp.gameObject.activeSelf);
            Assert.Equal(Localizator.GetText("achievements_3_name"), PopUp.Trophy.NameText.text);
            Assert.True(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType3).Showed);
            Host.Run(5.6f);
            // With nothing left queued, the second close leaves the window inactive.
            Assert.False(PopUp.gameObject.activeSelf);

            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType2, 1);
            Host.Step();
            // The queue is empty, so the second increase makes type 2 pop up after a single step.
            Assert.True(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType2).Achieved);
            Assert.Equal(Localizator.GetText("achievements_2_name"), PopUp.Trophy.NameText.text);
        }

        [Fact]
        public void ClosingThePopUpShowsTheNextAtOnce()
        {
            StartWithProfile();
            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType1, 1);
            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType3, 1);
            Host.Step();
            // Clicking Close skips the 5 s wait, so 0.6 s is enough for type 3 to appear, against
            // the 5.6 s needed without the click.
            Click(Find("Trophy Window/Close"));
            Host.Run(0.6f);
            Assert.Equal(TrophiesTypes.TrophiesType3, PopUp.Trophy.Type);
        }

        [Fact]
        public void AnAchievedTrophyNotYetShownPopsUpAtTheNextStartOnlyOnce()
        {
            // StartWithProfile returns the data folder so that the same profile can be started
            // again.
            string folder = StartWithProfile();
            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType1, 1);
            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType3, 1);
            Host.Step();

            // Type 3 pops up on the restart, so both its achieved state and its unshown state were
            // kept across starts.
            StartToTitle(folder);
            Assert.True(PopUp.gameObject.activeSelf);
            Assert.Equal(TrophiesTypes.TrophiesType3, PopUp.Trophy.Type);
            // After 6 s the pop-up has closed and type 3 is marked Showed, so a third start shows
            // nothing although the trophy stays achieved.
            Host.Run(6f);
            Assert.False(PopUp.gameObject.activeSelf);

            StartToTitle(folder);
            Assert.False(PopUp.gameObject.activeSelf);
            Assert.True(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType3).Achieved);
        }

        [Fact]
        public void AwardsShowEachTrophyAndGoBack()
        {
            StartWithProfile();
            TestGame.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType1, 1);
            Click(Find("Title/Awards"));
            WaitForScene("Trophies");

            // Only Trophy components whose parent is named Trophies are kept, so any other Trophy
            // in the scene is left out of the count of 11.
            Trophy[] trophies = Host.All<Trophy>().Where(t => t.transform.parent.name == "Trophies").ToArray();
            Assert.Equal(11, trophies.Length);
            foreach (Trophy trophy in trophies)
            {
                // The enum's number is the one in the localization keys: TrophiesType1 gives
                // "achievements_1_name".
                int t = (int)trophy.Type;
                // Only type 1 was raised, so only that trophy shows its main image and every other
                // trophy shows its lock.
                bool achieved = t == 1;
                Assert.Equal(Localizator.GetText("achievements_" + t + "_name"), trophy.NameText.text);
                Assert.Equal(Localizator.GetText("achievements_" + t + "_description"), trophy.DiscriptionText.text);
                Assert.False(string.IsNullOrEmpty(trophy.DiscriptionText.text));
                Assert.Equal(achieved, trophy.MainImage.gameObject.activeSelf);
                Assert.Equal(!achieved, trophy.LockImageObject.activeSelf);
            }

            Click(Find("Trophies/Back"));
            WaitForScene("Title");
        }

        // The cheats: the data folder points at a copy of Assets holding a Cheats file, so the
        // repository never gets one.
        private static void WithCheats(Action test, bool above = false)
        {
            // With above set, Path.Combine skips the empty part and writes root/Cheats, next to
            // Assets rather than inside it; otherwise the file is root/Assets/Cheats.
            WithDataCopy(root => File.WriteAllText(Path.Combine(root, above ? "" : "Assets", "Cheats"), ""), test);
        }

        private static void ToMap()
        {
            // This loads the map directly instead of going through the title buttons.
            ScenesController.LoadSceneAsync(Scenes.Map);
            WaitForScene("Map");
        }

        [Fact]
        public void WithoutACheatsFileTheCheatsAreGone()
        {
            // The real data folder must hold no Cheats file, or this test would prove nothing.
            Assert.False(File.Exists(Path.Combine(Host.DataPath, "Cheats")));
            Start();
            Host.Step();
            Assert.Empty(Host.All<Cheats>());
        }

        [Fact]
        public void CheatsFileAboveTheDataFolderKeepsTheCheats()
        {
            WithCheats(() =>
            {
                StartToTitle();
                // Exactly one Cheats component exists even though the file lies above the Assets
                // folder.
                Assert.Single(Host.All<Cheats>());
            }, above: true);
        }

        [Fact]
        public void CheatKeysAddCoinsAndAchieveEveryTrophy()
        {
            WithCheats(() =>
            {
                StartWithProfile();
                Assert.Single(Host.All<Cheats>());
                Key(KeyCode.KeypadPlus);
                // A single KeypadPlus press leaves the coin quantity at exactly 500.
                Assert.Equal(500, TestGame.Profile.GetCurrency(CurrencyTypes.Coins).Quantity);

                Key(KeyCode.KeypadPeriod);
                // KeypadPeriod achieves every trophy at once, and the pop-up opens to show them.
                Assert.All(TestGame.Profile.TrophiesData, t => Assert.True(t.Achieved));
                Assert.True(PopUp.gameObject.activeSelf);

                // F1 off the map, a level and a round hides every panel.
                Key(KeyCode.F1);
                Assert.False(Find("Cheats/Map Cheats").activeSelf);
            });
        }

        [Fact]
        public void CheatKeysOnTheMapPassTheNextLevelAndThenEverything()
        {
            WithCheats(() =>
            {
                StartWithProfile();
                ToMap();
                Key(KeyCode.F1);
                // On the map, F1 toggles the Map Cheats panel on and then off.
                Assert.True(Find("Cheats/Map Cheats").activeSelf);
                Key(KeyCode.F1);
                Assert.False(Find("Cheats/Map Cheats").activeSelf);

                int loads = 0;
                // Counting sceneLoaded events shows that each pass key reloads the map exactly
                // once.
                UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loads++;
                // Keypad0 passes the next level, 1-1, with 3 stars, and opens 1-2 without passing
                // it.
                Key(KeyCode.Keypad0);
                Host.Step();
                Assert.Equal(1, loads);
                Assert.Equal("Map", Host.ActiveScene);
                LevelData first = TestGame.Profile.GetLevelData(1, 1);
                Assert.True(first.IsPassed);
                Assert.Equal(3, first.StarsCount);
                Assert.True(TestGame.Profile.GetLevelData(1, 2).IsOpen);
                Assert.False(TestGame.Profile.GetLevelData(1, 2).IsPassed);

                // Keypad1 passes everything: every world is open and every level and
                // hidden-objects round is passed, after one more reload.
                Key(KeyCode.Keypad1);
                Host.Step();
                Assert.Equal(2, loads);
                Assert.Equal("Map", Host.ActiveScene);
                Assert.All(TestGame.Profile.WorldsData, w =>
                {
                    Assert.True(w.IsOpen);
                    Assert.All(w.LevelsData, l => Assert.True(l.IsPassed));
                    Assert.All(w.HiddenObjectsData, h => Assert.True(h.IsPassed));
                });
            });
        }

        [Fact]
        public void WorkshopChecksEveryLevelFileTheGamePlays()
        {
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            // Console output goes to a StringWriter to capture the Workshop log, and the finally
            // block restores it even if the start throws.
            Console.SetOut(log);
            try
            {
                // The host is reset and the example scenes are registered before Workshop can
                // start.
                Host.Reset();
                Example.Scenes.Register();
                Host.Start("Workshop");
                Host.Run(0.1f);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Empty(Host.Errors);

            // Of the shipped levels only World 1 Level 4 (overall level 4) has temp effects, and none has resources.
            string expected = string.Concat(new[] { 1, 2, 3, 5, 6, 7, 8, 9, 10, 11, 12 }.Select(i => "Level " + i + " haven't temp effects\n"));
            // Only the lines that start with "Level " are kept, with any CR trimmed so Windows
            // line endings compare equal; eleven levels are expected, and level 4 is the one left
            // out.
            string logged = string.Concat(log.ToString().Split('\n').Where(line => line.StartsWith("Level ")).Select(line => line.TrimEnd('\r') + "\n"));
            Assert.Equal(expected, logged);
        }
    }
}

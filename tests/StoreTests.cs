// Issue 5, job 4: the store (StoreController kept from Loader, opened from the map).
using System;
using System.Linq;
using Solitaire;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test goes through the real map to reach the store, then checks coins and item states on
    /// the current profile.
    /// </summary>
    public class StoreTests
    {
        /// <summary>A profile with coins (and the change), played to the map, the store opened with the map's Store button.</summary>
        private static string OpenStore(int coins, Action<Profile> change = null)
        {
            // Gives a fresh folder with one profile, named "Player".
            string folder = TestGame.StartWithProfile();
            Profile p = TestGame.Profile;
            p.SelectedDialogCharacter = DialogCharacters.Character1;
            p.SetTutorialPagesOnMapStatesWithId(1, true);
            p.SetTutorialPagesOnMapStatesWithId(2, true);
            // The cancel test expects exactly 1000 coins after OpenStore(1000), so the new profile
            // holds no coins before this call.
            p.AddCurrency(CurrencyTypes.Coins, coins);
            // Runs after the coins and before Play, so its settings are already in place when the
            // map and store are built.
            change?.Invoke(p);
            TestGame.Click(TestGame.Find("Title/Play"));
            TestGame.Click(TestGame.Find("Difficulty Window/Apply"));
            TestGame.WaitForScene("Map");
            TestGame.Click(TestGame.Find("Map/Store"));
            // Active uses activeInHierarchy, so a child counts as shown only if its parents are
            // active too.
            Assert.True(Active("Store Window"));
            return folder;
        }

        private static bool Active(string path) => TestGame.Find(path).activeInHierarchy;
        private static string Text(string path) => TestGame.Find(path).GetComponent<TMP_Text>().text;
        private static int Coins => TestGame.Profile.GetCurrency(CurrencyTypes.Coins).Quantity;
        /// <summary>
        /// The local x of the item strip, used to measure how far Next and Previous scroll it.
        /// </summary>
        private static float ContentX => TestGame.Find("Items/Content").transform.localPosition.x;

        /// <summary>
        /// This assumes the Confirm Window opens, so the profile needs enough coins for the item.
        /// </summary>
        private static void Buy(string item)
        {
            TestGame.Click(TestGame.Find(item + "/Buy"));
            TestGame.Click(TestGame.Find("Confirm Window/Yes"));
        }

        [Fact]
        public void BuyASkillItemFromTheMapAndScrollTheItems()
        {
            // Skill 1 must have emerged for Item 1 to be buyable; without that it shows Open In
            // Level, as a later test checks.
            string folder = OpenStore(1000, p => p.SetSkillEmergedStateWitId(1, true));
            Assert.Equal("300", Text("Item 1/Price"));
            Assert.True(Active("Item 1/Buy"));
            Assert.False(Active("Item 1/Purchased"));

            TestGame.Click(TestGame.Find("Item 1/Buy"));
            Assert.True(Active("Confirm Window"));
            Assert.Equal("Buy this item for 300 coins?", Text("Confirm Window/Text"));
            TestGame.Click(TestGame.Find("Confirm Window/Yes"));
            Assert.False(Active("Confirm Window"));
            // 1000 − 300 = 700.
            Assert.Equal(700, Coins);
            Assert.True(TestGame.Profile.GetItemStateWithId(1).Achieved);
            Assert.False(Active("Item 1/Buy"));
            Assert.True(Active("Item 1/Purchased"));
            // The profile already holds 700, but the coins label shows it only after this short
            // run.
            Host.Run(0.1f);
            Assert.Equal("700", Text("Coins/Quantity"));

            // Next and Previous move the item strip one item at a time, and stop at its ends.
            float start = ContentX;
            TestGame.Click(TestGame.Find("Store Window/Next"));
            Host.Run(0.5f);
            Assert.Equal(start - 300, ContentX, 1);
            // The five Next clicks would come to 1500 in all, but the strip stops at 900, three
            // steps of 300.
            for (int i = 0; i < 4; i++) TestGame.Click(TestGame.Find("Store Window/Next"));
            Host.Run(0.5f);
            Assert.Equal(start - 900, ContentX, 1);
            TestGame.Click(TestGame.Find("Store Window/Previous"));
            Host.Run(0.5f);
            // One Previous from the end goes back one step, to 600.
            Assert.Equal(start - 600, ContentX, 1);

            TestGame.Click(TestGame.Find("Store Window/Close"));
            Assert.False(Active("Store Window"));
            TestGame.NoNewExceptions();

            // A restart on the same folder loads the saved profile, so the purchase and the coins
            // outlast the session.
            TestGame.StartToTitle(folder);
            Assert.Equal(700, Coins);
            Assert.True(TestGame.Profile.GetItemStateWithId(1).Achieved);
        }

        [Fact]
        public void TooFewCoinsOpenTheNoCoinsWindowInstead()
        {
            // Item 0 costs 200 (1000 becomes 800 in the next test), so 100 coins are too few.
            OpenStore(100);
            TestGame.Click(TestGame.Find("Item 0/Buy"));
            Assert.True(Active("No Coins Window"));
            Assert.False(Active("Confirm Window"));
            Assert.Equal(100, Coins);
            Assert.False(TestGame.Profile.GetItemStateWithId(0).Achieved);
            TestGame.Click(TestGame.Find("No Coins Window/Close"));
            Assert.False(Active("No Coins Window"));
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void CancelChangesNothingThenTheDeckCounterItemIsBought()
        {
            OpenStore(1000);
            TestGame.Click(TestGame.Find("Item 0/Buy"));
            TestGame.Click(TestGame.Find("Confirm Window/No"));
            Assert.False(Active("Confirm Window"));
            Assert.Equal(1000, Coins);
            Assert.False(TestGame.Profile.GetItemStateWithId(0).Achieved);
            Assert.True(Active("Item 0/Buy"));
            Assert.False(Active("Item 0/Open In Level"));

            Buy("Item 0");
            Assert.Equal(800, Coins);
            Assert.True(TestGame.Profile.GetItemStateWithId(0).Achieved);
            Assert.True(Active("Item 0/Purchased"));
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void JokersGoIntoTheCollectedWildCardsAtMostFour()
        {
            OpenStore(1000);
            Assert.False(Active("Item -1/Purchased"));
            Assert.False(Active("Item -1/Open In Level"));
            // Each joker costs 150: 1000 − 4 × 150 = 400.
            for (int i = 0; i < 4; i++) Buy("Item -1");
            Assert.Equal(400, Coins);
            Assert.Equal(4, TestGame.Profile.CollectedWildCards.Count);
            Assert.All(TestGame.Profile.CollectedWildCards, c => Assert.True(c.Value == CardValues.Joker && c.IsWildCard && c.IsPlayable));
            // After the fourth joker the Buy button stops being interactable, so the click below
            // opens nothing and spends nothing.
            Assert.False(TestGame.Find("Item -1/Buy").GetComponent<Button>().interactable);

            TestGame.Click(TestGame.Find("Item -1/Buy"));
            Assert.False(Active("Confirm Window"));
            Assert.Equal(4, TestGame.Profile.CollectedWildCards.Count);
            Assert.Equal(400, Coins);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void AnItemNotYetAvailableShowsItsLevelAndNoBuy()
        {
            // Skill 2 has emerged, but level 2 is not open on a new profile, so the item shows its
            // level instead of Buy.
            OpenStore(1000, p => p.SetSkillEmergedStateWitId(2, true));
            Assert.True(Active("Item 2/Open In Level"));
            Assert.Equal("Opens in level 2", Text("Item 2/Open In Level"));
            Assert.False(Active("Item 2/Buy"));
            Assert.False(Active("Item 2/Purchased"));
            // Level 1 is open, but skill 1 has not emerged yet.
            Assert.True(Active("Item 1/Open In Level"));
            Assert.False(Active("Item 1/Buy"));
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void ASkillItemBoughtWhileTheSkillCoolsDownLeavesItsCount()
        {
            OpenStore(1000, p =>
            {
                p.SetSkillEmergedStateWitId(2, true);
                // This opens level 2, which makes Item 2 buyable at 300 coins (1000 becomes 700).
                p.GetLevelData(1, 2).IsOpen = true;
                p.SetCurrentSkillCooldownTimeWithId(2, 3);
            });
            Buy("Item 2");
            Assert.Equal(700, Coins);
            Assert.True(TestGame.Profile.GetItemStateWithId(2).Achieved);
            // The bought item leaves the skill's count at 1, though its cooldown was set to 3.
            Assert.Equal(1, TestGame.Profile.GetCurrentSkillCountWithId(2));
            TestGame.NoNewExceptions();
        }
    }
}

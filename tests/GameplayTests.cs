// The card game (issue 4): a level dealt and played, undo, wild cards, finishing a level and the
// pause window, each through the Gameplay scene; then the rules they rest on. Issue 12: the
// tutorials inside a level, played through by clicking, and the combo multiplier. The deal gives
// random values, so a test that needs a card to fit (or not) sets that card's value first, as a
// fixed shuffle would.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Solitaire;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests play Gameplay scene levels by clicking through TestGame and read the outcome from the
    /// controller, the scene objects and the profile.
    /// </summary>
    public class GameplayTests
    {
        private static GameplayController C => GameplayController.Instance;
        private static List<GameplayCard> Field => C.CardsOnThePlayingField;
        private static GameplayCard Wild => Field.First(c => c.IsWildCard);
        /// <summary>
        /// Undo is read as a Button so tests can check whether it is interactable.
        /// </summary>
        private static Button Undo => TestGame.Find("Gameplay/Undo").GetComponent<Button>();
        private static GameObject FinishWindow => TestGame.Find("Gameplay/Finish Window");
        private static GameObject PauseWindow => TestGame.Find("Gameplay/Pause Window");
        private static string Text(string path) => TestGame.Find(path).GetComponent<TMP_Text>().text;

        /// <summary>
        /// The returned folder is passed to StartToTitle to restart the game on the same saved
        /// data.
        /// </summary>
        private static string Play(int world, int level, System.Action<Profile> change = null) => TestGame.PlayLevel(world, level, change);

        /// <summary>Lets the level's scene load again (Restart, Next level) and its cards be dealt.</summary>
        private static void WaitForReload(GameplayController old)
        {
            // ReferenceEquals compares identity, not Unity's ==, and waits until a new controller
            // replaces the old one.
            Assert.True(Host.RunUntil(() => !ReferenceEquals(old, GameplayController.Instance), 5f));
            TestGame.WaitForDeal();
        }

        /// <summary>
        /// A face angle of 0 means face up and 180 means face down, rounded to whole degrees.
        /// </summary>
        private static float Face(GameplayCard card) => System.MathF.Round(card.MainElementsObject.transform.localEulerAngles.y);

        /// <summary>
        /// The local position as a Vector2, to compare with the level file's positions.
        /// </summary>
        private static Vector2 At(GameplayCard card) => card.transform.localPosition;

        /// <summary>An uncovered card that alone covers another one.</summary>
        private static GameplayCard SoleCover() => Field.First(c => c.IsActive && !c.IsWildCard && c.BottomLyingCards.Any(b => b.TopLyingCards.Count == 1));

        /// <summary>
        /// Each card is written as suit, value, position, active flag, face and deck flag. This
        /// makes equal strings mean equal card states.
        /// </summary>
        private static string Cards(IEnumerable<GameplayCard> cards) => string.Join("; ", cards.Select(c => c.Suit + " " + c.Value + " " + At(c) + " " + c.IsActive + " " + Face(c) + " " + c.IsInDeck));

        /// <summary>
        /// The deck, field, collection and wild deck are joined in that order, so a card in the
        /// wrong pile also changes the string.
        /// </summary>
        private static string Snapshot() => string.Join(" | ", Cards(C.CardsInDeck), Cards(Field), Cards(C.CardsInCollection), Cards(C.CardsInWildDeck));

        [Fact]
        public void ALevelIsDealtAndAFittingUncoveredCardIsCollected()
        {
            Play(1, 1);
            Assert.Equal(1, C.CurrentLevel);
            // The field is dealt at the level file's positions and in its order.
            Assert.Equal(C.Level.CardsStates.Select(s => (Vector2)s.Position), Field.Select(At));
            Assert.Equal(7, C.CardsInDeck.Count);
            Assert.Equal("7", Text("Gameplay/Cards Counter"));
            // The pile starts with one face-up card, and its value is the current one.
            GameplayCard pile = C.CardsInCollection[0];
            Assert.Equal(0f, Face(pile));
            Assert.Equal(pile.Value, C.CurrentCardValue);
            // Layer 0 cards start covered and face down.
            Assert.All(Field.Where(c => c.Layer == 0), c => Assert.False(c.IsActive));
            Assert.All(Field.Where(c => c.Layer == 0), c => Assert.Equal(180f, Face(c)));

            GameplayCard card = SoleCover();
            // `covered` has `card` as its only cover, so taking `card` uncovers it.
            GameplayCard covered = card.BottomLyingCards.First(b => b.TopLyingCards.Count == 1);
            GameplayCard wrong = Field.First(c => c.IsActive && !c.IsWildCard && c != card);
            // Two ranks above the pile does not fit, while `covered` fits but is covered. Neither
            // click moves a card or pays coins.
            wrong.Value = TestGame.NextRank(TestGame.NextRank(C.CurrentCardValue));
            covered.Value = TestGame.NextRank(C.CurrentCardValue);
            TestGame.Click(wrong.gameObject);
            TestGame.Click(covered.gameObject);
            Assert.Contains(wrong, Field);
            Assert.Contains(covered, Field);
            Assert.Equal(0, C.Currencies[0].Quantity);

            // Once its value is set to fit, `card` is collected.
            card.Value = TestGame.NextRank(C.CurrentCardValue);
            TestGame.Click(card.gameObject);
            Host.Run(1f);
            Assert.DoesNotContain(card, Field);
            Assert.Same(card, C.CardsInCollection.Last());
            Assert.Equal((Vector2)C.CollectedCardPosition, At(card));
            Assert.Equal(card.Value, C.CurrentCardValue);
            // The take starts a combo of 1 and pays 5 coins.
            Assert.Equal(1, C.ComboCollected);
            Assert.Equal(5, C.Currencies[0].Quantity);
            Assert.Equal("5", Text("Gameplay/Coins/Quantity"));
            // With its only cover gone, `covered` becomes active and turns face up.
            Assert.True(covered.IsActive);
            Assert.Equal(0f, Face(covered));

            GameplayCard top = C.CardsInDeck.Last();
            // Clicking the deck's first card draws its last card, which is the top. Drawing resets
            // the combo to 0.
            TestGame.Click(C.CardsInDeck[0].gameObject);
            Host.Run(1f);
            Assert.Same(top, C.CardsInCollection.Last());
            Assert.Equal(6, C.CardsInDeck.Count);
            Assert.Equal(top.Value, C.CurrentCardValue);
            Assert.Equal(0f, Face(top));
            Assert.Equal(0, C.ComboCollected);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void InCasualModeTheDeckHasFiveCardsMoreAllWithinTheDeck()
        {
            Play(1, 1, p => p.DifficultyMode = DifficultyModeTypes.Casual);
            // Casual mode gives the deck 7 + 5 = 12 cards, each placed within the deck's width.
            Assert.Equal(12, C.CardsInDeck.Count);
            Assert.All(C.CardsInDeck, c => Assert.InRange(At(c).x, C.DeckCardPosition.x, C.DeckCardPosition.x + C.DeckSize.x));
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void UndoPutsEveryCardBackAsItWasBeforeTheMove()
        {
            Play(1, 1);
            // At the start there is no move to undo.
            Assert.False(Undo.interactable);
            GameplayCard card = SoleCover();
            card.Value = TestGame.NextRank(C.CurrentCardValue);
            CardValues current = C.CurrentCardValue;
            string before = Snapshot();

            TestGame.Click(card.gameObject);
            Host.Run(1f);
            Assert.True(Undo.interactable);
            Assert.NotEqual(before, Snapshot());

            TestGame.Click(Undo.gameObject);
            Host.Run(0.5f);
            Assert.Equal(before, Snapshot());
            Assert.Equal(current, C.CurrentCardValue);
            Assert.Equal(0, C.ComboCollected);
            // Level 1-1 still has 16 cards in all: 7 in the deck, 1 on the pile and 8 on the
            // field, the wild card among them.
            Assert.Equal(16, C.Cards.Count);
            // With the one move undone, undo is off again.
            Assert.False(Undo.interactable);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void AWildCardGoesToTheWildDeckAndIsPlayedFromThere()
        {
            Play(1, 1);
            GameplayCard wild = Wild;
            TestGame.Click(wild.gameObject);
            Host.Run(1f);
            // Clicking a field wild card moves it to the wild deck and doesn't change the combo.
            Assert.Equal(new[] { wild }, C.CardsInWildDeck);
            Assert.DoesNotContain(wild, Field);
            Assert.Equal((Vector2)C.CollectedWildCardPosition, At(wild));
            Assert.Equal(0, C.ComboCollected);
            // The profile keeps the wild card, counts it for level 1-1 and writes that count to
            // the Profiles file. The file is matched case-insensitively.
            Assert.True(TestGame.Profile.CollectedWildCards.Single().IsWildCard);
            Assert.Equal(1, TestGame.Profile.GetCollectedWildCardsInLevelsCount(1, 1));
            Assert.Contains("\"wildCardsCollectedCount\":1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Profiles")), System.StringComparison.OrdinalIgnoreCase);

            // Clicking the wild card in the wild deck plays it to the pile. It leaves the profile,
            // makes the current value Joker and starts a combo of 1.
            TestGame.Click(wild.gameObject);
            Host.Run(1f);
            Assert.Same(wild, C.CardsInCollection.Last());
            Assert.Empty(C.CardsInWildDeck);
            Assert.Empty(TestGame.Profile.CollectedWildCards);
            Assert.Equal(CardValues.Joker, C.CurrentCardValue);
            Assert.Equal(1, C.ComboCollected);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void WithFourWildCardsKeptAWildCardIsCollectedAtOnce()
        {
            GameplayCardState joker = new GameplayCardState(Vector3.zero, Quaternion.identity, Quaternion.identity, CardSuits.Clubs, CardValues.Joker, false, true, true, 0, CardEffects.Blank, 0);
            // Four copies of a Joker card state are put in the profile, so the level starts with
            // four cards in the wild deck.
            Play(1, 1, p => { for (int i = 0; i < 4; i++) p.AddWildCardToCollectedWildCards(new GameplayCardState(joker)); });
            Assert.Equal(4, C.CardsInWildDeck.Count);

            GameplayCard wild = Wild;
            // With four already kept, the wild card goes straight to the pile and the wild deck
            // stays at four.
            TestGame.Click(wild.gameObject);
            Host.Run(1f);
            Assert.Same(wild, C.CardsInCollection.Last());
            Assert.Equal(4, C.CardsInWildDeck.Count);
            Assert.Equal(4, TestGame.Profile.CollectedWildCards.Count);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void AnEmptiedFieldTurnsTheDeckIntoCoinsAndCompletesTheLevel()
        {
            Play(1, 1);
            // The profile's coin total from before this level is read for the Finish window's
            // total.
            int coinsBefore = TestGame.Profile.GetCurrency(CurrencyTypes.Coins).Quantity;
            // The wild card goes to the wild deck, leaving 7 field cards.
            TestGame.Click(Wild.gameObject);
            // The field in an order it can be taken in, each card one rank above the one before.
            List<GameplayCard> order = Field.OrderByDescending(c => c.Layer).ToList();
            CardValues value = C.CurrentCardValue;
            foreach (GameplayCard card in order)
            {
                value = TestGame.NextRank(value);
                card.Value = value;
            }
            // Each click collects its card at once, without running time between clicks.
            foreach (GameplayCard card in order) TestGame.Click(card.gameObject);
            Assert.Empty(Field);
            Assert.True(Host.RunUntil(() => FinishWindow.activeSelf, 10f));
            // The leftover deck cards are moved to the pile's position as they turn into coins.
            Assert.All(C.CardsInDeck, c => Assert.Equal((Vector2)C.CollectedCardPosition, At(c)));

            // 7 cards taken and 7 deck cards turned into coins, 5 each, times 1 + (7 - 3) / 10.
            Assert.Equal(98, C.Currencies[0].Quantity);
            Assert.Equal("98", Text("Finish Window/Coins"));
            // All 7 cards were taken in one run, so the best combo is 7.
            Assert.Equal("7", Text("Finish Window/Best Combo"));
            Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d$"), Text("Finish Window/Time"));
            Assert.Equal((coinsBefore + 98).ToString(), Text("Finish Window/Total Coins"));
            // 2.5 seconds let the stars show. With no card left, all three are given and level 1-2
            // opens.
            Host.Run(2.5f);
            Assert.All(C.StarsObjects, s => Assert.True(s.activeSelf));
            LevelData level = TestGame.Profile.GetLevelData(1, 1);
            Assert.True(level.IsPassed);
            Assert.Equal(3, level.StarsCount);
            Assert.True(TestGame.Profile.GetLevelData(1, 2).IsOpen);
            Assert.Equal(coinsBefore + 98, TestGame.Profile.GetCurrency(CurrencyTypes.Coins).Quantity);

            GameplayController old = C;
            // Next Level reloads the scene on level 2, which deals 13 field cards.
            TestGame.Click(TestGame.Find("Finish Window/Next Level"));
            WaitForReload(old);
            Assert.Equal(2, C.CurrentLevel);
            Assert.Equal(13, Field.Count);
            TestGame.NoNewExceptions();
        }

        [Theory]
        [InlineData(7, 0)]
        [InlineData(2, 1)]
        [InlineData(1, 2)]
        public void WithNoMoveLeftTheCompleteButtonGivesStarsByTheCardsLeft(int left, int stars)
        {
            Play(1, 1);
            // The wild card goes to the wild deck. Field Tens never fit the drawn Sevens, and a
            // Seven doesn't fit a Seven.
            TestGame.Click(Wild.gameObject);
            foreach (GameplayCard card in Field) card.Value = CardValues.Ten;
            foreach (GameplayCard card in C.CardsInDeck) card.Value = CardValues.Seven;
            if (left < 7)
            {
                // RemoveRandomCards takes 7 - left cards from the field, and 2 seconds let them
                // go.
                C.RemoveRandomCards(7 - left);
                Host.Run(2f);
            }
            Assert.Equal(left, Field.Count);
            while (C.CardsInDeck.Count > 0)
            {
                // The Complete button stays hidden until the last deck card is drawn.
                Assert.False(C.CompleteLevelButtonObject.activeSelf);
                TestGame.Click(C.CardsInDeck.Last().gameObject);
            }
            Host.Run(0.5f);
            Assert.True(C.CompleteLevelButtonObject.activeSelf);

            TestGame.Click(C.CompleteLevelButtonObject);
            // Clicking Complete opens the Finish window at once.
            Assert.True(FinishWindow.activeSelf);
            Host.Run(2.5f);
            // Cards left give the stars: 7 left gives 0, 2 gives 1 and 1 gives 2, both on screen
            // and in the profile.
            Assert.Equal(stars, C.StarsObjects.Count(s => s.activeSelf));
            Assert.Equal(stars, TestGame.Profile.GetLevelData(1, 1).StarsCount);
            // A best combo under the minimal size scales the coins below one: 1 + (0 - 3) / 10.
            Assert.Equal(System.Convert.ToInt32(5 * (7 - left) * 0.7f), C.Currencies[0].Quantity);

            GameplayController old = C;
            // Restart reloads the same level, and the profile's current level stays 1.
            TestGame.Click(TestGame.Find("Finish Window/Restart"));
            WaitForReload(old);
            Assert.Equal(1, C.CurrentLevel);
            Assert.Equal(1, TestGame.Profile.CurrentLevel);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void EscapeOpensThePauseWindowWhoseOptionsAreSaved()
        {
            string folder = Play(1, 1);
            TestGame.Key(KeyCode.Escape);
            Assert.True(PauseWindow.activeSelf);
            Assert.True(TestGame.Find("Pause Window/Shirt 1/Border").activeSelf);
            // While paused, a deck click draws nothing, so the deck stays at 7.
            TestGame.Click(C.CardsInDeck.Last().gameObject);
            Assert.Equal(7, C.CardsInDeck.Count);

            TestGame.Click(TestGame.Find("Pause Window/Shirt 2"));
            TestGame.Click(TestGame.Find("Pause Window/Suit 3"));
            C.MusicSlider.value = 0.3f;
            TestGame.Click(TestGame.Find("Pause Window/Fullscreen Toggle"));
            TestGame.Click(TestGame.Find("Pause Window/Advanced"));
            Assert.True(TestGame.Find("Pause Window/Shirt 2/Border").activeSelf);
            // The chosen shirt is applied to the field cards at once.
            Assert.Equal("Shirt 2", Field[0].ShirtSpriteRenderer.sprite.name);

            TestGame.Click(TestGame.Find("Pause Window/Continue"));
            Assert.False(PauseWindow.activeSelf);
            // After Continue the deck draws again, from 7 to 6.
            TestGame.Click(C.CardsInDeck.Last().gameObject);
            Assert.Equal(6, C.CardsInDeck.Count);
            TestGame.NoNewExceptions();

            // Restarting from the same folder reads the profile back, so every option chosen in
            // the pause window was saved.
            TestGame.StartToTitle(folder);
            Assert.Equal(2, TestGame.Profile.SelectedShirtIndex);
            Assert.Equal(3, TestGame.Profile.SelectedSuitIndex);
            Assert.Equal(0.3f, TestGame.Profile.MusicVolumeValue, 3);
            Assert.False(TestGame.Profile.IsFullScreenEnable);
            Assert.False(Screen.fullScreen);
            Assert.Equal(DifficultyModeTypes.Advanced, TestGame.Profile.DifficultyMode);
        }

        [Fact]
        public void ACardFitsOneRankAboveOrBelowWithAceAndKingAdjoiningAndAWildCardAlways()
        {
            Play(1, 1);
            GameplayCard card = Field.First(c => !c.IsWildCard);
            (CardValues current, CardValues value, bool fits)[] cases =
            {
                (CardValues.Five, CardValues.Six, true), (CardValues.Five, CardValues.Four, true),
                (CardValues.Five, CardValues.Five, false), (CardValues.Five, CardValues.Seven, false),
                (CardValues.Ace, CardValues.King, true), (CardValues.King, CardValues.Ace, true),
                (CardValues.Queen, CardValues.Ace, false), (CardValues.Joker, CardValues.Nine, true),
            };
            foreach (var (current, value, fits) in cases)
            {
                // The pile value and the card value are set directly and CanBeCollected is called
                // without a click. For example, Ace and King adjoin both ways, a Queen before an
                // Ace doesn't fit, and a Joker on the pile takes any card.
                C.CurrentCardValue = current;
                card.Value = value;
                Assert.True(fits == C.CanBeCollected(card), current + " then " + value);
            }
            C.CurrentCardValue = CardValues.Two;
            // A wild card fits even a Two on the pile.
            Assert.True(C.CanBeCollected(Wild));
        }

        [Fact]
        public void WorldOneLevelOneIsPlayedThroughItsTutorial()
        {
            TestGame.PlayLevel(1, 1, keepTutorial: true);
            Assert.Equal("Collect a card one rank above or below the card on the pile.", Text("Tutorial Page 1/Step 1/Text"));
            // The level's static Seven is the card the tutorial points to.
            GameplayCard seven = Field.Single(c => c.IsStatic && c.Value == CardValues.Seven);
            GameplayCard other = Field.First(c => c.IsActive && !c.IsWildCard && c != seven);
            // As a Five, `other` can't fit the Six drawn next.
            other.Value = CardValues.Five;
            TestGame.Click(TestGame.Find("Tutorial Page 1/Step 1/Next"));
            Host.Step();

            // A Six is drawn for the pile, which the level's Seven fits: only the Seven is let through.
            Assert.Equal("Click this card to collect it.", Text("Tutorial Page 1/Step 2/Text"));
            Assert.Equal(CardValues.Six, C.CurrentCardValue);
            Assert.Equal(6, C.CardsInDeck.Count);
            Assert.True(seven.ArrowObject.activeSelf);
            Assert.False(other.ArrowObject.activeSelf);
            // During step 2 both the other card and the deck ignore clicks, so the deck stays at
            // 6.
            TestGame.Click(other.gameObject);
            Assert.Contains(other, Field);
            TestGame.Click(C.CardsInDeck.Last().gameObject);
            Assert.Equal(6, C.CardsInDeck.Count);
            TestGame.Click(seven.gameObject);
            Host.Step();
            Assert.Same(seven, C.CardsInCollection.Last());
            Assert.False(seven.ArrowObject.activeSelf);

            Assert.Equal("No move? Click the deck to draw a card.", Text("Tutorial Page 1/Step 3/Text"));
            // The trophy is given only when the last step's Next is clicked, which also closes the
            // tutorial.
            Assert.False(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Achieved);
            TestGame.Click(TestGame.Find("Tutorial Page 1/Step 3/Next"));
            Assert.False(TestGame.Find("Tutorial Page 1").activeInHierarchy);
            Assert.True(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Achieved);
            // After the tutorial the deck draws normally, from 6 to 5.
            TestGame.Click(C.CardsInDeck.Last().gameObject);
            Host.Run(1f);
            Assert.Equal(5, C.CardsInDeck.Count);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void TheWildCardTutorialLetsTheWildCardThroughAndMovesOnWithUndo()
        {
            TestGame.PlayLevel(1, 2, keepTutorial: true);
            GameplayCard wild = Wild;
            Assert.Equal("A wild card fits any card.", Text("Tutorial Page 2/Step 1/Text"));
            Assert.True(wild.ArrowObject.activeSelf);
            TestGame.Click(TestGame.Find("Tutorial Page 2/Step 1/Next"));
            TestGame.Click(wild.gameObject);
            Host.Step();
            // Collecting the wild card moves the tutorial past step 2 to step 3.
            Assert.Equal(new[] { wild }, C.CardsInWildDeck);
            Assert.False(wild.ArrowObject.activeSelf);

            Assert.Equal("Use Undo to take back a move.", Text("Tutorial Page 2/Step 3/Text"));
            // Undo ends the tutorial and puts the wild card back on the field.
            TestGame.Click(Undo.gameObject);
            Assert.False(TestGame.Find("Tutorial Page 2").activeInHierarchy);
            Assert.Empty(C.CardsInWildDeck);
            Assert.Contains(Field, c => c.IsWildCard);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void AnEndedComboShowsTheMultiplierItGivesTheCoins()
        {
            TestGame.PlayLevel(2, 4);
            // The multiplier reads 1.0 before any combo.
            Assert.Equal("1.0", Text("Gameplay/Combo Multiplier"));
            foreach (int combo in new[] { 7, 8 })
            {
                for (int i = 0; i < combo; i++)
                {
                    GameplayCard card = Field.First(c => c.IsActive && !c.IsWildCard);
                    card.Value = TestGame.NextRank(C.CurrentCardValue);
                    TestGame.Click(card.gameObject);
                }
                Assert.Equal(combo, C.ComboCollected);
                // Drawing from the deck ends the combo.
                TestGame.Click(C.CardsInDeck.Last().gameObject);
                Host.Run(1f);
                // The multiplier is 1 + (combo - 3) / 10: 7 gives 1.4 and 8 gives 1.5.
                Assert.Equal(combo == 7 ? "1.4" : "1.5", Text("Gameplay/Combo Multiplier"));
            }
            TestGame.NoNewExceptions();
        }
    }
}

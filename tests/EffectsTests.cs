// Issue 5, jobs 1-3: card effects (World 1 Level 3), temp effects (World 1 Level 4) and the four
// skills, through the Gameplay scene; then the rules they rest on. The deal gives random values, so a
// test that needs a card to fit sets its value (and suit) first, as a fixed shuffle would.
using System.Collections.Generic;
using System.Linq;
using Solitaire;
using TMPro;
using UnityEngine;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests drive the Gameplay scene through TestGame and Host, then read results from the live
    /// GameplayController and the test profile. The helpers below assume a level has already been
    /// dealt.
    /// </summary>
    public class EffectsTests
    {
        /// <summary>
        /// The property is read again on each access, so after a scene reload it returns the new
        /// controller. Objects taken from the old scene have to be looked up again, as the test
        /// does with Skill(1) after loading level 2.
        /// </summary>
        private static GameplayController C => GameplayController.Instance;
        private static List<GameplayCard> Field => C.CardsOnThePlayingField;
        /// <summary>
        /// Skill uses and cooldowns are read from this profile rather than from the skill's UI.
        /// </summary>
        private static Profile P => TestGame.Profile;

        /// <summary>Comes to the level (opened) as the map does and waits for the deal; returns the
        /// field cards in the level file's order.</summary>
        private static GameplayCard[] Play(int world, int level, System.Action<Profile> change = null)
        {
            // The callback edits the profile before the level loads. SetLevelData with true opens
            // the level, and the caller's change runs after that, so it can open more levels or
            // emerge skills.
            TestGame.PlayLevel(world, level, p =>
            {
                p.SetLevelData(world, level, true, 0, false);
                change?.Invoke(p);
            });
            // ToArray keeps the level file's order, so indexes such as l[6] still point to the
            // same card after taken cards leave Field.
            return Field.ToArray();
        }

        /// <summary>Clicks a field card made to fit the current card (or given a value) and lets it fly.</summary>
        private static void Take(GameplayCard card, CardSuits? suit = null, CardValues? value = null)
        {
            // The suit changes only when one is given. The red and black stamps count by colour,
            // so tests pick the suit to steer them.
            if (suit != null) card.Suit = suit.Value;
            // With no value given, the card gets the rank after the pile's, which makes it fit.
            // The king stamp test passes Jack, Queen and King instead.
            card.Value = value ?? TestGame.NextRank(C.CurrentCardValue);
            TestGame.Click(card.gameObject);
            // One second of host time lets the card fly before the next assertion reads the piles.
            Host.Run(1f);
        }

        /// <summary>
        /// The card picked is uncovered, not wild and carries no effect, so taking it never trips a
        /// stamp, block or counter. It only moves the combo and the skill cooldowns.
        /// </summary>
        private static void TakeAny() => Take(Field.First(c => c.IsActive && !c.IsWildCard && c.Effect == null));

        /// <summary>
        /// Single fails the test unless exactly one wild card is on the field.
        /// </summary>
        private static GameplayCard Wild => Field.Single(c => c.IsWildCard);

        /// <summary>Takes every other field card, made to fit, the wild card to the wild deck.</summary>
        private static void TakeAllBut(GameplayCard kept)
        {
            while (Field.Any(c => c.IsActive && c != kept)) Take(Field.First(c => c.IsActive && c != kept));
        }

        /// <summary>The number the card's effect shows, null when it shows none.</summary>
        private static string Shown(GameplayCard card)
        {
            // The front and back texts must match. A text object that isn't active counts as
            // showing nothing, as with Block and KingStamp.
            TMP_Text text = card.CardEffect.CardEffectParameterFrontText;
            Assert.Equal(text.text, card.CardEffect.CardEffectParameterBackText.text);
            return text.gameObject.activeSelf ? text.text : null;
        }

        private static void AssertEffect(GameplayCard card, CardEffects effect, string shown)
        {
            // The check covers the effect type, its object being visible, its registration in the
            // controller's Effects list for that effect, and the number it shows.
            Assert.Equal(effect, card.Effect.Effect);
            Assert.True(card.CardEffect.gameObject.activeInHierarchy);
            Assert.Contains(card.Effect, C.Effects[effect]);
            Assert.Equal(shown, Shown(card));
        }

        private static void AssertFallen(GameplayCard card, CardEffects effect)
        {
            // The effect counts as fallen whether its key was removed from Effects or its list was
            // emptied. This only holds on a level with a single card of that effect.
            Assert.Null(card.Effect);
            Assert.False(card.CardEffect.gameObject.activeSelf);
            Assert.True(!C.Effects.ContainsKey(effect) || C.Effects[effect].Count == 0);
        }

        /// <summary>
        /// Skills are found by the object name "Skill " followed by the id.
        /// </summary>
        private static GameplaySkill Skill(int id) => TestGame.Find("Skill " + id).GetComponent<GameplaySkill>();
        private static int Uses(int id) => P.GetCurrentSkillCountWithId(id);
        private static int Cooldown(int id) => P.GetCurrentSkillCooldonwTimeWithId(id);

        /// <summary>Clicks the skill and lets its use animation run its effect.</summary>
        private static void Use(int id)
        {
            // Half a second lets the use animation apply the effect. The shuffle's UI blocker is
            // still up after this.
            TestGame.Click(Skill(id).gameObject);
            Host.Run(0.5f);
        }

        [Fact]
        public void ALevelsCardEffectsShowAndFallAsCardsAreTaken()
        {
            // On World 1 Level 3, field cards 6 to 11 and 14 carry the effects checked below, with
            // their starting numbers.
            GameplayCard[] l = Play(1, 3);
            AssertEffect(l[6], CardEffects.RedStamp, "2");
            AssertEffect(l[7], CardEffects.KingChain, "3");
            AssertEffect(l[8], CardEffects.Block, null);
            AssertEffect(l[9], CardEffects.BlackStamp, "2");
            AssertEffect(l[10], CardEffects.KingStamp, null);
            // The king stamp starts with six marks. A later test shows two of them go for each
            // face card taken.
            Assert.Equal(6, l[10].CardEffect.ExtraImagesObjects.Count(m => m.activeSelf));
            AssertEffect(l[11], CardEffects.AddingCard, "2");
            AssertEffect(l[14], CardEffects.RemovingCard, "3");
            // The deck count is kept to show that the adding counter adds nothing when its own
            // card is taken.
            int deck = C.CardsInDeck.Count;

            // A red card counts the red stamp, the chain shows what the combo still lacks, the
            // counters count every card taken; the black stamp waits for a black one.
            Take(l[13], CardSuits.Hearts);
            // After one red card: red stamp 2 to 1, chain 3 to 2, black stamp stays 2, adding 2 to
            // 1, removing 3 to 2.
            Assert.Equal(new[] { "1", "2", "2", "1", "2" }, new[] { l[6], l[7], l[9], l[11], l[14] }.Select(Shown));

            // The adding counter's own card takes its counter with it; the red stamp falls at zero.
            Take(l[11], CardSuits.Diamonds);
            // The adding counter stood at 1, but its card left with it, and the deck stays the
            // same size.
            AssertFallen(l[11], CardEffects.AddingCard);
            Assert.Equal(deck, C.CardsInDeck.Count);
            // Diamonds is the second red card, so the red stamp goes from 1 to 0 and falls. Its
            // card stays on the field, now free.
            AssertFallen(l[6], CardEffects.RedStamp);
            Assert.True(l[6].IsActive);
            // Chain 2 to 1 and removing 2 to 1.
            Assert.Equal("1", Shown(l[7]));
            Assert.Equal("1", Shown(l[14]));

            // The third card: the removing counter takes the deck's top card, the chain breaks.
            GameplayCard top = C.CardsInDeck.Last();
            Take(l[6]);
            // Nothing holds the freed red-stamp card, so it reaches the pile.
            Assert.Same(l[6], C.CardsInCollection.Last());
            AssertFallen(l[14], CardEffects.RemovingCard);
            // The removing counter reached 0 on this third take and took the deck's top card.
            Assert.Equal(deck - 1, C.CardsInDeck.Count);
            // The comparison uses == with null rather than Assert.Null, so Unity's equality
            // reports the removed deck card as gone.
            Assert.True(top == null);
            AssertFallen(l[7], CardEffects.KingChain);

            // The block holds its uncovered card; the card whose chain broke is taken.
            Take(l[12]);
            // l[12] is the level's wild card, so taking it sends it to the wild deck.
            Assert.Contains(l[12], C.CardsInWildDeck);
            Assert.True(l[8].IsActive);
            // l[8] is uncovered and made to fit, yet the block keeps it on the field with its
            // effect.
            Take(l[8]);
            Assert.Contains(l[8], Field);
            AssertEffect(l[8], CardEffects.Block, null);
            // Once its chain fell, l[7] fits normally and is collected.
            Take(l[7]);
            Assert.Same(l[7], C.CardsInCollection.Last());
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void TheAddingCounterPutsACardOnTheDeckAndTheBlackStampFreesItsCard()
        {
            GameplayCard[] l = Play(1, 3);
            int deck = C.CardsInDeck.Count;
            // Spades is black, so only the black stamp counts it down, from 2 to 1.
            Take(l[13], CardSuits.Spades);
            Assert.Equal("1", Shown(l[9]));
            // Clubs is the second black card, and l[14] is the removing counter's own card, so
            // that counter leaves with it.
            Take(l[14], CardSuits.Clubs);
            AssertFallen(l[14], CardEffects.RemovingCard);
            AssertFallen(l[11], CardEffects.AddingCard);
            // The adding counter went 2 to 1 to 0 over these two takes and put one card on the
            // deck.
            Assert.Equal(deck + 1, C.CardsInDeck.Count);
            // The added card is the deck's last, drawn-next card, and it lies face down at 180
            // degrees.
            GameplayCard added = C.CardsInDeck.Last();
            Assert.True(added.IsInDeck);
            Assert.Equal(180f, System.MathF.Round(added.MainElementsObject.transform.localEulerAngles.y));

            // Two black cards brought the black stamp from 2 to 0, freeing l[9].
            AssertFallen(l[9], CardEffects.BlackStamp);
            Assert.True(l[9].IsActive);
            Take(l[9]);
            Assert.Same(l[9], C.CardsInCollection.Last());

            // Clicking the deck draws its last card; this shows the added card was put on top.
            TestGame.Click(C.CardsInDeck[0].gameObject);
            Host.Run(1f);
            Assert.Same(added, C.CardsInCollection.Last());
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void TheKingStampLosesAMarkForEachFaceTakenAndFallsAfterJackQueenKing()
        {
            GameplayCard[] l = Play(1, 3);
            // The deck's top card becomes a Ten and is drawn, so the pile is a Ten and a Jack fits
            // next.
            C.CardsInDeck.Last().Value = CardValues.Ten;
            TestGame.Click(C.CardsInDeck[0].gameObject);
            Host.Run(1f);
            List<GameObject> marks = l[10].CardEffect.ExtraImagesObjects;

            Take(l[14], value: CardValues.Jack);
            // The Jack takes two of the six marks. The Queen takes two more, leaving two.
            Assert.Equal(new[] { false, false, true, true, true, true }, marks.Select(m => m.activeSelf));
            Take(l[13], value: CardValues.Queen);
            Assert.Equal(new[] { false, false, false, false, true, true }, marks.Select(m => m.activeSelf));
            Assert.True(l[10].IsActive);
            // The King fits the Queen on the pile, but with marks left the stamp keeps the card on
            // the field. The pile stays a Queen.
            Take(l[10], value: CardValues.King);
            Assert.Contains(l[10], Field);

            // A King from another card fits the Queen and removes the last two marks.
            Take(l[11], value: CardValues.King);
            Assert.All(marks, m => Assert.False(m.activeSelf));
            AssertFallen(l[10], CardEffects.KingStamp);
            Take(l[10]);
            Assert.Same(l[10], C.CardsInCollection.Last());
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void UndoPutsTheCountersBack()
        {
            GameplayCard[] l = Play(1, 3);
            Take(l[13], CardSuits.Hearts);
            // A red card brings the red stamp from 2 to 1.
            Assert.Equal("1", Shown(l[6]));
            TestGame.Click(TestGame.Find("Gameplay/Undo"));
            Host.Run(0.5f);
            // The red-stamp card is found again through C.Effects, so the check also shows the
            // effect is registered again after undo.
            GameplayCard red = C.Effects[CardEffects.RedStamp].Single().CardOwner;
            // Both the stored parameter and its shown text are back at 2.
            Assert.Equal(2, red.Effect.CurrentEffectParameter);
            Assert.Equal("2", Shown(red));
            Assert.Equal("3", Shown(C.Effects[CardEffects.KingChain].Single().CardOwner));
            // The king stamp has all six marks again.
            Assert.Equal(6, C.Effects[CardEffects.KingStamp].Single().ExtraImagesObjects.Count(m => m.activeSelf));
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void TempEffectsComeOnAnUncoveredCardEvery15To34SecondsAndEndAfterTheirTime()
        {
            Play(1, 4);
            float start = Host.Time;
            // The 35-second limit covers the latest first arrival of 34 seconds.
            Assert.True(Host.RunUntil(() => Field.Any(c => c.TempEffect != null), 35f), "no temp effect came");
            float placed = Host.Time;
            // Single requires exactly one card to carry a temp effect.
            GameplayCard card = Field.Single(c => c.TempEffect != null);
            Assert.True(card.IsActive);
            Assert.False(card.IsWildCard);
            // The effect must be one the level lists in TempEffectsIDInLevel.
            Assert.Contains((int)card.TempEffect.Effect, C.Level.TempEffectsIDInLevel);
            Assert.True(card.CardTempEffect.gameObject.activeInHierarchy);

            Assert.True(Host.RunUntil(() => card.TempEffect == null, 11f));
            // The effect lasts about 10 seconds, with a 0.1-second margin for frame steps.
            Assert.InRange(Host.Time - placed, 9.9f, 10.1f);
            Assert.False(card.CardTempEffect.gameObject.activeSelf);

            // Three more rounds each measure the time from one placement to the next, which must
            // fall within 15 to 34 seconds, then wait for that effect to end.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Host.RunUntil(() => Field.Any(c => c.TempEffect != null), 25f), "no next temp effect");
                Assert.InRange(Host.Time - placed, 14.9f, 34.1f);
                placed = Host.Time;
                Assert.True(Host.RunUntil(() => Field.All(c => c.TempEffect == null), 11f));
            }
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void WithEveryUncoveredCardHoldingATempEffectTheNextIsLeftOutAndPlayGoesOn()
        {
            Play(1, 4);
            // Every uncovered card gets a Coins temp effect with a 60-second lifetime, so none
            // ends during the 35-second run below. That run covers a full window in which the next
            // effect would come.
            List<GameplayCard> held = C.GetAllActiveCardsOnThePlayingField();
            Assert.True(held.Count > 1);
            foreach (GameplayCard card in held)
            {
                card.CardTempEffect.LifeTime = 60f;
                card.CreateTempEffect(CardTempEffects.Coins);
            }
            Host.Run(35f);
            // No effect was replaced or cleared, so the next one was left out.
            Assert.All(held, c => Assert.NotNull(c.TempEffect));
            // Taking a card still works with every uncovered card holding an effect.
            Take(held[0]);
            Assert.Same(held[0], C.CardsInCollection.Last());
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void ATempEffectActsWhenItsCardIsTakenAndLeavesIt()
        {
            Play(1, 4);
            // Puts the effect on an uncovered card, takes it and tells what it gave beyond the card.
            CardTempEffects TakeWith(CardTempEffects effect)
            {
                // The card is uncovered, not wild and has no temp effect yet, so each call uses a
                // fresh card.
                GameplayCard card = Field.First(c => c.IsActive && !c.IsWildCard && c.TempEffect == null);
                card.CreateTempEffect(effect);
                int coins = C.Currencies[0].Quantity, deck = C.CardsInDeck.Count;
                Take(card);
                Assert.Null(card.TempEffect);
                Assert.False(card.CardTempEffect.gameObject.activeSelf);
                // All covered cards must share one face angle: 0 means Disclose turned them face
                // up, and 180 means they stay face down.
                float face = Field.Where(c => !c.IsActive).Select(c => System.MathF.Round(c.MainElementsObject.transform.localEulerAngles.y)).Distinct().Single();
                List<CardTempEffects> acted = new List<CardTempEffects>();
                if (face == 0f) acted.Add(CardTempEffects.Disclose); else Assert.Equal(180f, face);
                // A plain take gives 5 coins and the Coins effect gives 10. Any other amount fails
                // the test.
                if (C.Currencies[0].Quantity == coins + 10) acted.Add(CardTempEffects.Coins); else Assert.Equal(coins + 5, C.Currencies[0].Quantity);
                // A deck grown by one means AddingCard acted. Otherwise the deck must be
                // unchanged.
                if (C.CardsInDeck.Count == deck + 1) acted.Add(CardTempEffects.AddingCard); else Assert.Equal(deck, C.CardsInDeck.Count);
                // Exactly one outcome must have happened, and it is returned.
                return Assert.Single(acted);
            }

            Assert.Equal(CardTempEffects.Coins, TakeWith(CardTempEffects.Coins));
            Assert.Equal(CardTempEffects.AddingCard, TakeWith(CardTempEffects.AddingCard));
            Assert.Equal(CardTempEffects.Disclose, TakeWith(CardTempEffects.Disclose));
            // A disclosed card stays covered: a click leaves it on the field.
            GameplayCard shown = Field.First(c => !c.IsActive);
            // The disclosed card is face up but still covered, so clicking it leaves it on the
            // field.
            TestGame.Click(shown.gameObject);
            Assert.Contains(shown, Field);

            // Undo puts the effect back on its card and the covered cards face down.
            TestGame.Click(TestGame.Find("Gameplay/Undo"));
            Host.Run(0.5f);
            Assert.Equal(CardTempEffects.Disclose, Field.Single(c => c.TempEffect != null).TempEffect.Effect);
            Assert.All(Field.Where(c => !c.IsActive), c => Assert.Equal(180f, System.MathF.Round(c.MainElementsObject.transform.localEulerAngles.y)));
            // Enigma must act as exactly one of the three other effects. The test does not fix
            // which one.
            Assert.Contains(TakeWith(CardTempEffects.Enigma), new[] { CardTempEffects.Disclose, CardTempEffects.Coins, CardTempEffects.AddingCard });
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void WithTheDeckEmptyCardsHeldByTheirEffectsLeaveNoMoveAndTheCompleteButtonShows()
        {
            GameplayCard[] l = Play(1, 3);
            // l[12] is the wild card and goes to the wild deck.
            Take(l[12]);
            // Two red cards bring the red stamp to 0. The second card, l[14], takes the removing
            // counter with it.
            Take(l[13], CardSuits.Hearts);
            Take(l[14], CardSuits.Hearts);
            // The block card l[8] and the king stamp card l[10] are uncovered but still held.
            Assert.True(l[8].IsActive && l[10].IsActive);
            foreach (GameplayCard card in C.CardsInDeck) card.Value = CardValues.Seven;
            // Every deck card is a Seven. Held cards become Eights, which fit a Seven by rank, and
            // all other field cards become Kings, which don't. The only fitting cards are held
            // ones, so there is no move.
            foreach (GameplayCard card in Field) card.Value = card.Effect != null ? CardValues.Eight : CardValues.King;
            while (C.CardsInDeck.Count > 0)
            {
                // The Complete button stays hidden as long as the deck has a card to draw.
                Assert.False(C.CompleteLevelButtonObject.activeSelf);
                TestGame.Click(C.CardsInDeck.Last().gameObject);
            }
            Host.Run(0.5f);
            Assert.True(C.CompleteLevelButtonObject.activeSelf);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void ALevelWithoutTempEffectsGetsNone()
        {
            Play(1, 3);
            // After 40 seconds, past the 34-second limit seen on level 1-4, no card at all, on the
            // field or off it, has a temp effect.
            Assert.False(Host.RunUntil(() => C.Cards.Any(c => c.TempEffect != null), 40f));
        }

        [Fact]
        public void ASkillEmergesOnItsLevelIsUsedCoolsDownByCardsTakenAndIsKeptInTheProfile()
        {
            Play(1, 1);
            GameplaySkill shuffle = Skill(1);
            // On level 1-1 skill 1 is unlocked and marked emerged in the profile, while skills 2
            // to 4 show their locks.
            Assert.False(shuffle.IsLock);
            Assert.False(shuffle.LockObject.activeSelf);
            Assert.True(P.GetSkillEmergedStateWithId(1).Achieved);
            Assert.All(new[] { 2, 3, 4 }, id => Assert.True(Skill(id).LockObject.activeSelf));

            // Hovering shows the description after a while.
            Host.Hover(shuffle.gameObject, true);
            // The description is hidden at 0.5 seconds and shown by 0.8, so it appears somewhere
            // in between.
            Host.Run(0.5f);
            Assert.False(shuffle.DescriptionWindowObject.activeSelf);
            Host.Run(0.3f);
            Assert.True(shuffle.DescriptionWindowObject.activeSelf);
            Assert.Equal("Shuffle", TestGame.Find("Skill 1/Description/Name").GetComponent<TMP_Text>().text);
            Host.Hover(shuffle.gameObject, false);
            // Leaving the skill hides the description at once.
            Assert.False(shuffle.DescriptionWindowObject.activeSelf);

            // The shuffle deals the field's and the deck's cards anew.
            string Cards() => string.Join(",", Field.Where(c => !c.IsWildCard).Concat(C.CardsInDeck).Select(c => c.Suit + " " + c.Value).OrderBy(s => s));
            // The string is sorted by suit and value, so a shuffle that only moves cards around
            // leaves it unchanged.
            string before = Cards();
            Use(1);
            Assert.True(C.UIBlockerObject.activeSelf);
            Assert.True(Host.RunUntil(() => !C.UIBlockerObject.activeSelf, 5f));
            Assert.Equal(before, Cards());
            Assert.Equal(0, Uses(1));
            // The one use is spent and the cooldown starts at 5 cards taken, with the fill at 0.
            Assert.Equal(5, Cooldown(1));
            Assert.Equal(0f, shuffle.CooldownTimeScaleImage.fillAmount);

            // With no use left a click does nothing.
            Use(1);
            // With no use left, the click raises no UI blocker.
            Assert.False(C.UIBlockerObject.activeSelf);

            TakeAny();
            TakeAny();
            // Two takes bring the cooldown from 5 to 3, and the fill is (5 - 3) / 5 = 0.4.
            Assert.Equal(3, shuffle.CurrentCooldownTime);
            Assert.Equal(3, Cooldown(1));
            Assert.Equal(0.4f, shuffle.CooldownTimeScaleImage.fillAmount, 3);

            // The next level: skill 1 keeps its cooldown, skill 2 emerges.
            P.CurrentLevel = 2;
            // Level 2 is opened in the profile and the Gameplay scene is loaded straight away,
            // then the test waits for the scene and the deal.
            P.SetLevelData(1, 2, true, 0, false);
            ScenesController.LoadSceneAsync("Gameplay");
            TestGame.WaitForScene("Gameplay");
            TestGame.WaitForDeal();
            // The reload created new skill objects, so skill 1 is looked up again.
            shuffle = Skill(1);
            Assert.False(shuffle.IsLock);
            Assert.Equal(3, shuffle.CurrentCooldownTime);
            Assert.Equal(180f, System.MathF.Round(shuffle.CooldownTimeObject.transform.localEulerAngles.y));
            Assert.False(Skill(2).IsLock);
            Assert.True(P.GetSkillEmergedStateWithId(2).Achieved);
            Assert.True(Skill(3).IsLock);
            // Three more takes bring the cooldown from 3 to 0, and the use comes back.
            for (int i = 0; i < 3; i++) TakeAny();
            Assert.Equal(0, shuffle.CurrentCooldownTime);
            Assert.Equal(1, Uses(1));
            Use(1);
            Assert.True(C.UIBlockerObject.activeSelf);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void TheDestroySkillDestroysTheNextCardClickedAndRightClickOrEscapeGivesItBack()
        {
            Play(1, 2);
            // The use arms destroy mode and spends the use, starting a cooldown of 6.
            Use(2);
            Assert.True(C.DestroyEffectAvailable);
            Assert.Equal(0, Uses(2));
            Assert.Equal(6, Cooldown(2));
            // Mouse button 1 is pressed for one frame. It disarms destroy mode and gives back both
            // the use and the cooldown.
            Host.PressMouse(1);
            Host.Step();
            Assert.False(C.DestroyEffectAvailable);
            Assert.Equal(1, Uses(2));
            Assert.Equal(0, Cooldown(2));

            Use(2);
            Assert.True(C.DestroyEffectAvailable);
            // Escape also disarms and gives the use back, but it opens the pause window, which
            // Continue closes.
            TestGame.Key(KeyCode.Escape);
            Assert.False(C.DestroyEffectAvailable);
            Assert.Equal(1, Uses(2));
            Assert.True(C.PauseWindowObject.activeSelf);
            TestGame.Click(TestGame.Find("Pause Window/Continue"));

            // One card is taken first, so undo later has a combo of 1 to keep.
            TakeAny();
            Use(2);
            GameplayCard card = Field.First(c => c.IsActive && !c.IsWildCard);
            int coins = C.Currencies[0].Quantity;
            TestGame.Click(card.gameObject);
            Assert.False(C.DestroyEffectAvailable);
            // A destroyed card leaves the field at once, without a Host.Run.
            Assert.DoesNotContain(card, Field);
            Host.Run(2f);
            // After 2 seconds the card object is gone by Unity's == null. It never joined the
            // collection, yet it paid 5 coins like a take.
            Assert.True(card == null);
            Assert.DoesNotContain(card, C.CardsInCollection);
            Assert.Equal(coins + 5, C.Currencies[0].Quantity);
            Assert.Equal(0, Uses(2));
            Assert.Equal(6, Cooldown(2));

            // Undo brings the card back with the coins and the combo as they were before.
            TestGame.Click(TestGame.Find("Gameplay/Undo"));
            Host.Run(0.5f);
            // Undo gives back the destroy's coins but keeps the combo of 1 from the earlier take.
            Assert.Equal(coins, C.Currencies[0].Quantity);
            Assert.Equal(1, C.ComboCollected);
            // The field is one card short of the level, for the earlier take; the destroyed card
            // came back.
            Assert.Equal(Field.Count, C.Level.CardsStates.Count - 1);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void CompleteClickedWhileTheLastCardIsDestroyedCompletesTheLevelOnce()
        {
            Play(1, 2);
            // The card chosen has nothing under it, so it can stay on the field after all others
            // are taken.
            GameplayCard last = Field.First(c => !c.IsWildCard && c.BottomLyingCards.Count == 0);
            TakeAllBut(last);
            // The wild card in the wild deck is played to the pile.
            TestGame.Click(C.CardsInWildDeck.Single().gameObject);
            Host.Run(1f);
            // A Seven never fits a King, so drawing the whole deck leaves no move.
            foreach (GameplayCard card in C.CardsInDeck) card.Value = CardValues.Seven;
            last.Value = CardValues.King;
            while (C.CardsInDeck.Count > 0) TestGame.Click(C.CardsInDeck.Last().gameObject);
            Host.Run(1f);
            Assert.True(C.CompleteLevelButtonObject.activeSelf);

            Use(2);
            // Destroying the last card empties the field while Complete is clicked in the same
            // frame. Both paths can end the level.
            TestGame.Click(last.gameObject);
            TestGame.Click(C.CompleteLevelButtonObject);
            // The coins are read right after both clicks and must not change over the next 3
            // seconds. A second completion would add more.
            int coins = P.GetCurrency(CurrencyTypes.Coins).Quantity;
            Host.Run(3f);
            Assert.Equal(coins, P.GetCurrency(CurrencyTypes.Coins).Quantity);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void ShuffleWithOnlyTheWildCardLeftMixesNothingAndPlayGoesOn()
        {
            // Skill 1 is marked emerged in the profile for level 2-1 before it loads.
            Play(2, 1, p => p.SetSkillEmergedStateWitId(1, true));
            TakeAllBut(Wild);
            while (C.CardsInDeck.Count > 0) TestGame.Click(C.CardsInDeck.Last().gameObject);
            Host.Run(1f);
            // Only the wild card is left on the field.
            Assert.Equal(new[] { Wild }, Field);

            Use(1);
            Host.Run(2f);
            // The shuffle finishes and lowers the UI blocker, even with nothing to mix.
            Assert.False(C.UIBlockerObject.activeSelf);
            TestGame.Click(Wild.gameObject);
            Host.Run(1f);
            Assert.Empty(Field);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void TheUnlockSkillFreesBlockedCardsAndTheClearSkillRemovesRandomCards()
        {
            GameplayCard[] l = Play(1, 3, p =>
            {
                // Before the load, level 1-4 is opened and skill 4 emerged in the profile, along
                // with the 1-3 that Play opens.
                p.SetLevelData(1, 4, true, 0, false);
                p.SetSkillEmergedStateWitId(4, true);
            });
            Use(4);
            // Skill 4 removes the block from l[8].
            AssertFallen(l[8], CardEffects.Block);
            Assert.Equal(0, Uses(4));
            Assert.Equal(4, Cooldown(4));

            int field = Field.Count;
            int deck = C.CardsInDeck.Count;
            Use(3);
            Host.Run(2f);
            // The clear skill removed three cards, but the wild card l[12] is still on the field.
            Assert.Equal(field - 3, Field.Count);
            Assert.Contains(l[12], Field);
            // 3 cards at 5 coins each make 15, starting from 0.
            Assert.Equal(15, C.Currencies[0].Quantity);
            Assert.Equal(0, Uses(3));
            Assert.Equal(8, Cooldown(3));
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void ASkillsStoreItemGivesItTwoUses()
        {
            // 1000 coins are added first so the store item can be bought.
            Play(1, 1, p => p.AddCurrency(CurrencyTypes.Coins, 1000));
            TestGame.Click(TestGame.Find("Gameplay/Store"));
            TestGame.Click(TestGame.Find("Item 1/Buy"));
            TestGame.Click(TestGame.Find("Confirm Window/Yes"));
            TestGame.Click(TestGame.Find("Store Window/Close"));
            Host.Run(0.1f);
            // The purchase gives skill 1 two uses.
            Assert.Equal(2, Uses(1));

            Use(1);
            // With the extra use in hand, the skill plays its "Using With Extra" animation.
            Assert.Equal("Using With Extra", Skill(1).Animator.CurrentState);
            Assert.True(Host.RunUntil(() => !C.UIBlockerObject.activeSelf, 5f));
            Assert.Equal(1, Uses(1));
            // Spending the extra use starts no cooldown. Only the last use, below, starts the
            // 5-card cooldown.
            Assert.Equal(0, Cooldown(1));
            Use(1);
            Assert.True(Host.RunUntil(() => !C.UIBlockerObject.activeSelf, 5f));
            Assert.Equal(0, Uses(1));
            Assert.Equal(5, Cooldown(1));
            for (int i = 0; i < 5; i++) TakeAny();
            // Five takes end the cooldown, and both uses are back.
            Assert.Equal(2, Uses(1));
            TestGame.NoNewExceptions();
        }
    }
}

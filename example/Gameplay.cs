// The Gameplay scene: the solitaire level (GameplayController) with its card prefab and layout,
// the coins panel and the coins that fly to it, the combo, the undo and complete buttons, the
// background, the level tutorials, the UI blocker, the pause and finish windows, and the skills
// (GameplaySkills). A timer that starts by itself begins the level (LoadLevel).
using System.Collections.Generic;
using Solitaire;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityHost;
using static Example.Build;

namespace Example
{
    public static class GameplayScene
    {
        /// <summary>The events the controller raises by name, for tutorials and skills to listen to;
        /// the first ones happen once a level.</summary>
        public static readonly string[] Events =
        {
            "Level Loaded", "Cards Handed Out", "Level Complete", "Card Collected", "Wild Card Collected",
            "Start Combo", "End Combo", "Resource Collected", "Destroy Card", "Remove Cards State From Buffer",
            "Skill 1 Achieved", "Skill 2 Achieved", "Skill 3 Achieved", "Skill 4 Achieved",
        };

        public static void Create()
        {
            GameplayController controller = Add<GameplayController>("Gameplay");
            Transform root = controller.transform;

            BackgroundController background = Add<BackgroundController>("Background", root);
            background.BackgroundImage = background.gameObject.AddComponent<Image>();
            // One background for each half of a world's levels.
            background.Backgrounds = new List<Sprite> { Resources.Load<Sprite>("Textures/Backgrounds/Gameplay 1"), Resources.Load<Sprite>("Textures/Backgrounds/Gameplay 2") };

            controller.CardsParentObject = Obj("Cards", root);
            controller.CardPrefab = CardPrefab();
            controller.DeckCardPosition = new Vector3(-560, -270, 0);
            controller.DeckSize = new Vector3(250, 0, 0);
            controller.CollectedCardPosition = new Vector3(-150, -270, 0);
            controller.CollectedWildCardPosition = new Vector3(250, -270, 0);
            controller.WildDeckSize = new Vector3(165, 0, 0);
            controller.MiniMalComboSize = 3;
            controller.DestroyEffectCursorSprite = Resources.Load<Texture2D>("Textures/Cursor Destroy");
            // After a level that opens a hidden-object round the next step is on the map.
            controller.LevelsRedirectToMap = new List<int> { 2, 4 };
            for (int i = 0; i < Events.Length; i++)
            {
                controller.GameplayEvents.Add(new GameplayEvent { Name = Events[i], IsRepeatable = i > 2 });
            }

            controller.LevelText = Text("Level", root);
            controller.CardsCounterText = Text("Cards Counter", root);
            controller.CardsCountBlockerObject = Obj("Cards Counter Blocker", root);

            CurrencyPanel coins = Add<CurrencyPanel>("Coins", root);
            coins.transform.localPosition = new Vector3(-560, 330, 0);
            coins.Type = CurrencyTypes.Coins;
            // The panel shows the coins of this level, which the controller writes.
            coins.IsReset = false;
            coins.CurrencyIconImage = Add<Image>("Icon", coins.transform);
            coins.PanelText = Text("Quantity", coins.transform, "0");
            controller.CurrencyPanels.Add(coins);
            // The coins (and resources) that fly to the panel move among the cards.
            for (int i = 0; i < 24; i++)
            {
                CurrencyMovingObject coin = Add<CurrencyMovingObject>("Currency " + (i + 1), controller.CardsParentObject.transform, false);
                coin.MainSpriteRenderer = coin.gameObject.AddComponent<SpriteRenderer>();
                coin.Animator = coin.gameObject.AddComponent<Animator>();
                controller.CurrencyMovingObjects.Add(coin);
            }

            Combo(controller);

            GameObject complete = Button("Complete", root, controller.CompleteLevel).gameObject;
            Label("Text", complete.transform, "gameplay_complete_txt");
            complete.SetActive(false);
            controller.CompleteLevelButtonObject = complete;
            ButtonState undo = LookButton("Undo", root, controller.RemoveCardsStateFromBuffer);
            Label("Text", undo.transform, "gameplay_undo_txt");
            // Nothing to undo before the first move.
            undo.OnDisabled = true;
            undo.CurrentButton.interactable = false;
            controller.RemoveLastActionButtonState = undo;
            Button("Menu", root, () => controller.EnablePauseWindow(true));
            Button("Store", root, () => controller.EnableStore(true));

            // The blocker keeps cards from being clicked while the cards are dealt or shuffled.
            controller.UIBlockerObject = Obj("UI Blocker", root, false);
            controller.UIBlockerObject.AddComponent<Blocker>();
            controller.UIEffectsBlockerObject = Obj("UI Effects Blocker", root, false);
            controller.UIEffectsExtraBlockerObject = Obj("UI Effects Extra Blocker", root, false);

            Tutorials(controller, Add<TutorialController>("Tutorial", root));
            PauseWindow(controller);
            FinishWindow(controller);

            // The level begins as the scene starts.
            Timer start = Add<Timer>("Level Start", root);
            start.AutoStart = true;
            start.StartEvent.AddListener(controller.LoadLevel);

            GameplaySkills.Create(controller, Obj("Skills", root).transform);
        }

        private static void Combo(GameplayController controller)
        {
            Transform root = controller.transform;
            controller.ComboObject = Obj("Combo", root, false);
            controller.ComboObject.transform.localPosition = new Vector3(0, -150, 0);
            Label("Text", controller.ComboObject.transform, "gameplay_combo_txt");
            controller.ComboFilledImage = Add<Image>("Combo Bar", controller.ComboObject.transform);
            controller.ComboMultiplierText = Text("Combo Multiplier", root, "1.0");
            controller.ComboMultiplierText.transform.localPosition = new Vector3(0, -100, 0);
            controller.FinishComboButtonObject = Obj("Finish Combo", root, false);
            // At the end of a combo its mark flies from the combo bar to the multiplier.
            MovingObject end = Add<MovingObject>("End Combo", root, false);
            end.MainSpriteRenderer = end.gameObject.AddComponent<SpriteRenderer>();
            end.DefaultStartPosition = controller.ComboObject.transform.localPosition;
            end.DefaultFinishPosition = controller.ComboMultiplierText.transform.localPosition;
            end.DefaultTime = 0.5f;
            end.IsDisabledAfterMove = true;
            end.DefaultDelayDesableTime = 0.25f;
            // There the multiplier shows what the best combo so far makes of the level's coins.
            end.DefaultFinishMoveEvent.AddListener(controller.ResetComboMultiplier);
            controller.EndComboMovingObject = end;
        }

        /// <summary>The level tutorials, the page a level's file names (Level.TutorialPageInLevel): their
        /// steps call the controller's tutorial hooks and listen to its named events.</summary>
        private static void Tutorials(GameplayController controller, TutorialController tutorials)
        {
            // Page 1 (World 1 Level 1): the card on the pile; then, once the cards are handed out, the
            // deck's top card is made a Six and drawn, so that the level's Seven of Diamonds fits, and
            // the Sevens are pointed at and let through the page until a card is collected; then the deck.
            TutorialPage rules = TutorialPage(tutorials, 1, "tutorial_level_page_1", 3);
            Obj("Pointer", rules.PageSteps[0].transform).transform.localPosition = controller.CollectedCardPosition;
            TutorialStep take = rules.PageSteps[1];
            Listen(controller, take.EnabledEvents, take.DisabledEvents, "Cards Handed Out", take, "ActivateAllOtherEvents");
            take.OtherEvents.Add(Call(_ => controller.SetCardValueForLastCardInDeck((int)CardValues.Six)));
            take.OtherEvents.Add(Call(_ => controller.AddLastCardInDeckToCollection()));
            take.OtherEvents.Add(Call(_ => controller.SelectActiveCardsOnThePlayingFieldWithValue((int)CardValues.Seven)));
            take.OtherEvents.Add(Call(_ => controller.EnableFocrceClickToCardsOntThePlayingFieldWithValue((int)CardValues.Seven)));
            Listen(controller, take.OtherEvents, take.DisabledEvents, "Card Collected", rules, "NextStep");
            take.DisabledEvents.Add(Call(_ => controller.DeselectCardsOnThePlayingFieldWithValue((int)CardValues.Seven)));
            take.DisabledEvents.Add(Call(_ => controller.DisableFocrceClickToCardsOntThePlayingFieldWithValue((int)CardValues.Seven)));
            Obj("Pointer", rules.PageSteps[2].transform).transform.localPosition = controller.DeckCardPosition;

            // Page 2 (World 1 Level 2): the wild card is pointed at, then let through the page until it
            // is kept in the wild deck; then Undo, whose click also moves the page on.
            TutorialPage wild = TutorialPage(tutorials, 2, "tutorial_level_page_2", 3);
            foreach (TutorialStep step in wild.PageSteps.GetRange(0, 2))
            {
                step.EnabledEvents.Add(Call(_ => controller.SelectAllWildCardsOnThePlayingField()));
                step.DisabledEvents.Add(Call(_ => controller.DeselectAllWildCardsOnThePlayingField()));
            }
            TutorialStep keep = wild.PageSteps[1];
            keep.EnabledEvents.Add(Call(_ => controller.EnableFocrceClickToCardsOntThePlayingFieldWithValue((int)CardValues.Joker)));
            Listen(controller, keep.EnabledEvents, keep.DisabledEvents, "Wild Card Collected", wild, "NextStep");
            keep.DisabledEvents.Add(Call(_ => controller.DisableFocrceClickToCardsOntThePlayingFieldWithValue((int)CardValues.Joker)));
            TutorialStep undo = wild.PageSteps[2];
            undo.Objects.Add(controller.RemoveLastActionButtonState.CurrentButton);
            undo.ButtonEvents.Add(Call(_ => wild.NextStep()));
        }

        /// <summary>A step's event: a hook called with the scene's arguments, or with the parameters'
        /// values when it takes them.</summary>
        private static ParameterizedEvent Call(UnityAction<object> hook, params Parameter[] parameters)
        {
            ParameterizedEvent call = new ParameterizedEvent { Parameters = new List<Parameter>(parameters), MainEvent = new Solitaire.Event() };
            call.MainEvent.AddListener(hook);
            return call;
        }

        /// <summary>The first events add a component's method, read by name, to the controller's named
        /// event (or run it, if that one-off event is past); the second take it off again.</summary>
        private static void Listen(GameplayController controller, List<ParameterizedEvent> add, List<ParameterizedEvent> remove, string gameplayEvent, Component target, string method)
        {
            Parameter name = new Parameter { ParameterName = gameplayEvent };
            Parameter action = new Parameter { TargetObject = target.gameObject, ComponentName = target.GetType().Name, ParameterName = method, IsMethod = true };
            add.Add(Call(controller.AddActionToGameplayEvent, name, action));
            remove.Add(Call(controller.RemoveActionFromGameplayEvent, name, action));
        }

        /// <summary>The card: its face and shirt under "Main Elements" (turned 180° about y for face
        /// down), the effect and temp-effect pieces, a trigger box of a card's size on a kinematic body.</summary>
        private static GameObject CardPrefab()
        {
            return Host.Prefab("Card", root =>
            {
                BoxCollider2D box = root.AddComponent<BoxCollider2D>();
                box.size = Constants.CardSize;
                box.isTrigger = true;
                Rigidbody2D body = root.AddComponent<Rigidbody2D>();
                body.bodyType = RigidbodyType2D.Kinematic;
                Animator animator = root.AddComponent<Animator>();
                GameplayCard card = root.AddComponent<GameplayCard>();
                card.Rigibody = body;
                card.Animator = animator;
                card.MainElementsObject = Obj("Main Elements", root.transform);
                Transform main = card.MainElementsObject.transform;
                card.FaceSpriteRenderer = Add<SpriteRenderer>("Face", main);
                card.ShirtSpriteRenderer = Add<SpriteRenderer>("Shirt", main);

                GameplayCardEffect effect = Add<GameplayCardEffect>("Effect", main, false);
                effect.CardEffectFrontSpriteRenderer = Add<SpriteRenderer>("Front", effect.transform);
                effect.CardEffectParameterFrontText = Add<TextMeshPro>("Front Parameter", effect.transform);
                effect.CardEffectBackSpriteRenderer = Add<SpriteRenderer>("Back", effect.transform);
                effect.CardEffectParameterBackText = Add<TextMeshPro>("Back Parameter", effect.transform);
                // The King stamp's marks, a front and a back one each for the Jack, Queen and King.
                foreach (string mark in new[] { "Jack", "Queen", "King" })
                {
                    effect.ExtraImagesObjects.Add(Obj(mark + " Front", effect.CardEffectFrontSpriteRenderer.transform, false));
                    effect.ExtraImagesObjects.Add(Obj(mark + " Back", effect.CardEffectBackSpriteRenderer.transform, false));
                }
                card.CardEffect = effect;

                GameplayCardTempEffect tempEffect = Add<GameplayCardTempEffect>("Temp Effect", main, false);
                tempEffect.CardTempEffectSpriteRenderer = Add<SpriteRenderer>("Image", tempEffect.transform);
                card.CardTempEffect = tempEffect;
            });
        }

        private static void FinishWindow(GameplayController controller)
        {
            GameObject window = Window("Finish Window", controller.transform);
            window.AddComponent<Window>();
            controller.FinishWindowObject = window;
            Label("Title", window.transform, "finish_window_txt");
            controller.HeadWindowText = Text("Level", window.transform);
            for (int i = 1; i <= 3; i++)
            {
                controller.StarsObjects.Add(Obj("Star " + i, window.transform, false));
            }
            Label("Time Label", window.transform, "finish_time_txt");
            controller.TimeText = Text("Time", window.transform);
            Label("Coins Label", window.transform, "finish_coins_txt");
            controller.EarnedCurrencyText = Text("Coins", window.transform);
            Label("Total Coins Label", window.transform, "finish_total_coins_txt");
            controller.AllAmountCurrencyText = Text("Total Coins", window.transform);
            Label("Best Combo Label", window.transform, "finish_best_combo_txt");
            controller.MaximumComboText = Text("Best Combo", window.transform);
            Label("Text", Button("Restart", window.transform, controller.Restart).transform, "pause_restart_txt");
            Label("Text", Button("Next Level", window.transform, controller.NextLevel).transform, "finish_next_level_txt");
            Label("Text", Button("To Map", window.transform, controller.ToMap).transform, "pause_to_map_txt");
        }
    }
}

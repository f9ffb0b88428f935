// The Map scene: the world map (MapController, LevelsWindow with each world's levels and
// hidden-object rounds, world tabs), the map's dialog ("Initial Dialogue") and the character
// choice, the map tutorial pages, the coins panel and the store. The rounds' dialog pages
// (DialogsCreater) go with the Hidden Objects scene: it rebuilds its controller's whole page list,
// which here would drop the map's own page.
using System.Collections.Generic;
using Solitaire;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static class MapScene
    {
        private const int WorldCount = LoaderScene.WorldCount;
        private const int LevelCount = LoaderScene.LevelCount;
        private const int RoundCount = 2;

        public static void Create()
        {
            MapController map = Add<MapController>("Map");
            LevelsWindow window = map.gameObject.AddComponent<LevelsWindow>();
            map.LevelsWindow = window;
            // The levels window's clips end by loading what was clicked: "Hide" the level,
            // "Extra Hide" the hidden-object round (MapController.LoadScene on this object).
            Animator animator = map.gameObject.AddComponent<Animator>();
            animator.AddClipEvent("Hide", 0.5f, "LoadScene", Solitaire.Scenes.Gameplay);
            animator.AddClipEvent("Extra Hide", 0.5f, "LoadScene", Solitaire.Scenes.HiddenObjects);
            window.Animator = animator;

            // The map view's animator focuses a world's level: a state per level, named by the glossary.
            map.MapAnimator = Add<Animator>("Map View", map.transform);
            for (int w = 1; w <= WorldCount; w++)
            {
                Glossary glossary = new Glossary { Name = "World " + w, Id = w };
                for (int l = 1; l <= LevelCount; l++)
                {
                    glossary.Keys.Add(l.ToString());
                    glossary.Values.Add("World " + w + " Level " + l);
                }
                map.MapAnimationGlossary.Add(glossary);
            }

            Levels(map, window);
            Dialogs(map);
            Tutorials(map);

            CurrencyPanel coins = Add<CurrencyPanel>("Coins", map.transform);
            coins.Type = CurrencyTypes.Coins;
            coins.PanelText = Text("Quantity", coins.transform);
            Button("Store", map.transform, () => map.EnableStore(true));
            Button("Title", map.transform, () => map.LoadScene(Solitaire.Scenes.Title));
        }

        private static void Levels(MapController map, LevelsWindow window)
        {
            window.WorldNameText = Text("World Name", map.transform);
            window.PointerMovingObject = Add<MovingObject>("Pointer", map.transform);
            for (int w = 1; w <= WorldCount; w++)
            {
                int world = w;
                window.PointerPositions.Add(new Vector3(-100 + 200 * (w - 1), 300, 0));
                Button("World " + w, map.transform, () => window.SelectWorld(world));
            }
            window.LockStateObject = Obj("World Lock", map.transform, false);
            window.LockStateText = Text("Text", window.LockStateObject.transform);

            ScrollRect scroll = Add<ScrollRect>("Levels Scroll", map.transform);
            scroll.horizontal = true;
            scroll.vertical = false;
            scroll.content = (RectTransform)Obj("Content", scroll.transform).transform;
            scroll.content.sizeDelta = new Vector2(1200, 600);
            window.ScrollRectMover = scroll.gameObject.AddComponent<ScrollRectMover>();
            window.ScrollRectMover.ScrollRect = scroll;
            window.LevelsParentObject = Obj("Levels", scroll.content);

            for (int l = 1; l <= LevelCount; l++)
            {
                // Each level sits in its own slot, which the scroll moves to.
                GameObject slot = Obj("Slot " + l, window.LevelsParentObject.transform);
                slot.transform.localPosition = new Vector3(150 * (l - 1), 0, 0);
                MapLevel level = Add<MapLevel>("Level " + l, slot.transform);
                level.LevelId = l;
                level.Collider = level.gameObject.AddComponent<BoxCollider2D>();
                level.LevelNumberText = Text("Number", level.transform);
                level.LockStateObject = Obj("Lock", level.transform, false);
                level.StarParentObject = Obj("Stars", level.transform, false);
                for (int s = 1; s <= 3; s++) level.StarsObjects.Add(Obj("Star " + s, level.StarParentObject.transform, false));
                level.LightEffectObject = Obj("Light", level.transform, false);
                level.OnMouseUpAsButtonEvent.AddListener(level.RequestLoadLevel);
                window.Levels.Add(level);
            }

            for (int h = 1; h <= RoundCount; h++)
            {
                // A round follows the level that opens it (levels 2 and 4).
                MapHiddenObjectLevel round = Add<MapHiddenObjectLevel>("Round " + h, window.LevelsParentObject.transform);
                round.transform.localPosition = new Vector3(150 * (2 * h - 1) + 75, -150, 0);
                round.HiddenObjectLevelId = h;
                round.gameObject.AddComponent<BoxCollider2D>();
                round.HiddenObjectNameText = Text("Name", round.transform);
                round.LockStateObject = Obj("Lock", round.transform, false);
                round.PassedStateObject = Obj("Passed", round.transform, false);
                for (int w = 1; w <= WorldCount; w++) round.BackgroundObjects.Add(Obj("World " + w + " Background", round.transform, false));
                round.LightEffectObject = Obj("Light", round.transform, false);
                round.OnMouseUpAsButtonEvent.AddListener(round.RequestLoadLevel);
                window.HiddenObjectLevels.Add(round);
            }
        }

        private static void Dialogs(MapController map)
        {
            DialogsController dialogs = Dialogs(map.transform);
            // A finished dialog (or none at the start) lets the map focus on the current world.
            dialogs.ClosingDialogEvent.AddListener(map.FocusToCurrentWorld);

            GameObject select = Window("Select Character Window", map.transform);
            select.AddComponent<Window>();
            map.SelectMainCharacterWindowObject = select;
            Label("Text", select.transform, "select_character_txt");
            for (int c = 1; c <= 2; c++)
            {
                int character = c;
                Button button = Button("Character " + c, select.transform,
                    () => map.SelectCharacter(character), () => select.SetActive(false), map.CheckAvailableTutorial);
                Label("Name", button.transform, "character_" + c + "_name");
            }

            // The map's opening page, numbered after the rounds' twelve pages: the choice of
            // character follows it, or follows at once when it was seen before.
            DialogPage initial = new DialogPage
            {
                Key = "Initial Dialogue",
                Id = 13,
                StartDialogEvent = new UnityEvent(),
                EndDialogEvent = new UnityEvent(),
                AchievedEvent = new UnityEvent(),
            };
            for (int s = 1; s <= 3; s++)
            {
                DialogStep step = new DialogStep(DialogAnimations.Blank, "initial_dialogue_step_" + s + "_txt", 1, 15, true);
                step.StepColor = Color.white;
                step.StepBackgroundSprite = Resources.Load<Sprite>("Textures/Dialogs/Initial Dialogue");
                initial.AddDialogStep(step);
            }
            initial.EndDialogEvent.AddListener(() => select.SetActive(true));
            initial.AchievedEvent.AddListener(() => select.SetActive(true));
            dialogs.DialogPages.Add(initial);
        }

        private static void Tutorials(MapController map)
        {
            TutorialController tutorials = Add<TutorialController>("Tutorial", map.transform);
            for (int p = 1; p <= 2; p++)
            {
                TutorialPage page = TutorialPage(tutorials, p, "tutorial_map_page_" + p, 2);
                page.WorldIdToAvailable = 1;
                // Page 1 at world 1 level 1, page 2 at world 1's first hidden-object round.
                if (p == 1) Set(page, "levelIdToAvailable", 1);
                else page.HiddenObjectIdToAvailable = 1;
                // A closed page lets the next unseen page show.
                page.ClosePageEvent.AddListener(map.CheckAvailableTutorial);
            }
        }

        /// <summary>The dialog view: its background blocks the map while a page is open; the
        /// text, Next, Previous and Skip.</summary>
        private static DialogsController Dialogs(Transform parent)
        {
            DialogsController dialogs = Add<DialogsController>("Dialogs", parent);
            dialogs.Animator = dialogs.gameObject.AddComponent<Animator>();
            dialogs.BackgroundImage = Add<Image>("Background", dialogs.transform, false);
            dialogs.BackgroundImage.gameObject.AddComponent<Blocker>();
            Transform background = dialogs.BackgroundImage.transform;
            dialogs.DialogText = Text("Text", background);
            dialogs.SkipButtonObject = Button("Skip", background, dialogs.SkipDialog).gameObject;
            Label("Text", dialogs.SkipButtonObject.transform, "dialog_skip_txt");
            Button("Next", background, dialogs.NextStep);
            Button("Previous", background, dialogs.PreviousStep);
            return dialogs;
        }
    }
}

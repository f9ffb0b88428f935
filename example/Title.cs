// The Title scene: the title menu (TitleController), the difficulty window, stories, wallpapers,
// the game logo and the diary.
using System.Collections.Generic;
using Solitaire;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Builds the Title scene. Its stories, wallpapers and diary are all sized from
    /// LoaderScene.WorldCount, so changing that count changes all three.
    /// </summary>
    public static class TitleScene
    {
        public static void Create()
        {
            // Every menu part hangs under the TitleController's transform, so one root holds the
            // whole menu.
            TitleController title = Add<TitleController>("Title");
            Transform menu = title.transform;
            Button("Play", menu, title.RequestPlay);
            Button("Profiles", menu, () => title.EnableProfilesWindow(true));
            Button("Options", menu, () => title.EnableOptionsWindow(true));
            Button("Awards", menu, title.LoadAwards);
            Button("Extras", menu, () => title.EnableExtrasWindow(true));
            Button("Exit", menu, title.RequestExit);

            // The difficulty window is built inactive with two parallel lists: index 0 holds
            // Casual's button and text, and index 1 holds Advanced's. SelectDifficultyMode
            // receives 1 or 2, and Apply passes the choice to ApplyDifficultyMode.
            DifficultyWindow difficulty = Add<DifficultyWindow>("Difficulty Window", menu, false);
            Set(difficulty, "multipleButtonsStates", new List<MultipleButtonState>
            {
                StateButton("Casual", difficulty.transform, () => difficulty.SelectDifficultyMode(1)),
                StateButton("Advanced", difficulty.transform, () => difficulty.SelectDifficultyMode(2)),
            });
            Set(difficulty, "textsObjects", new List<GameObject>
            {
                Label("Casual Text", difficulty.transform, "difficulty_casual_txt").gameObject,
                Label("Advanced Text", difficulty.transform, "difficulty_advanced_txt").gameObject,
            });
            Button("Apply", difficulty.transform, difficulty.ApplyDifficultyMode);
            Button("Close", difficulty.transform, () => difficulty.SetActive(false));
            title.DifficultyWindowObject = difficulty.gameObject;

            // The extras window holds the Stories button and, once Wallpapers has run, the
            // Wallpapers button.
            GameObject extras = Window("Extras Window", menu);
            title.ExtraWindowObject = extras;
            Button("Stories", extras.transform, () => title.EnableStorysWindow(true));
            Button("Close", extras.transform, () => title.EnableExtrasWindow(false));

            Stories(title);
            // Wallpapers reads title.ExtraWindowObject, so it must run after the extras window is
            // assigned above; moved earlier, that field would still be unset when its button is
            // added.
            Wallpapers(title);
            Diary(menu);

            LogoController logo = Add<LogoController>("Logo", menu);
            Set(logo, "currentImage", logo.gameObject.AddComponent<Image>());
            // A single logo keyed English, with its sprite loaded from Resources.
            LogoObject english = new LogoObject();
            Set(english, "key", "English");
            Set(english, "image", Resources.Load<Sprite>("Textures/Logo English"));
            logo.Logos.Add(english);
        }

        private static void Stories(TitleController title)
        {
            GameObject stories = Window("Stories Window", title.transform);
            title.StorysWindowObject = stories;
            StoryWindow window = Add<StoryWindow>("Story Window", title.transform, false);
            Set(window, "headText", Text("Head", window.transform));
            Set(window, "windowText", Text("Text", window.transform));
            Set(window, "extraWindowText", Text("Extra Text", window.transform));
            List<GameObject> images = new List<GameObject>();
            // One story button per world. For i = 2 the button is "Story 3" with index 2, unlocked
            // at world 3 level 1, and "Story Image 3" enters the window's list at the same index.
            for (int i = 0; i < LoaderScene.WorldCount; i++)
            {
                images.Add(Obj("Story Image " + (i + 1), window.transform, false));
                StoryButton button = Add<StoryButton>("Story " + (i + 1), stories.transform);
                Set(button, "index", i);
                Set(button, "worldIdToAvailable", i + 1);
                Set(button, "levelIdToAvailable", 1);
                Set(button, "mainImage", button.gameObject.AddComponent<Image>());
                Set(button, "lockImageObject", Obj("Lock", button.transform));
                Set(button, "storyWindow", window);
                button.gameObject.AddComponent<Button>().onClick.AddListener(button.LoadStory);
            }
            Set(window, "storyImageObjects", images);
            // The story window's Close hides the open story; the second Close hides the list of
            // stories.
            Button("Close", window.transform, () => window.SetActive(false));
            Button("Close", stories.transform, () => title.EnableStorysWindow(false));
        }

        private static void Wallpapers(TitleController title)
        {
            // The controller sits on its window, so it wakes when the user opens it.
            GameObject window = Window("Wallpapers Window", title.transform);
            WallpaperController wallpapers = window.AddComponent<WallpaperController>();
            title.WallpaperWindowObject = window;
            Set(wallpapers, "wallpapersWindow", window);
            Set(wallpapers, "backgroundImage", Add<Image>("Background", window.transform));
            Set(wallpapers, "lockBackgroundObject", Obj("Lock", window.transform));
            Set(wallpapers, "setWallpaperButton", Button("Set", window.transform, wallpapers.SetWallpaper).gameObject);
            // One background a world's first and third level.
            List<int> worlds = new List<int>();
            List<int> levels = new List<int>();
            List<Sprite> backgrounds = new List<Sprite>();
            // Two backgrounds per world, with world = i / 2 + 1 and level = i % 2 × 2 + 1. So i =
            // 0 gives world 1 level 1, i = 1 gives world 1 level 3, and i = 5 gives world 3 level
            // 3, each using Background i + 1.
            for (int i = 0; i < 2 * LoaderScene.WorldCount; i++)
            {
                worlds.Add(i / 2 + 1);
                levels.Add(i % 2 * 2 + 1);
                backgrounds.Add(Resources.Load<Sprite>("Backgrounds/Background " + (i + 1)));
            }
            Set(wallpapers, "worldsToAvailable", worlds);
            Set(wallpapers, "levelsToAvailable", levels);
            Set(wallpapers, "backgrounds", backgrounds);
            Set(wallpapers, "nextButton", LookButton("Next", window.transform, wallpapers.NextBack));
            Set(wallpapers, "previousButton", LookButton("Previous", window.transform, wallpapers.PreviosBack));
            Button("Close", window.transform, () => wallpapers.EnableWallpaperWindow(false));
            // This button goes into the extras window, next to Stories.
            Button("Wallpapers", title.ExtraWindowObject.transform, () => wallpapers.EnableWallpaperWindow(true));
        }

        private static void Diary(Transform menu)
        {
            DiaryWindow diary = Add<DiaryWindow>("Diary Window", menu, false);
            List<DiaryPage> pages = new List<DiaryPage>();
            // One page per hidden-object round, six for three worlds. Page p opens on dialog 2p,
            // so page 1 opens on dialog 2 and page 6 on dialog 12, the last of the rounds' twelve.
            for (int p = 1; p <= 2 * LoaderScene.WorldCount; p++)
            {
                DiaryPage page = Add<DiaryPage>("Page " + p, diary.transform, false);
                // A page opens with the end dialog of its hidden-object round.
                Set(page, "dialogIdToAvailable", 2 * p);
                Label("Name", page.transform, "diary_page_" + p + "_name");
                Label("Text", page.transform, "diary_page_" + p + "_txt");
                pages.Add(page);
            }
            Set(diary, "diaryPages", pages);
            // The Previous and Next buttons also serve as the page corner objects.
            Set(diary, "pageCornerLeftObject", Button("Previous", diary.transform, diary.PreviousPage).gameObject);
            Set(diary, "pageCornerRightObject", Button("Next", diary.transform, diary.NextPage).gameObject);
            Button("Close", diary.transform, () => diary.SetActive(false));
            // The menu's Diary button only activates the inactive diary window.
            Button("Diary", menu, () => diary.SetActive(true));
        }
    }
}

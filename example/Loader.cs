// The Loader scene: the objects every scene needs, kept across loads (Game, audio, profiles,
// options, store, trophy pop-ups, alerts, the loading screen), the splash screens and the cheats.
using System.Collections.Generic;
using Solitaire;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Builds the Loader scene through Create. WorldCount, LevelCount and TrophyQuantities are
    /// public, and the Map and Title scenes read WorldCount and LevelCount from here.
    /// </summary>
    public static class LoaderScene
    {
        /// <summary>Worlds and levels in a world: the level files the game plays, and the Workshop checks.</summary>
        public const int WorldCount = 3;
        public const int LevelCount = 4;

        /// <summary>
        /// One target quantity per trophy type, in order: entry i goes to type i + 1, so the eleven
        /// entries cover types 1 to 11. Entry 7, the 10, becomes the target of type 8, and adding a
        /// type means adding an entry here.
        /// </summary>
        public static readonly int[] TrophyQuantities = { 1, 2, 1, 1, 3, 1, 3, 10, 1, 1, 1 };

        /// <summary>
        /// Gives Game its counts and trophy list first, then builds each part that is kept across
        /// loads under its own root object. The Splash step also adds the LoaderController, whose
        /// end-of-splash listener loads the Title scene.
        /// </summary>
        public static void Create()
        {
            Game game = Add<Game>("Game");
            Set(game, "worldCount", WorldCount);
            Set(game, "levelInWorldCount", LevelCount);
            // Two hidden-object rounds per world, the same count as the Map scene's RoundCount.
            Set(game, "hiddenObjectLevelInWorldCount", 2);
            Set(game, "hiddenObjectsEachLevel", 2);
            // Four skills, matching the store items with ids 1 to 4.
            Set(game, "skillsCount", 4);
            Set(game, "itemsCount", 5);
            // Thirteen dialogs: the rounds' twelve pages with ids 1 to 12, plus the map's Initial
            // Dialogue, which the Map scene numbers 13. The diary pages open on the even ids 2 to
            // 12.
            Set(game, "dialogsCount", 13);
            // Matches the two tutorial pages that the Map scene builds.
            Set(game, "mapTutorialPagesCount", 2);
            List<TrophyData> trophies = new List<TrophyData>();
            for (int i = 0; i < TrophyQuantities.Length; i++)
            {
                TrophyData trophy = new TrophyData();
                // The cast shifts by one so that index 0 of TrophyQuantities feeds type 1, which
                // means no TrophyData is made for the enum value 0.
                Set(trophy, "type", (TrophiesTypes)(i + 1));
                Set(trophy, "quantityToGet", TrophyQuantities[i]);
                trophies.Add(trophy);
            }
            Set(game, "trophiesData", trophies);

            Audio();
            Options();
            Profiles();
            Store();
            Trophies();
            Alerts();
            Loading();
            Splash();
            Cheats();
        }

        /// <summary>
        /// Each audio key becomes a child AudioSource named after the key, with volume 1 and its
        /// clip loaded from Resources under "Audio/" plus the key's name. The controller receives
        /// two lists and one separate blank source.
        /// </summary>
        private static void Audio()
        {
            AudioController audio = Add<AudioController>("Audio");
            // Local builder shared by the three uses below; it pairs the AudioObject's key with
            // the source that holds that key's clip.
            AudioObject Source(AudioKeys key)
            {
                AudioObject o = new AudioObject();
                AudioSource source = Add<AudioSource>(key.ToString(), audio.transform);
                source.clip = Resources.Load<AudioClip>("Audio/" + key);
                source.clip.length = 120f;
                Set(o, "key", key);
                Set(o, "source", source);
                Set(o, "volume", 1f);
                return o;
            }
            List<AudioObject> tracks = new List<AudioObject>();
            // Walks the enum values from TitleTrack to GameplayTrack4 inclusive, so every key
            // declared between them becomes a track. A new track key must be declared inside that
            // range to be picked up.
            for (AudioKeys k = AudioKeys.TitleTrack; k <= AudioKeys.GameplayTrack4; k++) tracks.Add(Source(k));
            List<AudioObject> sounds = new List<AudioObject>();
            // The same walk for sounds: every key from Click1 through CardEffect11.
            for (AudioKeys k = AudioKeys.Click1; k <= AudioKeys.CardEffect11; k++) sounds.Add(Source(k));
            Set(audio, "tracks", tracks);
            Set(audio, "sounds", sounds);
            // Blank is built on its own and goes into neither list.
            Set(audio, "blank", Source(AudioKeys.Blank));
        }

        /// <summary>
        /// The options window sits under the controller. OptionsControls fills in its controls, and
        /// its Close button turns it off through EnableOptionsWindows(false).
        /// </summary>
        private static void Options()
        {
            OptionsController options = Add<OptionsController>("Options");
            // The cursor texture is loaded from Resources and handed over as the default cursor.
            Set(options, "defaultCursor", Resources.Load<Texture2D>("Textures/Cursor"));
            GameObject window = Window("Options Window", options.transform);
            Set(options, "optionsWindowObject", window);
            OptionsControls(options, window.transform);
            Button("Close", window.transform, () => options.EnableOptionsWindows(false));
        }

        /// <summary>
        /// Three windows hang under one controller: the profile list, the create-profile form and
        /// the delete confirmation. The list's Add and Delete buttons open the other two.
        /// </summary>
        private static void Profiles()
        {
            ProfilesController profiles = Add<ProfilesController>("Profiles");

            GameObject window = Window("Profiles Window", profiles.transform);
            Set(profiles, "profilesWindowObject", window);
            List<ProfileButton> buttons = new List<ProfileButton>();
            // Four profile slots. Each button's click calls its own SelectProfile, and its Image
            // and Name text are handed to it for the controller to fill.
            for (int i = 0; i < 4; i++)
            {
                ProfileButton button = Add<ProfileButton>("Profile " + (i + 1), window.transform, false);
                button.gameObject.AddComponent<Button>().onClick.AddListener(button.SelectProfile);
                Set(button, "profileButtonImage", button.gameObject.AddComponent<Image>());
                Set(button, "profileButtonText", Text("Name", button.transform));
                buttons.Add(button);
            }
            Set(profiles, "profilesButtons", buttons);
            Set(profiles, "addProfileButtonState", StateButton("Add", window.transform, () => profiles.EnableCreateProfileWindow(true)));
            Set(profiles, "deleteProfileButtonState", StateButton("Delete", window.transform, () => profiles.EnableDeleteProfileWindow(true)));
            Button("Close", window.transform, () => profiles.EnableProfileWindow(false));

            GameObject create = Window("Create Profile Window", profiles.transform);
            Set(profiles, "createProfileWindowObject", create);
            TMPro.TMP_InputField input = Add<TMPro.TMP_InputField>("Name Field", create.transform);
            // Names are capped at 16 characters, and each edit reaches
            // ProfileNameInputFieldValueChanged.
            input.characterLimit = 16;
            input.onValueChanged.AddListener(profiles.ProfileNameInputFieldValueChanged);
            Set(profiles, "profileNameInputField", input);
            // Add first creates the profile from the field, then closes the form.
            Set(profiles, "addProfileButtonCreateProfileWindow", StateButton("Add", create.transform,
                () => profiles.CreateProfile(), () => profiles.EnableCreateProfileWindow(false)));
            Set(profiles, "closeProfileButtonCreateProfileWindow", StateButton("Close", create.transform, () => profiles.EnableCreateProfileWindow(false)));
            // The name-taken notice starts off and is handed to the controller as the form's extra
            // text object.
            GameObject taken = Obj("Name Taken", create.transform, false);
            Label("Text", taken.transform, "profile_name_taken_txt");
            Set(profiles, "extraCreateProfileWindowTextObject", taken);

            GameObject delete = Window("Delete Profile Window", profiles.transform);
            Set(profiles, "deleteProfileWindowObject", delete);
            Set(profiles, "deleteProfileWindowText", Text("Text", delete.transform));
            // Yes deletes the profile, then closes the confirmation; No only closes it.
            Button("Yes", delete.transform, () => profiles.DeleteProfile(), () => profiles.EnableDeleteProfileWindow(false));
            Button("No", delete.transform, () => profiles.EnableDeleteProfileWindow(false));
        }

        private static void Store()
        {
            // The item strip, the buy confirmation and the no-coins notice all hang under the
            // store controller.
            StoreController store = Add<StoreController>("Store");
            // The store sits on its own screen-space canvas, whose root Unity places at the screen's
            // centre; ScrollToNextItem compares the strip's target with this position.
            store.transform.localPosition = new Vector3(960, 540, 0);
            GameObject window = Window("Store Window", store.transform);
            window.AddComponent<Window>();
            Set(store, "storeWindowObject", window);
            ScrollRect scroll = Add<ScrollRect>("Items", window.transform);
            scroll.horizontal = true;
            scroll.vertical = false;
            scroll.content = (RectTransform)Obj("Content", scroll.transform).transform;
            // The strip starts at +450 and scrolls to -450 (ScrollRectMover clamps to ±its start x):
            // base 450, 3 steps of 300, three of the six items in view at a time.
            scroll.content.localPosition = new Vector3(450, 0, 0);
            ScrollRectMover mover = scroll.gameObject.AddComponent<ScrollRectMover>();
            Set(mover, "scrollRect", scroll);
            Set(store, "scrollRectMover", mover);
            Set(store, "basePosition", new Vector3(450, 0, 0));
            Set(store, "stepSize", new Vector3(300, 0, 0));
            Set(store, "maxStepCount", 3);
            List<StoreItem> items = new List<StoreItem>();
            // id 0 the deck counter, 1..4 the skills' items, -1 a joker.
            int[] ids = { 0, 1, 2, 3, 4, -1 };
            int[] prices = { 200, 300, 300, 400, 400, 150 };
            // Six items are laid out side by side: item i sits 300 × i along the strip, from 0 for
            // the deck counter to 1500 for the joker.
            for (int i = 0; i < ids.Length; i++)
            {
                StoreItem item = Add<StoreItem>("Item " + ids[i], scroll.content);
                item.transform.localPosition = new Vector3(300 * i, 0, 0);
                Set(item, "id", ids[i]);
                // Every item appears in world 1. A skill's item appears at the level equal to its
                // id (id 3 at level 3), while the deck counter and the joker take level 1.
                Set(item, "worldForEmerged", 1);
                Set(item, "levelForEmerged", ids[i] > 0 ? ids[i] : 1);
                // Prices share the index of ids, so the deck counter costs 200 coins and the joker
                // costs 150.
                Set(item, "price", new Currency(CurrencyTypes.Coins, prices[i]));
                Set(item, "priceText", Text("Price", item.transform));
                Set(item, "buyButtonObject", StateButton("Buy", item.transform, item.Buy).gameObject);
                // Hidden until bought: the joker's Initialize never touches it.
                GameObject purchased = Label("Purchased", item.transform, "store_purchased_txt").gameObject;
                purchased.SetActive(false);
                Set(item, "purchasedTextObject", purchased);
                // Shown by Initialize for the skills' items alone.
                TMP_Text openInLevel = Text("Open In Level", item.transform);
                openInLevel.gameObject.SetActive(ids[i] > 0);
                Set(item, "openInLevelText", openInLevel);
                // Name keys follow the id: "store_item_2_name" for id 2, and the joker's own key
                // for -1.
                Label("Name", item.transform, ids[i] < 0 ? "store_item_joker_name" : "store_item_" + ids[i] + "_name");
                items.Add(item);
            }
            Set(store, "items", items);
            Button("Next", window.transform, store.ScrollToNextItem);
            Button("Previous", window.transform, store.ScrollToPreviousItem);
            Button("Close", window.transform, () => store.EnableStoryWindow(false));

            GameObject confirm = Window("Confirm Window", store.transform);
            Set(store, "confirmWindowObject", confirm);
            Set(store, "confirmWindowText", Text("Text", confirm.transform));
            // Yes goes to ConfirmBuyItem for the pending purchase, and No goes to CancelBuyItem.
            Button("Yes", confirm.transform, store.ConfirmBuyItem);
            Button("No", confirm.transform, store.CancelBuyItem);

            GameObject noCoins = Window("No Coins Window", store.transform);
            Set(store, "noCurrencyWindowObject", noCoins);
            Label("Text", noCoins.transform, "store_no_coins_txt");
            Button("Close", noCoins.transform, () => store.EnableNoCurrencyWindow(false));
        }

        /// <summary>
        /// A single pop-up window, built inactive, is reused for each trophy the controller shows.
        /// </summary>
        private static void Trophies()
        {
            TrophiesWindowsController controller = Add<TrophiesWindowsController>("Trophies Windows");
            TrophyWindow window = Add<TrophyWindow>("Trophy Window", controller.transform, false);
            Animator animator = window.gameObject.AddComponent<Animator>();
            // The "Disable" clip ends by showing the next trophy in the queue, or hiding the window.
            AnimationEvents events = window.gameObject.AddComponent<AnimationEvents>();
            CustomEvent next = new CustomEvent { Name = "Next", MainEvent = new UnityEngine.Events.UnityEvent() };
            next.MainEvent.AddListener(controller.ShowNextTrophy);
            events.Events.Add(next);
            // The event sits half a second into Disable and names EnableEvent with the argument 0.
            // That is the position of Next, the only entry added to events.Events above, so adding
            // an earlier entry would shift that index.
            animator.AddClipEvent("Disable", 0.5f, "EnableEvent", 0);
            Set(window, "animator", animator);
            // The window's one Trophy view starts with the Blank type.
            Set(window, "trophy", TrophyView(window.transform, "Trophy", TrophiesTypes.Blank));
            Button("Close", window.transform, window.RequstDisable);
            Set(controller, "trophyWindow", window);
        }

        /// <summary>A trophy's look: its image, lock, name and description.</summary>
        public static Trophy TrophyView(Transform parent, string name, TrophiesTypes type)
        {
            // The object is built inactive and is switched on only at the end, after every field
            // is set.
            GameObject g = Obj(name, parent, false);
            Trophy trophy = g.AddComponent<Trophy>();
            Set(trophy, "type", type);
            Set(trophy, "mainImage", Add<Image>("Image", g.transform));
            Set(trophy, "lockImageObject", Obj("Lock", g.transform));
            Set(trophy, "nameText", Text("Name", g.transform));
            Set(trophy, "discriptionText", Text("Description", g.transform));
            g.SetActive(true);
            return trophy;
        }

        private static void Alerts()
        {
            EventAlertSystemController alerts = Add<EventAlertSystemController>("Event Alerts");
            List<EventAlert> list = new List<EventAlert>();
            // One alert per level, world by world, gives 3 × 4 = 12 entries. World 2 level 3 lands
            // at index (2 − 1) × 4 + (3 − 1) = 6, named "World 2 Level 3 Passed" with the text key
            // "alert_world_2_level_3_passed_txt".
            for (int w = 1; w <= WorldCount; w++)
            {
                for (int l = 1; l <= LevelCount; l++)
                {
                    EventAlert alert = new EventAlert();
                    Set(alert, "name", "World " + w + " Level " + l + " Passed");
                    Set(alert, "text", "alert_world_" + w + "_level_" + l + "_passed_txt");
                    // The stored text is a localization key, not the words shown.
                    Set(alert, "isLocalizationKey", true);
                    list.Add(alert);
                }
            }
            Set(alerts, "eventAlerts", list);
            GameObject window = Window("Alert Window", alerts.transform);
            Animator animator = window.AddComponent<Animator>();
            // The "Disable" clip ends by showing the next alert in the queue, or turning the window off.
            AnimationEvents events = window.AddComponent<AnimationEvents>();
            CustomEvent next = new CustomEvent { Name = "Next", MainEvent = new UnityEngine.Events.UnityEvent() };
            next.MainEvent.AddListener(alerts.ShowNextAlert);
            events.Events.Add(next);
            animator.AddClipEvent("Disable", 0.5f, "EnableEvent", 0);
            animator.AddClipEvent("Disable", 0.5f, "Disable");
            Set(alerts, "alertWindowObject", window);
            Set(alerts, "alertWindowText", Text("Text", window.transform));
            Set(alerts, "alertWindowAnimator", animator);
        }

        private static void Loading()
        {
            // The loading overlay holds a progress image and the loading_txt label, and the
            // controller keeps its animator.
            LoadingScreen loading = Add<LoadingScreen>("Loading Screen");
            GameObject overlay = Window("Loading", loading.transform);
            Animator animator = overlay.AddComponent<Animator>();
            overlay.AddComponent<AnimationEvents>();
            // The "Disable" clip fades the overlay out and turns it off at its end.
            animator.AddClipEvent("Disable", 0.5f, "Disable");
            Set(loading, "animator", animator);
            Set(loading, "loadingObject", overlay);
            Set(loading, "progressImage", Add<Image>("Progress", overlay.transform));
            Label("Text", overlay.transform, "loading_txt");
        }

        private static void Splash()
        {
            // The LoaderController is made alongside the splash screens so that their end event
            // can load the Title scene through it.
            LoaderController loader = Add<LoaderController>("Loader");
            SplashScreensController splash = Add<SplashScreensController>("Splash Screens");
            List<Image> images = new List<Image>();
            List<RectTransform> transforms = new List<RectTransform>();
            // Three logo images are built inactive under the splash controller, and their Images
            // and RectTransforms go into two lists at matching indexes.
            for (int i = 1; i <= 3; i++)
            {
                Image image = Add<Image>("Logo " + i, splash.transform, false);
                images.Add(image);
                transforms.Add(image.rectTransform);
            }
            Set(splash, "splashScreenImages", images);
            Set(splash, "splashScreenTransforms", transforms);
            Set(splash, "splashScreenCount", 2);
            // When the splash screens finish, the LoaderController loads the Title scene.
            splash.EndVeiwSplashScreensEvent.AddListener(() => loader.LoadScene(Solitaire.Scenes.Title));
        }

        private static void Cheats()
        {
            // Three cheat windows, for the map, gameplay and the hidden-object rounds, sit under
            // one Cheats object.
            Cheats cheats = Add<Cheats>("Cheats");
            Set(cheats, "mapWindowObject", Window("Map Cheats", cheats.transform));
            Set(cheats, "gameplayWindowObject", Window("Gameplay Cheats", cheats.transform));
            Set(cheats, "minigameWindowObject", Window("Hidden Objects Cheats", cheats.transform));
        }
    }
}

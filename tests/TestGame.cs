// Starts the game as a user does, at the Loader scene with a fresh persistent folder, and finds
// what a user would see. Tests run one at a time: the engine stand-in is one per process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Solitaire;
using UnityEngine;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestGame
    {
        /// <summary>Starts at Loader; with a folder given, the persistent data found there is kept.</summary>
        public static string Start(string persistent = null)
        {
            Host.Reset();
            persistent ??= Path.Combine(Path.GetTempPath(), "solitaire-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(persistent);
            Host.PersistentDataPath = persistent;
            WindowsState.Directory = persistent;
            UnityEngine.Random.InitState(7);
            Example.Scenes.Register();
            Host.Start("Loader");
            return persistent;
        }

        /// <summary>Starts and skips the splash screens with a key until the title shows.</summary>
        public static string StartToTitle(string persistent = null)
        {
            string folder = Start(persistent);
            Assert.True(Host.RunUntil(() =>
            {
                if (Host.ActiveScene == "Loader" && Host.Time > 0.1f) Host.PressKey(KeyCode.Space);
                return Host.ActiveScene == "Title" && !LoadingScreen.Instance.LoadingObject.activeSelf;
            }, 30f), "the title screen did not show");
            return folder;
        }

        /// <summary>Starts, makes a profile with the default name and comes to the title.</summary>
        public static string StartWithProfile()
        {
            string folder = StartToTitle();
            Click(Find("Create Profile Window/Add"));
            return folder;
        }

        /// <summary>An object of the loaded scenes by a path whose first part names any object, e.g. "Create Profile Window/Add".</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in Host.All<Transform>().Select(t => t.gameObject))
            {
                if (root.name != parts[0]) continue;
                Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (found != null) return found.gameObject;
            }
            throw new InvalidOperationException("no object at " + path);
        }

        /// <summary>Clicks and lets the frame that delivers it run.</summary>
        public static void Click(GameObject target)
        {
            Host.Click(target);
            Host.Step();
        }

        public static void Key(KeyCode key)
        {
            Host.PressKey(key);
            Host.Step();
        }

        /// <summary>Loads a scene through the loading screen, as the game does, and waits for it.</summary>
        public static void WaitForScene(string scene, float seconds = 20f)
        {
            Assert.True(Host.RunUntil(() => Host.ActiveScene == scene && !LoadingScreen.Instance.LoadingObject.activeSelf, seconds), "scene " + scene + " did not show");
        }

        public static Profile Profile => ProfilesController.Instance.CurrentProfile;

        /// <summary>Runs the test with the data folder at a copy of Assets/Resources (root/Assets), after
        /// prepare has put its files under root, so the repository's data never changes.</summary>
        public static void WithDataCopy(Action<string> prepare, Action test)
        {
            string assets = Host.DataPath;
            string root = Path.Combine(Path.GetTempPath(), "solitaire-tests", Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(assets, "Resources"), "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(root, "Assets", Path.GetRelativePath(assets, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            prepare(root);
            try
            {
                Host.DataPath = Path.Combine(root, "Assets");
                test();
            }
            finally
            {
                Host.DataPath = assets;
                Directory.Delete(root, true);
            }
        }

        /// <summary>A PNG file's header, all that its size is read from.</summary>
        public static void WritePng(string path, int width, int height)
        {
            byte[] png = new byte[33];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
            new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width, (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height }.CopyTo(png, 16);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, png);
        }

        /// <summary>The rank one above, King to Ace.</summary>
        public static CardValues NextRank(CardValues value) => value == CardValues.King ? CardValues.Ace : value + 1;

        /// <summary>Nothing was logged as an exception since the game started.</summary>
        public static void NoNewExceptions() => Assert.DoesNotContain(Host.Errors, e => e.Contains("Exception"));

        /// <summary>Comes to a level as the map does (the profile's current world and level, after
        /// the change), and waits for the deal to end.</summary>
        public static string PlayLevel(int world, int level, Action<Profile> change = null, bool keepTutorial = false)
        {
            string folder = StartWithProfile();
            Profile.CurrentWorld = world;
            Profile.CurrentLevel = level;
            change?.Invoke(Profile);
            ScenesController.LoadSceneAsync("Gameplay");
            WaitForScene("Gameplay");
            WaitForDeal(keepTutorial);
            return folder;
        }

        /// <summary>Every field card landed, the first deck card turned up, the overlaps found; the
        /// level's tutorial, if it has one, skipped unless kept.</summary>
        public static void WaitForDeal(bool keepTutorial = false)
        {
            GameplayController c = GameplayController.Instance;
            Assert.True(Host.RunUntil(() => c.CardsOnThePlayingField.All(x => x.IsPlayable) && c.CardsInCollection.Count == 1 && !c.CardsInCollection[0].IsMove, 20f), "the cards were not dealt");
            Host.Run(0.1f);
            if (!keepTutorial && TutorialController.Instance.TutorialIsActive()) Click(Find("Tutorial/Tutorial Page " + TutorialController.Instance.CurrentPage.Id + "/Skip"));
        }
    }
}

// Issue: build, stand-ins and the start — from Loader to the title screen.
using System.IO;
using Microsoft.Win32;
using Solitaire;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts from a new, empty persistent folder, so every run behaves as a first start
    /// of the game.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartReachesTitleWithTheCreateWindowAndDefaultName()
        {
            // Start makes a new temp folder and points both Host.PersistentDataPath and
            // WindowsState.Directory at it, so no profile exists yet.
            TestGame.Start();
            // Waits until Title is active and the loading object is hidden, allowing 30 seconds
            // instead of the default 20.
            TestGame.WaitForScene("Title", 30f);

            Assert.Equal("Solitaire", File.ReadAllText(Path.Combine(WindowsState.Directory, "window_title.txt")));
            // With no saved profile, the title opens straight into the create window.
            Assert.True(TestGame.Find("Create Profile Window").activeInHierarchy);
            Assert.Equal("Player", ProfilesController.Instance.ProfileNameInputField.text);
            Assert.True(AudioController.Instance.CurrentTrack.Source.isPlaying);
            Assert.Equal(AudioKeys.TitleTrack, AudioController.Instance.CurrentTrack.Key);
            TestGame.NoNewExceptions();
        }

        [Fact]
        public void KeyDuringSplashSkipsToTheNextLogo()
        {
            TestGame.Start();
            Host.Run(0.5f);
            Assert.True(TestGame.Find("Logo 1").activeSelf);

            // Key presses and then steps one frame, so the next assertions see the switch.
            TestGame.Key(KeyCode.Space);

            Assert.False(TestGame.Find("Logo 1").activeSelf);
            Assert.True(TestGame.Find("Logo 2").activeSelf);
            // At 3.5 seconds in, Logo 2 still shows and the scene is still Loader, so Logo 2's
            // time counts from the skip and lasts over 3 seconds.
            Host.Run(3f);
            Assert.True(TestGame.Find("Logo 2").activeSelf);
            Assert.Equal("Loader", Host.ActiveScene);
        }

        [Fact]
        public void SplashShowsEachLogoForItsTimeThenLoadsTitle()
        {
            TestGame.Start();
            // Logo 1 is still up at 3.7 seconds and gone by 3.8, so its time falls between them.
            Host.Run(3.7f);
            Assert.True(TestGame.Find("Logo 1").activeSelf);
            Host.Run(0.1f);
            Assert.True(TestGame.Find("Logo 2").activeSelf);
            // After another 3.8 seconds Logo 2 has ended and the loading screen has started the
            // Title load.
            Host.Run(3.8f);
            Assert.False(TestGame.Find("Logo 2").activeSelf);
            Assert.True(LoadingScreen.Instance.LoadingObject.activeSelf);
            TestGame.WaitForScene("Title");
        }

        [Fact]
        public void LogoFolderGivesTheSplashItsImagesAtTheirOwnSize()
        {
            // The PNG goes to root/logo, beside the copied Assets folder that becomes the data
            // path.
            TestGame.WithDataCopy(root => TestGame.WritePng(Path.Combine(root, "logo", "1.png"), 40, 20), () =>
            {
                TestGame.Start();
                Host.Run(0.5f);
                Image logo = TestGame.Find("Logo 1").GetComponent<Image>();
                Assert.True(logo.gameObject.activeSelf);
                // WritePng stores 40 and 20 big-endian at byte 16, and the image is sized from
                // those two values.
                Assert.Equal(new Vector2(40, 20), logo.rectTransform.sizeDelta);
                Assert.Equal(1, SplashScreensController.Instance.SplashScreenCount);
            });
        }
    }
}

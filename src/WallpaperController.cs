/*
 * Lets the player page through background sprites in a window, showing a lock overlay for
 * backgrounds whose world or level the current profile has not opened, and applies an unlocked one
 * as the Windows desktop wallpaper. Backgrounds, WorldsToAvailable and LevelsToAvailable are read
 * in parallel at CurrentBack. SetBack redraws the preview, lock state and paging buttons from that
 * index. The wallpaper is applied by writing style values under the user's Control Panel\Desktop
 * registry key and then calling SystemParametersInfo with a JPEG from StreamingAssets. Awake calls
 * SetBack, so ProfilesController.Instance must exist by then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

namespace Solitaire
{
    public class WallpaperController : MonoBehaviour
    {
        #region Variables

        #region Private const

        /// <summary>
        /// Win32 values for SystemParametersInfo: the action that sets the desktop wallpaper, and
        /// flags that write the change to the user profile and broadcast it; OR-ed together the
        /// flags give 0x3.
        /// </summary>
        private const int SPI_SETDESKWALLPAPER = 20;
        private const int SPIF_UPDATEINIFILE = 0x1;
        private const int SPIF_SENDWININICHANGE = 0x2;

        #endregion

        #region Private

        [SerializeField]
        private GameObject wallpapersWindow;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private GameObject lockBackgroundObject;

        [SerializeField]
        private GameObject setWallpaperButton;

        /// <summary>
        /// World number per background, read at the same index as Backgrounds.
        /// </summary>
        [Space]
        [SerializeField]
        private List<int> worldsToAvailable;

        /// <summary>
        /// Level number per background within the world at the same index.
        /// </summary>
        [Space]
        [SerializeField]
        private List<int> levelsToAvailable;

        [Space]
        [SerializeField]
        private List<Sprite> backgrounds;

        [Space]
        [SerializeField]
        private ButtonState nextButton;

        [SerializeField]
        private ButtonState previousButton;

        /// <summary>
        /// Zero-based index into all three parallel lists.
        /// </summary>
        [SerializeField]
        private int currentBack;

        #endregion

        #region Public

        public enum Style : int
        {
            Tiled,
            Centered,
            Stretched
        }

        public GameObject WallpapersWindow
        {
            get { return wallpapersWindow; }
            set { wallpapersWindow = value; }
        }
        public Image BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; }
        }
        public GameObject LockBackgroundObject
        {
            get { return lockBackgroundObject; }
            set { lockBackgroundObject = value; }
        }
        public GameObject SetWallpaperButton
        {
            get { return setWallpaperButton; }
            set { setWallpaperButton = value; }
        }
        public List<int> WorldsToAvailable
        {
            get { return worldsToAvailable; }
            set { worldsToAvailable = value; }
        }
        public List<int> LevelsToAvailable
        {
            get { return levelsToAvailable; }
            set { levelsToAvailable = value; }
        }
        public List<Sprite> Backgrounds
        {
            get { return backgrounds; }
            set { backgrounds = value; }
        }
        public ButtonState NextButton
        {
            get { return nextButton; }
            set { nextButton = value; }
        }
        public ButtonState PreviousButton
        {
            get { return previousButton; }
            set { previousButton = value; }
        }
        public int CurrentBack
        {
            get { return currentBack; }
            set { currentBack = value; }
        }
        #endregion

        #endregion


        #region MonoBehaviour

        #region Functions

        private void Awake()
        {
            SetBack();
        }
        #endregion

        #endregion



        #region Custom

        #region Functions

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        /// <summary>
        /// Index is zero-based, but files are numbered from one: index 0 maps to "Background 1.jpg"
        /// under StreamingAssets/Backgrounds, which a build keeps as files that Windows can read.
        /// </summary>
        public static void Set(int index, Style style)
        {
            string path = Application.streamingAssetsPath + "/Backgrounds/Background " + (index + 1) + ".jpg";

            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);

            // Each style writes one WallpaperStyle and TileWallpaper pair as strings: Stretched 2
            // and 0, Centered 1 and 0, Tiled 1 and 1.
            if (style == Style.Stretched)
            {
                key.SetValue(@"WallpaperStyle", 2.ToString());
                key.SetValue(@"TileWallpaper", 0.ToString());
            }

            if (style == Style.Centered)
            {
                key.SetValue(@"WallpaperStyle", 1.ToString());
                key.SetValue(@"TileWallpaper", 0.ToString());
            }

            if (style == Style.Tiled)
            {
                key.SetValue(@"WallpaperStyle", 1.ToString());
                key.SetValue(@"TileWallpaper", 1.ToString());
            }
            key.Close();
            // Any exception from the native call is swallowed, so Set returns normally with the
            // registry values already written.
            try
            {
                SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs the given AppleScript through osascript, passing it inside single quotes as one -e
        /// argument, and restores the previous fullscreen state afterwards.
        /// </summary>
        private IEnumerator SetWallpaperOnMac(string command)
        {
            bool tempFullScreenState = Screen.fullScreen;

            //setting fullscreen to false otherwise wallpaper is not shown after script execution
            Screen.fullScreen = false;

            //delay to give the OS time to transition to window mode
            yield return new WaitForSeconds(0.5f);

            System.Diagnostics.Process proc = new System.Diagnostics.Process()
            {
                StartInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "osascript",
                    Arguments = string.Format("-e '{0}'", command),
                    UseShellExecute = false,
                    RedirectStandardOutput = true

                }
            };

            // The process is started without waiting for it to exit; the half-second wait below is
            // the only delay before fullscreen is restored.
            proc.Start();

            yield return new WaitForSeconds(0.5f);

            Screen.fullScreen = tempFullScreenState;

            yield return null;
        }


        /// <summary>
        /// Every open or close resets the view to the first background; the button checks are
        /// repeated here because SetBack skips them when there is no current profile.
        /// </summary>
        public void EnableWallpaperWindow(bool value)
        {
            WallpapersWindow.SetActive(value);

            CurrentBack = 0;

            SetBack();

            if (value)
            {
                if (CurrentBack == 0)
                {
                    PreviousButton.Disabled();
                }
                else
                {
                    PreviousButton.Enabled();
                }

                if (CurrentBack == Backgrounds.Count - 1)
                {
                    NextButton.Disabled();
                }
                else
                {
                    NextButton.Enabled();
                }
            }
        }

        /// <summary>
        /// No bounds check here; the range is kept by SetBack disabling NextButton at the last
        /// index and PreviousButton at index 0.
        /// </summary>
        public void NextBack()
        {
            CurrentBack += 1;

            SetBack();
        }
        public void PreviosBack()
        {
            CurrentBack -= 1;

            SetBack();
        }

        public void SetBack()
        {
            if (ProfilesController.Instance.CurrentProfile != null)
            {
                // A background counts as unlocked only when both its world and that world's level
                // are open; for CurrentBack 2 it checks world WorldsToAvailable[2] and level
                // LevelsToAvailable[2].
                bool isOpen = ProfilesController.Instance.CurrentProfile.GetWorldData(WorldsToAvailable[CurrentBack]).IsOpen && ProfilesController.Instance.CurrentProfile.GetLevelData(WorldsToAvailable[CurrentBack], LevelsToAvailable[CurrentBack]).IsOpen;

                // A locked background is still previewed, but with the lock overlay shown and the
                // set button hidden.
                LockBackgroundObject.SetActive(!isOpen);
                SetWallpaperButton.SetActive(isOpen);

                BackgroundImage.sprite = Backgrounds[CurrentBack];

                if (CurrentBack == 0)
                {
                    PreviousButton.Disabled();
                }
                else
                {
                    PreviousButton.Enabled();
                }

                if (CurrentBack == Backgrounds.Count - 1)
                {
                    NextButton.Disabled();
                }
                else
                {
                    NextButton.Enabled();
                }
            }
        }

        /// <summary>
        /// Passes the zero-based CurrentBack, so Backgrounds[i] must match the file Background i +
        /// 1.jpg for the preview and the wallpaper to agree.
        /// </summary>
        public void SetWallpaper()
        {
            Set(CurrentBack, Style.Stretched);
        }

        #endregion

        #endregion

    }
}

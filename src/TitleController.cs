/*
 * Handles the title screen buttons. Its methods toggle window objects assigned in the inspector
 * and forward the options and profile windows to their controllers' singletons. Others load the
 * trophies or map scene or quit the application. Play goes through a difficulty check first, so a
 * profile without a chosen mode sees the difficulty window before the map.
 */
using UnityEngine;

namespace Solitaire
{
    public class TitleController : MonoBehaviour
    {
        #region Fields & Properties

        [Space]
        [Header("Windows")]
        [SerializeField]
        private GameObject extraWindowObject;
        [SerializeField]
        private GameObject storysWindowObject;
        [SerializeField]
        private GameObject wallpaperWindowObject;
        [SerializeField]
        private GameObject difficultyWindowObject;

        public GameObject ExtraWindowObject { get => extraWindowObject; set => extraWindowObject = value; }
        public GameObject StorysWindowObject { get => storysWindowObject; set => storysWindowObject = value; }
        public GameObject WallpaperWindowObject { get => wallpaperWindowObject; set => wallpaperWindowObject = value; }
        public GameObject DifficultyWindowObject { get => difficultyWindowObject; set => difficultyWindowObject = value; }

        #endregion

        #region Methods

        public void EnableExtrasWindow(bool value)
        {
            ExtraWindowObject.SetActive(value);
        }

        public void EnableStorysWindow(bool value)
        {
            StorysWindowObject.SetActive(value);
        }

        public void EnableWallpaperWindow(bool value)
        {
            WallpaperWindowObject.SetActive(value);
        }

        /// <summary>
        /// This toggles DifficultyWindowObject, the same object RequestPlay opens.
        /// </summary>
        public void EnableMinigamesWindow(bool value)
        {
            DifficultyWindowObject.SetActive(value);
        }

        public void EnableOptionsWindow(bool value)
        {
            // The OptionsController singleton must exist when the button is pressed.
            OptionsController.Instance.EnableOptionsWindows(value);
        }

        public void LoadAwards()
        {
            ScenesController.LoadSceneAsync(Scenes.Trophies);
        }

        public void EnableProfilesWindow(bool value)
        {
            // The ProfilesController singleton owns the profile window, so this only forwards the
            // flag.
            ProfilesController.Instance.EnableProfileWindow(value);
        }

        public void RequestPlay()
        {
            // Blank means no difficulty was chosen yet. The difficulty window appears instead of
            // the map.
            if (ProfilesController.Instance.CurrentProfile.DifficultyMode == DifficultyModeTypes.Blank)
            {
                DifficultyWindowObject.SetActive(true);
            }
            else
            {
                ScenesController.LoadSceneAsync(Scenes.Map);
            }
        }

        public void RequestExit()
        {
            // Application.Quit has no effect when running inside the Unity editor.
            Application.Quit();
        }

        #endregion
    }
}

/*
 * Static scene helpers. LoadScene records the active scene's name in LastActiveScene, then loads
 * the named scene synchronously. LoadSceneAsync hands the name to LoadingScreen, which must be
 * assigned before that call, and leaves LastActiveScene unchanged. Scenes lists the scene names
 * these methods are given.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Solitaire
{
    public class ScenesController : MonoBehaviour
    {
        private static string lastActiveScene;
        
        public static string LastActiveScene { get => lastActiveScene; set => lastActiveScene = value; }

        private static LoadingScreen loadingScreen;

        public static LoadingScreen LoadingScreen { get => loadingScreen; set => loadingScreen = value; }

        public static string GetActiveSceneName()
		{
            return SceneManager.GetActiveScene().name;
        }

        public static bool isActiveScene(string value)
        {
            return GetActiveSceneName() == value;
        }

        public static void LoadScene(string value)
        {
            LastActiveScene = GetActiveSceneName();
            SceneManager.LoadScene(value);
        }

        public static void LoadSceneAsync(string value)
        {
            LoadingScreen.Load(value);
        }
    }

    /// <summary>
    /// SceneManager.LoadScene finds a scene by name only if it is in the build settings, so these
    /// strings must match those names exactly.
    /// </summary>
    public struct Scenes
    {
        public static string Loader => "Loader";
        public static string Title => "Title";
        public static string Map => "Map";
        public static string Gameplay => "Gameplay";
        public static string HiddenObjects => "Hidden Objects";
        public static string Trophies => "Trophies";
    }
}

/*
 * Loads numbered splash images into a fixed set of image slots and shows them one after another
 * for 3.75 seconds each; once loading has finished, any key press skips ahead. Images come from a
 * logo folder in the parent of the data folder if it exists, otherwise from Resources/logo inside
 * it; with neither, the slots keep their assigned sprites and SplashScreenCount keeps its
 * serialized value. SetSplash and NextSplash start each other as coroutines, forming a chain.
 * After the last slot the chain hides the images, disables this component, clears Instance and
 * fires EndVeiwSplashScreensEvent. Nothing runs until Initialize is called.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Solitaire
{
    public class SplashScreensController : MonoBehaviour
    {
        #region Variables

        #region Private

        private static SplashScreensController instance;

        [SerializeField]
        private List<Image> splashScreenImages;

        [SerializeField]
        private List<RectTransform> splashScreenTransforms;

        /// <summary>
        /// Number of slots cycled through; replaced by the count of loaded files when at least one
        /// is found.
        /// </summary>
        [Space]
        [SerializeField]
        private int splashScreenCount;

        /// <summary>
        /// Zero-based slot currently shown; showing starts from its serialized value.
        /// </summary>
        [Space]
        [SerializeField]
        private int currentSplashScreen;

        /// <summary>
        /// Stays false while ShowSplashScreens loads, so Update ignores key presses until loading
        /// finishes.
        /// </summary>
        [Space]
        [SerializeField]
        private bool initialized;

        [Space]
        [SerializeField]
        private UnityEvent endVeiwSplashScreensEvent;

        #endregion

        #region Public

        public static SplashScreensController Instance
        {
            get { return instance; }
            set { instance = value; }
        }
        public List<Image> SplashScreenImages
        {
            get { return splashScreenImages; }
            set { splashScreenImages = value; }
        }
        public List<RectTransform> SplashScreenTransfroms
        {
            get { return splashScreenTransforms; }
            set { splashScreenTransforms = value; }
        }
        public int SplashScreenCount
        {
            get { return splashScreenCount; }
            set { splashScreenCount = value; }
        }
        public int CurrentSplashScreen
        {
            get { return currentSplashScreen; }
            set { currentSplashScreen = value; }
        }
        public bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }
        public UnityEvent EndVeiwSplashScreensEvent
        {
            get { return endVeiwSplashScreensEvent; }
            set { endVeiwSplashScreensEvent = value; }
        }

        #endregion

        #endregion


        #region MonoBehaviour

        #region Functions

        private void Awake()
        {
            Instance = this;
        }

        #endregion

        #endregion


        #region Custom

        #region Functions

        public void Initialize()
        {
            StartCoroutine(ShowSplashScreens());
        }
        /// <summary>
        /// StopAllCoroutines cancels the pending 3.75 second wait in SetSplash, so a skip advances
        /// one slot instead of two.
        /// </summary>
        private void Update()
        {
            if (Input.anyKeyDown && Initialized)
            {
                StopAllCoroutines();

                StartCoroutine(NextSplash());
            }
        }

        private IEnumerator ShowSplashScreens()
        {
            // The outer folder takes priority: if it exists but holds no matching files, nothing
            // is shown, the Resources folder is not tried, and Initialized still turns true.
            if (Directory.Exists(Application.dataPath + "/../logo"))
            {
                // Found files fill the slots in order, so a gap (1 and 3 present, 2 missing) shows
                // 1 and 3 in slots 0 and 1.
                int loadedCount = 0;
                for (int i = 0; i < SplashScreenImages.Count; i++)
                {
                    string nameToResolvePNG = Application.dataPath + "/../logo/" + (i + 1) + ".png";
                    string nameToResolveJPG = Application.dataPath + "/../logo/" + (i + 1) + ".jpg";

                    // For each number the .png file wins over the .jpg; an empty result means
                    // neither exists and the number is skipped.
                    string nameToResolve = File.Exists(nameToResolvePNG) ? nameToResolvePNG : File.Exists(nameToResolveJPG) ? nameToResolveJPG : "";

                    if(nameToResolve != "")
                    {
                        // Yielding the WWW suspends the coroutine until the local file has loaded.
                        WWW www = new WWW("file:///" + nameToResolve);
                        yield return www;

                        // The sprite uses a bottom-left pivot and 10 pixels per unit, and the
                        // slot's RectTransform is sized to the texture's pixel size, so a 1920 by
                        // 1080 file gives a 1920 by 1080 rect.
                        SplashScreenImages[loadedCount].sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 10.0f);
                        SplashScreenTransfroms[loadedCount].sizeDelta = new Vector2(www.texture.width, www.texture.height);
                        www.Dispose();

                        loadedCount += 1;
                    }    
                }

                if(loadedCount > 0)
                {
                    SplashScreenCount = loadedCount;
                    StartCoroutine(SetSplash(CurrentSplashScreen));
                }
            }
            else if(Directory.Exists(Application.dataPath + "/Resources/logo/"))
            { 
                // Same loading steps as the outer folder, reading from Resources/logo under the
                // data folder.
                int loadedCount = 0;
                for (int i = 0; i < SplashScreenImages.Count; i++)
                {
                    string nameToResolvePNG = Application.dataPath + "/Resources/logo/" + (i + 1) + ".png";
                    string nameToResolveJPG = Application.dataPath + "/Resources/logo/" + (i + 1) + ".jpg";

                    string nameToResolve = File.Exists(nameToResolvePNG) ? nameToResolvePNG : File.Exists(nameToResolveJPG) ? nameToResolveJPG : "";

                    if(nameToResolve != "")
                    {
                        WWW www = new WWW("file:///" + nameToResolve);
                        yield return www;

                        SplashScreenImages[loadedCount].sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 10.0f);
                        SplashScreenTransfroms[loadedCount].sizeDelta = new Vector2(www.texture.width, www.texture.height);
                        www.Dispose();

                        loadedCount += 1;
                    }    
                }

                if(loadedCount > 0)
                {
                    SplashScreenCount = loadedCount;
                    StartCoroutine(SetSplash(CurrentSplashScreen));
                }
            }
            else
            {
                // No logo folder: the serialized sprites and SplashScreenCount are shown as they
                // stand.
                StartCoroutine(SetSplash(CurrentSplashScreen));
            }

            Initialized = true;
        }
        /// <summary>
        /// Advances one slot; with SplashScreenCount 3 and slot 2 showing, slot 3 is not below 3,
        /// so the ending branch runs.
        /// </summary>
        private IEnumerator NextSplash()
        {
            CurrentSplashScreen += 1;

            if (CurrentSplashScreen < SplashScreenCount)
            {
                StartCoroutine(SetSplash(CurrentSplashScreen));

                yield return null;
            }
            else
            {
                for (int i = 0; i < SplashScreenCount; i++)
                {
                    SplashScreenImages[i].gameObject.SetActive(false);
                }

                enabled = false;

                Instance = null;

                EndVeiwSplashScreensEvent.Invoke();
            }
        }

        /// <summary>
        /// Hides the first SplashScreenCount images, shows the chosen one, then after 3.75 seconds
        /// continues the chain through NextSplash.
        /// </summary>
        private IEnumerator SetSplash(int value)
        {
            for (int i = 0; i < SplashScreenCount; i++)
            {
                SplashScreenImages[i].gameObject.SetActive(false);
            }
            SplashScreenImages[value].gameObject.SetActive(true);

            yield return new WaitForSeconds(3.75f);

            StartCoroutine(NextSplash());
        }

        #endregion

        #endregion
    }
}

/*
 * Persistent singleton that loads scenes asynchronously behind a loading overlay with a progress
 * bar. Load starts a single-mode load with scene activation held back, shows the overlay and
 * empties the bar. Update fills the bar over AnimationTime and, once that time is spent and the
 * load reports 0.9, schedules Activate after DestroyTime. Activate plays the Disable animation,
 * lets the scene switch and clears Loading, so a new Load is accepted again. Every loaded scene
 * then triggers Resources.UnloadUnusedAssets.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Solitaire
{
    public class LoadingScreen : MonoBehaviour
    {
        private static LoadingScreen instance;
        /// <summary>
        /// Kept from Load so that Update can read progress and Activate can release the scene.
        /// </summary>
        AsyncOperation asyncLoading;

        [Space]
        [SerializeField]
        private float animationTime = 2.5f;

        [Space]
        [SerializeField]
        private Animator animator;

        [Space]
        [SerializeField]
        private float destroyTime = 0.25f;

        /// <summary>
        /// True from Load until Activate; while it is set, further Load calls are ignored.
        /// </summary>
        [Space]
        [SerializeField]
        private bool loading;

        [Space]
        [SerializeField]
        private GameObject loadingObject;

        [Space]
        [SerializeField]
        private Image progressImage;



        public static LoadingScreen Instance
        {
            get
            {
                return instance;
            }

            set
            {
                instance = value;
            }
        }

        public AsyncOperation AsyncLoading
        {
            get
            {
                return asyncLoading;
            }

            set
            {
                asyncLoading = value;
            }
        }

        public Animator Animator
        {
            get
            {
                return animator;
            }

            set
            {
                animator = value;
            }
        }

        public float AnimationTime
        {
            get
            {
                return animationTime;
            }

            set
            {
                animationTime = value;
            }
        }
        public float DestroyTime
        {
            get
            {
                return destroyTime;
            }

            set
            {
                destroyTime = value;
            }
        }
        public bool Loading
        {
            get
            {
                return loading;
            }

            set
            {
                loading = value;
            }
        }
        public GameObject LoadingObject
        {
            get
            {
                return loadingObject;
            }

            set
            {
                loadingObject = value;
            }
        }
        public Image ProgressImage
        {
            get
            {
                return progressImage;
            }

            set
            {
                progressImage = value;
            }
        }


        private void Awake()
        {
            Instance = this;

            SceneManager.sceneLoaded += OnSceneLoaded;

            ScenesController.LoadingScreen = this;

            DontDestroyOnLoad(gameObject);


        }

        private void Update()
        {
            if (Loading)
            {
                // The unfilled share goes up by deltaTime/AnimationTime while AnimationTime itself
                // shrinks, so the bar fills evenly and is full when the time is up.
                if (AnimationTime > 0)
                {
                    ProgressImage.fillAmount += (1 - ProgressImage.fillAmount) * Time.deltaTime / AnimationTime;
                    // Example: with 2.5 s and frames of 0.5 s, the fill goes 0.2, 0.4, 0.6, 0.8
                    // and reaches 1 just as the time reaches 0.
                    AnimationTime -= Time.deltaTime;
                }
                else if (AsyncLoading.progress >= 0.9f && Loading == true && !IsInvoking("Activate"))
                {
                    // Queued once; Activate clears Loading.
                    Invoke("Activate", DestroyTime);
                }
            }
        }

        public bool IsActive()
        {
            return LoadingObject.activeInHierarchy;
        }

        public void Load(string value = null)
        {
            if (!Loading)
            {
                Loading = true;

                ProgressImage.fillAmount = 0;

                LoadingObject.SetActive(true);

                AsyncLoading = SceneManager.LoadSceneAsync(value, LoadSceneMode.Single);
                AsyncLoading.allowSceneActivation = false;
                // The scene switch is deferred, so the active scene read here is still the one
                // being left.
                ScenesController.LastActiveScene = ScenesController.GetActiveSceneName();
            }
        }

        private void Activate()
        {
            // Update has used AnimationTime up to zero or below, so it is reset here; later loads
            // therefore run the bar over 1.5 seconds rather than the serialized 2.5.
            AnimationTime = 1.5f;
            // LoadingObject stays active here; EventAlertSystemController waits for it to become
            // inactive as well as for Loading to clear.
            Animator.Play("Disable");
            AsyncLoading.allowSceneActivation = true;
            Loading = false;
        }


        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Runs after every scene load, because the handler is added in Awake and this class
            // never removes it.
            Resources.UnloadUnusedAssets();
        }

    }
}

/*
 * Runs the on-screen dialog as a scene-wide singleton: it picks a page, shows each step's
 * background, text, skip button and character animation, and advances on click or on a timer. A
 * page opens automatically from Start, by index or by key. On opening, the page's id is marked in
 * the current profile, and both opening paths skip ids whose stored state is Achieved. DialogPage
 * calls back into ShowStep for each step. Closing, whether by passing the last step or by
 * skipping, clears CurrentPage, hides the background and raises ClosingDialogEvent.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Solitaire
{
    public class DialogsController : MonoBehaviour
    {
        private static DialogsController instance;
        [SerializeField]
        private Animator animator = null;
        [SerializeField]
        private Image backgroundImage = null;
        [SerializeField]
        private TMP_Text dialogText = null;
        [SerializeField]
        private GameObject skipButtonObject = null;

        /// <summary>
        /// Searched in list order; with duplicate keys, only the first match can be opened by key.
        /// </summary>
        [Space]
        [SerializeField]
        List<DialogPage> dialogPages;

        /// <summary>
        /// Set when a page opens and cleared when it closes. GetDialogIsActive and NextStep take
        /// null to mean no dialog is open.
        /// </summary>
        [HideInInspector]
        private DialogPage currentPage = null;

        [Space]
        [SerializeField]
        private UnityEvent closingDialogEvent = null;

        /// <summary>
        /// Gates mouse-up advancing in Update. LockClick clears it at the start of each step and
        /// sets it after the step's lock time.
        /// </summary>
        [Space]
        [SerializeField]
        private bool isClickAvailable = false;


        public static DialogsController Instance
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

        public Image BackgroundImage
        {
            get
            {
                return backgroundImage;
            }
            set
            {
                backgroundImage = value;
            }
        }

        public TMP_Text DialogText
        {
            get
            {
                return dialogText;
            }
            set
            {
                dialogText = value;
            }
        }

        public GameObject SkipButtonObject
        {
            get
            {
                return skipButtonObject;
            }
            set
            {
                skipButtonObject = value;
            }
        }

        public List<DialogPage> DialogPages
        {
            get
            {
                return dialogPages;
            }
            set
            {
                dialogPages = value;
            }
        }

        public DialogPage CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                currentPage = value;
            }
        }

        public UnityEvent ClosingDialogEvent
        {
            get
            {
                return closingDialogEvent;
            }
            set
            {
                closingDialogEvent = value;
            }
        }

        public bool IsClickAvailable
        {
            get
            {
                return isClickAvailable;
            }
            set
            {
                isClickAvailable = value;
            }
        }



        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Runs from Start rather than Awake so that Instance is already set when the opened page
        /// calls back into ShowStep.
        /// </summary>
        private void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Opens the first autoplay page, in list order, that is not yet Achieved and whose
        /// LevelIdToAvailable is at most the profile's MaximumAvailableLevel. For example, with
        /// maximum level 5, a page needing level 3 qualifies and one needing 6 does not. An
        /// exception while testing a page is swallowed and the scan moves on. If no page qualifies,
        /// ClosingDialogEvent fires at once, so listeners run as they would after a dialog closes.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < DialogPages.Count; i++)
            {
                if (DialogPages[i].Autoplay)
                {
                    try
                    {
                        if (ProfilesController.Instance.CurrentProfile.MaximumAvailableLevel >= DialogPages[i].LevelIdToAvailable && !ProfilesController.Instance.CurrentProfile.GetDialogsShowedStateWithId(DialogPages[i].Id).Achieved)
                        {
                            EnablePage(i);
                            return;
                        }
                    }
                    catch { }
                }
            }
            ClosingDialogEvent?.Invoke();
        }

        /// <summary>
        /// Any left-button release anywhere advances the dialog, but only after the current step's
        /// lock time has passed.
        /// </summary>
        private void Update()
        {
            if(Input.GetMouseButtonUp(0) && IsClickAvailable)
            {
                NextStep();
            }
        }

        public bool GetDialogIsActive()
        {
            return CurrentPage != null;
        }

        /// <summary>
        /// Stops the step timers first, so AutoClick cannot advance a page that is being closed.
        /// Unlike the close at the end of NextStep, this also returns the animator to the "Dialogs
        /// Idle" state.
        /// </summary>
        public void SkipDialog()
        {
            StopAllCoroutines();
            Animator.Play("Dialogs Idle");
            IsClickAvailable = false;
            CurrentPage?.EndDialogEvent?.Invoke();
            CurrentPage = null;
            BackgroundImage.gameObject.SetActive(false);
            ClosingDialogEvent?.Invoke();
        }

        /// <summary>
        /// The Achieved check, Initialize and saving the shown state share one try block. An
        /// out-of-range index, a null profile or a page with no steps is swallowed, and if
        /// Initialize throws, the state is not saved. The state is saved after Initialize, so the
        /// start event and first step run first.
        /// </summary>
        public void EnablePage(int value)
        {
            try
            {
                if (!ProfilesController.Instance.CurrentProfile.GetDialogsShowedStateWithId(DialogPages[value].Id).Achieved)
                {
                    CurrentPage = DialogPages[value];
                    CurrentPage.Initialize();
                    BackgroundImage.gameObject.SetActive(true);

                    ProfilesController.Instance.CurrentProfile.SetDialogsShowedStateWithId(DialogPages[value].Id, true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens the first page whose Key equals key; if that page is already Achieved, it raises
        /// the page's AchievedEvent instead. There is no try block here, so exceptions reach the
        /// caller. An unknown key does nothing, not even ClosingDialogEvent.
        /// </summary>
        public void EnablePage(string key)
        {
            for (int i = 0; i < DialogPages.Count; i++)
            {
                if(DialogPages[i].Key == key)
                {
                    if (!ProfilesController.Instance.CurrentProfile.GetDialogsShowedStateWithId(DialogPages[i].Id).Achieved)
                    {
                        CurrentPage = DialogPages[i];
                        CurrentPage.Initialize();
                        BackgroundImage.gameObject.SetActive(true);

                        ProfilesController.Instance.CurrentProfile.SetDialogsShowedStateWithId(DialogPages[i].Id, true);
                    }
                    else
                    {
                        DialogPages[i].AchievedEvent?.Invoke();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// StopAllCoroutines cancels the previous step's lock and auto-advance timers before new
        /// ones start, so only the current step's timers change state. Every step auto-advances
        /// after its AutoClickTime seconds; a time of 0 advances almost at once. This method is
        /// also reached from inside AutoClick through NextStep, and it stops that coroutine too.
        /// </summary>
        public void ShowStep(DialogStep step)
        {
            StopAllCoroutines();
            StartCoroutine(LockClick(step.LockClickTime));
            StartCoroutine(AutoClick(step.AutoClickTime));

            BackgroundImage.sprite = step.StepBackgroundSprite;
            BackgroundImage.color = step.StepColor;
            SkipButtonObject.SetActive(step.AvailableSkipButton);

            // An empty TextKey keeps the previous step's text on screen.
            if (step.TextKey != "")
            {
                DialogText.text = Localizator.GetText(step.TextKey);
            }


            // Blank means no animation for this step.
            if (step.Animation != DialogAnimations.Blank)
            {
                // Main-character cases play the selected character's animation, and NPC cases play
                // the other character's. For example, with Character1 selected, NPCShow plays
                // "Character2Show". If the selection is neither character, nothing plays. Other
                // values play the animator state named exactly like the enum value.
                switch (step.Animation)
                {
                    case DialogAnimations.MainCharacterShow:
                        if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Character1)
                        {
                            Animator.Play(DialogAnimations.Character1Show.ToString());
                        }
                        else if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Character2)
                        {
                            Animator.Play(DialogAnimations.Character2Show.ToString());
                        }
                        break;
                    case DialogAnimations.MainCharacterHide:
                        if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Character1)
                        {
                            Animator.Play(DialogAnimations.Character1Hide.ToString());
                        }
                        else if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Character2)
                        {
                            Animator.Play(DialogAnimations.Character2Hide.ToString());
                        }
                        break;
                    case DialogAnimations.NPCShow:
                        if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Character1)
                        {
                            Animator.Play(DialogAnimations.Character2Show.ToString());
                        }
                        else if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Character2)
                        {
                            Animator.Play(DialogAnimations.Character1Show.ToString());
                        }
                        break;
                    case DialogAnimations.NPCHide:
                        if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Character1)
                        {
                            Animator.Play(DialogAnimations.Character2Hide.ToString());
                        }
                        else if (ProfilesController.Instance.CurrentProfile.SelectedDialogCharacter == DialogCharacters.Character2)
                        {
                            Animator.Play(DialogAnimations.Character1Hide.ToString());
                        }
                        break;
                    default:
                        Animator.Play(step.Animation.ToString());
                        break;
                }
            }
        }

        public void NextStep()
        {
            if(CurrentPage != null)
            {
                // A false result means the page has run past its last step. EndDialogEvent runs
                // while CurrentPage is still set, and ClosingDialogEvent runs only after it is
                // cleared.
                if (!CurrentPage.IncreaseStep())
                {
                    StopAllCoroutines();
                    IsClickAvailable = false;
                    BackgroundImage.gameObject.SetActive(false);
                    CurrentPage?.EndDialogEvent?.Invoke();
                    CurrentPage = null;

                    ClosingDialogEvent?.Invoke();
                }
            }
        }

        public void PreviousStep()
        {
            if (CurrentPage != null)
            {
                CurrentPage.DecreaseStep();
            }
        }


        IEnumerator LockClick(int time)
        {
            IsClickAvailable = false;
            yield return new WaitForSeconds((float)time);
            IsClickAvailable = true;
        }

        /// <summary>
        /// Advances after time whole seconds unless ShowStep or a close stops it first.
        /// </summary>
        IEnumerator AutoClick(int time)
        {
            yield return new WaitForSeconds((float)time);
            NextStep();
        }


        public void SendAlert(string name)
        {
            EventAlertSystemController.Instance.ShowAlert(name);
        }
    }
}

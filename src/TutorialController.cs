/*
 * Holds the tutorial pages and tracks the one currently shown. EnablePage activates the page with
 * a matching Id and deactivates all others. Reset, Skip and TutorialIsActive then act on that
 * CurrentPage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    public class TutorialController : MonoBehaviour
    {
        #region Fields & Properties

        private static TutorialController instance;

        [SerializeField]
        private List<TutorialPage> pages;
        [SerializeField]
        private TutorialPage currentPage;

        public static TutorialController Instance { get => instance; set => instance = value; }
        public List<TutorialPage> Pages { get => pages; set => pages = value; }
        public TutorialPage CurrentPage { get => currentPage; set => currentPage = value; }

        #endregion

        #region Methods

        private void Awake()
        {
            Instance = this;
        }

        public void Reset()
        {
            // With no page selected yet, Reset does nothing.
            if (this.CurrentPage != null)
            {
                this.CurrentPage.Reset();
            }
        }

        public bool TutorialIsActive() 
        {
            try 
            {
                // A page counts as running while its step index is below its step count. Any
                // exception, such as no current page, is treated as inactive.
                return this.CurrentPage.CurrentStep < this.CurrentPage.PageSteps.Count;
            }
            catch 
            {
                return false;
            }
        }

        public void Skip()
        {
            // Setting the index to the step count makes NextStep move past the end. That invokes
            // the page's close event and hides the page.
            this.CurrentPage.CurrentStep = this.CurrentPage.PageSteps.Count;

            this.CurrentPage.NextStep();
        }

        public void EnablePage(int id)
        {
            for (int i = 0; i < this.Pages.Count; i++)
            {
                if (this.Pages[i].Id == id)
                {
                    this.Pages[i].gameObject.SetActive(true);
                    this.CurrentPage = this.Pages[i];

                    // With duplicate Ids every match is activated, and the last one becomes
                    // CurrentPage.
                    continue;
                }

                this.Pages[i].gameObject.SetActive(false);
            }
        }

        public void GetTutorialAchievement()
        {
            // Adds one to the TrophiesType1 quantity on the current profile.
            ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType1, 1);
        }

        #endregion
    }
}

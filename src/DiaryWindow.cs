/*
 * Shows one diary page at a time from DiaryPages, with left and right corner objects that reflect
 * whether the neighbouring page is unlocked. The page index is static, so the last page viewed
 * survives closing and reopening the window. Its setter clamps through Instance, which means Awake
 * must have run before any index change. OnEnable falls back to page 0 when the remembered page is
 * locked. PreviousPage and NextPage each move the index, show that page and refresh the corners.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    public class DiaryWindow : Window
    {
        #region Fields & Properties

        /// <summary>
        /// Set in Awake and read by the static index setter to know the page count.
        /// </summary>
        private static DiaryWindow instance;

        [Space]
        [SerializeField]
        private List<DiaryPage> diaryPages;

        [Space]
        [SerializeField]
        private GameObject pageCornerLeftObject;
        [Space]
        [SerializeField]
        private GameObject pageCornerRightObject;

        [Space]
        [HideInInspector]
        private static int currentPageIndex;

        public static DiaryWindow Instance { get => instance; set => instance = value; }
        public List<DiaryPage> DiaryPages { get => diaryPages; set => diaryPages = value; }
        public GameObject PageCornerLeftObject { get => pageCornerLeftObject; set => pageCornerLeftObject = value; }
        public GameObject PageCornerRightObject { get => pageCornerRightObject; set => pageCornerRightObject = value; }
        /// <summary>
        /// Clamps into 0 to Count - 1. For example, with 5 pages, setting 7 stores 4 and setting -1
        /// stores 0. With an empty list the result is -1.
        /// </summary>
        public static int CurrenPageIndex { get => currentPageIndex; set 
            {
                currentPageIndex = value;

                if (currentPageIndex < 0)
                {
                    currentPageIndex = 0;
                }

                if (currentPageIndex >= Instance.DiaryPages.Count)
                {
                    currentPageIndex = Instance.DiaryPages.Count - 1;
                }
            }  
        }

        #endregion

        #region Methods

        private void OnEnable()
        {
            // Page 0 is shown after the fallback even if its own IsActive is false.
            if (this.DiaryPages[CurrenPageIndex].IsActive() == false)
            {
                CurrenPageIndex = 0;
            }

            this.CheckCornerState();
            this.EnablePage(CurrenPageIndex);
        }

        private void Awake()
        {
            Instance = this;
        }

        public void PreviousPage()
        {
            // Because of clamping, pressing previous on page 0 stays on page 0. Neither button
            // checks IsActive on the target page; only the corner objects reflect it.
            CurrenPageIndex --;

            this.EnablePage(CurrenPageIndex);
            this.CheckCornerState();
        }

        public void NextPage()
        {
            CurrenPageIndex ++;

            this.EnablePage(CurrenPageIndex);
            this.CheckCornerState();
        }

        public void CheckCornerState()
        {
            // A corner shows only when the neighbouring index exists and that page is unlocked.
            // For example, on page 0 of 3 the left corner is hidden and the right one follows page
            // 1's IsActive.
            if (CurrenPageIndex - 1 >= 0)
            {
                this.PageCornerLeftObject.SetActive(CurrenPageIndex - 1 >= 0 && this.DiaryPages[CurrenPageIndex - 1].IsActive());
            }
            else
            {
                this.PageCornerLeftObject.SetActive(false);
            }

            if (CurrenPageIndex + 1 < this.DiaryPages.Count)
            {
                this.PageCornerRightObject.SetActive(CurrenPageIndex + 1 < this.DiaryPages.Count && this.DiaryPages[CurrenPageIndex + 1].IsActive());
            }
            else
            {
                this.PageCornerRightObject.SetActive(false);
            }
        }

        public void EnablePage(int index)
        {
            // An out-of-range index is ignored and leaves the current page visible. Otherwise
            // every page is hidden and then only the requested one is shown.
            if (index >= 0 && index < this.DiaryPages.Count)
            {
                for (int i = 0; i < this.DiaryPages.Count; i++)
                {
                    this.DiaryPages[i].gameObject.SetActive(false);
                }

                this.DiaryPages[index].gameObject.SetActive(true);
            }
        }

        #endregion
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Lets the player pick a difficulty; buttons and description texts are indexed by the mode
    /// value minus one.
    /// </summary>
    public class DifficultyWindow : Window
    {
        #region Fields & Properties

        [Space]
        [SerializeField]
        private List<MultipleButtonState> multipleButtonsStates;

        [Space]
        [SerializeField]
        private List<GameObject> textsObjects;

        public List<MultipleButtonState> MultipleButtonsStates { get => multipleButtonsStates; set => multipleButtonsStates = value; }
        public List<GameObject> TextsObjects { get => textsObjects; set => textsObjects = value; }

        #endregion

        #region Methods

        /// <summary>
        /// Opening the window with no mode set defaults the profile to Casual, so the indexing
        /// below never uses Blank.
        /// </summary>
        private void OnEnable()
        {
            if (ProfilesController.Instance.CurrentProfile.DifficultyMode == DifficultyModeTypes.Blank)
            {
                ProfilesController.Instance.CurrentProfile.DifficultyMode = DifficultyModeTypes.Casual;
            }

            this.ResetButtonState();
        }

        public void ResetButtonState()
        {
            for (int i = 0; i < this.MultipleButtonsStates.Count; i ++)
            {
                this.MultipleButtonsStates[i].Enabled();
            }

            for (int i = 0; i < this.TextsObjects.Count; i ++)
            {
                this.TextsObjects[i].SetActive(false);
            }

            // This assumes Blank is 0 and selectable modes start at 1. For example, a mode value of
            // 2 disables button 1 and shows text 1.
            this.MultipleButtonsStates[(int)ProfilesController.Instance.CurrentProfile.DifficultyMode - 1].Disabled();
            this.TextsObjects[(int)ProfilesController.Instance.CurrentProfile.DifficultyMode - 1].SetActive(true);
        }

        /// <summary>
        /// The int comes from the button's UnityEvent and must be a valid mode value of 1 or more;
        /// Blank would index -1.
        /// </summary>
        public void SelectDifficultyMode(int value)
        {
            ProfilesController.Instance.CurrentProfile.DifficultyMode = (DifficultyModeTypes)value;

            this.ResetButtonState();
        }

        /// <summary>
        /// Saves the profile before loading the map so the chosen mode is persisted.
        /// </summary>
        public void ApplyDifficultyMode()
        {
            this.SetActive(false);

            ProfilesController.Instance.SaveProfilesData();

            ScenesController.LoadSceneAsync(Scenes.Map);
        }

        #endregion
    }
}

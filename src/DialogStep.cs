/*
 * Holds the serialized settings for one dialog step: a background sprite and color, the animation
 * to play, a text key, two click times in whole units, and whether a skip button is offered.
 */
using UnityEngine;

namespace Solitaire
{
    [System.Serializable]
    public class DialogStep
    {
        [Space]
        [SerializeField] private Sprite stepBackgroundSprite;
        [SerializeField] private Color stepColor;

        [Space]
        [SerializeField] private DialogAnimations animation;

        [Space]
        [SerializeField] private string textKey;

        [Space]
        [SerializeField] private int lockClickTime;
        [SerializeField] private int autoClickTime;

        [Space]
        [SerializeField] private bool availableSkipButton;

        public Sprite StepBackgroundSprite { get => stepBackgroundSprite; set => stepBackgroundSprite = value; }
        public Color StepColor { get => stepColor; set => stepColor = value; }
        public DialogAnimations Animation { get => animation; set => animation = value; }
        public string TextKey { get => textKey; set => textKey = value; }
        public int LockClickTime { get => lockClickTime; set => lockClickTime = value; }
        public int AutoClickTime { get => autoClickTime; set => autoClickTime = value; }
        public bool AvailableSkipButton { get => availableSkipButton; set => availableSkipButton = value; }

        /// <summary>
        /// Sets every setting except the sprite and color, which keep their default values until
        /// they are assigned through the properties. DialogsCreater assigns both after it has built
        /// all of its pages.
        /// </summary>
        public DialogStep(DialogAnimations animation, string textKey, int lockClickTime, int autoClickTime, bool availableSkipButton)
        {
            Animation = animation;
            TextKey = textKey;
            LockClickTime = lockClickTime;
            AutoClickTime = autoClickTime;
            AvailableSkipButton = availableSkipButton;
        }
    }
}

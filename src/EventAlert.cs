/*
 * Defines one named alert whose Text is either shown as written or treated as a localization key.
 * GetEventAlertText chooses between the two by IsLocalizationKey; for a key it returns what
 * Localizator.GetText gives.
 */
using UnityEngine;
using UnityEngine.Events;
namespace Solitaire
{
    [System.Serializable]
    public class EventAlert
    {

        /// <summary>
        /// EventAlertSystemController.ShowAlert matches this Name exactly.
        /// </summary>
        [Space]
        [SerializeField]
        private string name;

        [Space]
        [SerializeField]
        private string text;

        [Space]
        [SerializeField]
        private bool isLocalizationKey;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }
        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }
        public bool IsLocalizationKey
        {
            get
            {
                return isLocalizationKey;
            }

            set
            {
                isLocalizationKey = value;
            }
        }


        /// <summary>
        /// Example: Text "Hello" with IsLocalizationKey false is returned as "Hello", unchanged.
        /// </summary>
        public string GetEventAlertText()
        {
            if (!IsLocalizationKey)
            {
                return Text;
            }
            return Localizator.GetText(Text);
        }
    }
}

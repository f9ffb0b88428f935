/*
 * Sets a TextMeshPro text to the localized string for Key when the object starts; LocalizeText can
 * be called again to refresh it after Localizator has reloaded its strings.
 */
namespace Solitaire
{
    using UnityEngine;
    using TMPro;
    [System.Serializable]
	public class LocalizationModule : MonoBehaviour 
	{
        #region Fields
        [SerializeField] private string key;
        [SerializeField] private TMP_Text localizableText;
        [SerializeField] private bool toLower;
        #endregion

        #region Properties
        public string Key
        {
            get
            {
                return key;
            }

            set
            {
                key = value;
            }
        }
        public TMP_Text LocalizableText
        {
            get
            {
                return localizableText;
            }

            set
            {
                localizableText = value;
            }
        }
        public bool ToLower
        {
            get
            {
                return toLower;
            }

            set
            {
                toLower = value;
            }
        }
        #endregion

        #region Methods
        private void Start()
        {
            LocalizeText();
        }
        public void LocalizeText()
        {
            // A missing key comes back unchanged from Localizator.GetText, so the raw key is
            // displayed.
            var text = Localizator.GetText(Key);
            // When ToLower is set the text is converted to upper case, using the current culture's
            // rules.
            if (ToLower)text = text.ToUpper();
            if(LocalizableText != null)LocalizableText.SetText(text);
        }
        #endregion
    }
}

/*
 * Shows the quantity of one currency type from the current profile in a text label. OnEnable looks
 * up the Currency for Type, and while IsReset is true FixedUpdate copies its Quantity into the
 * label on every fixed step. The SetQuantityText overloads write the label directly, and their
 * text only lasts while IsReset is false.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    public class CurrencyPanel : MonoBehaviour
    {
        #region Fields & Properties

        [SerializeField]
        private CurrencyTypes type;

        [Space]
        [SerializeField]
        private bool isReset = true;

        [HideInInspector]
        private Currency currentCurrency;

        [Space]
        [SerializeField]
        private Image currencyIconImage;
        [SerializeField]
        private TMP_Text panelText;

        public CurrencyTypes Type { get => type; set => type = value; }
        public Currency CurrentCurrency { get => currentCurrency; set => currentCurrency = value; }
        public Image CurrencyIconImage { get => currencyIconImage; set => currencyIconImage = value; }
        public TMP_Text PanelText { get => panelText; set => panelText = value; }
        public bool IsReset { get => isReset; set => isReset = value; }

        #endregion

        #region Methods

        private void OnEnable()
        {
            // Looked up again on every enable, so switching profiles takes effect the next time
            // the panel is enabled; a current profile must already exist.
            CurrentCurrency = ProfilesController.Instance.CurrentProfile.GetCurrency(this.Type);
        }

        private void FixedUpdate()
        {
            // When IsReset is true, any text set through SetQuantityText is overwritten at the
            // next fixed step.
            if (this.IsReset)
            {
                this.PanelText.text = this.CurrentCurrency.Quantity.ToString();
            }
        }

        public void SetQuantityText(string value)
        {
            this.PanelText.text = value;
        }

        public void SetQuantityText(string value, Color color)
        {
            this.PanelText.text = value;
            this.PanelText.color = color;
        }

        #endregion
    }
}

/*
 * Wraps one TextMeshPro label and one Animator so other code can change the label's text and color
 * and start a named animation state.
 */
using TMPro;
using UnityEngine;

namespace Solitaire
{
    public class AnimationText : MonoBehaviour
    {
        #region Fields & Properties

        [Space]
        [SerializeField]
        private TMP_Text text;

        [Space]
        [SerializeField]
        private Animator animator;

        public TMP_Text Text { get => text; set => text = value; }
        public Animator Animator { get => animator; set => animator = value; }

        #endregion

        #region Methods

        public void SetText(string text)
        {
            this.Text.text = text;
        }

        public void SetTextColor(Color color)
        {
            this.Text.color = color;
        }

        public void PlayAnimation(string name)
        {
            // The animator is switched on before Play, so it can stay disabled in the scene until
            // the first call.
            this.Animator.enabled = true;
            this.Animator.Play(name);
        }

        #endregion
    }
}

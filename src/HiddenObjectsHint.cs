/*
 * Drives the cooldown-gated hint button. RequestUsing starts a hint only when no window is open
 * and the cooldown is exactly zero; it empties the fill gauges and plays "Using". Using plays a
 * sound, raises UsingEvent and restarts the cooldown at the base time. Update counts the cooldown
 * down while no window is active and plays "Recovery" when it reaches zero. The remaining time is
 * static, so it carries over to the next instance, such as after a scene reload.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Solitaire
{
    public class HiddenObjectsHint : MonoBehaviour
    {
        private static HiddenObjectsHint instance;

        /// <summary>
        /// Seconds left before the hint can be used again. It is kept statically so that a new
        /// instance picks up the cooldown in progress.
        /// </summary>
        private static float currentCooldownTime = 0;


        [Space]
        [SerializeField] private float baseCooldownTime;

        [Space]
        [SerializeField] private Animator animator;

        [Space]
        [SerializeField] private Image cooldownTimeScaleImage;
        [Space]
        [SerializeField] private FillerMove cooldownTimeFillerMove;

        [Space]
        [SerializeField] private CustomEvent usingEvent;


        public static HiddenObjectsHint Instance { get => instance; set => instance = value; }
        /// <summary>
        /// Each assignment also redraws both gauges as 1 - remaining/base: with a base of 30 and 12
        /// seconds left, the fill is 0.6. Assigning needs a live Instance.
        /// </summary>
        public static float CurrentCooldownTime { get => currentCooldownTime; set 
            {
                currentCooldownTime = value;
                
                Instance.CooldownTimeScaleImage.fillAmount = 1 - CurrentCooldownTime / Instance.BaseCooldownTime;
                Instance.CooldownTimeFillerMove.SetFillAmount(1 - CurrentCooldownTime / Instance.BaseCooldownTime);
            } 
        }

        public float BaseCooldownTime { get => baseCooldownTime; set => baseCooldownTime = value; }
        public Animator Animator { get => animator; set => animator = value; }

        public Image CooldownTimeScaleImage { get => cooldownTimeScaleImage; set => cooldownTimeScaleImage = value; }
        public FillerMove CooldownTimeFillerMove { get => cooldownTimeFillerMove; set => cooldownTimeFillerMove = value; }

        public CustomEvent UsingEvent { get => usingEvent; set => usingEvent = value; }


        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The fixed rotation and the current fill are applied only when a cooldown carried over
        /// from an earlier instance.
        /// </summary>
        private void Start()
        {
            if (CurrentCooldownTime > 0)
            {
                CooldownTimeFillerMove.transform.localEulerAngles = new Vector3(90, 180, 0);

                CooldownTimeScaleImage.fillAmount = 1 - CurrentCooldownTime / BaseCooldownTime;
                CooldownTimeFillerMove.SetFillAmount(1 - CurrentCooldownTime / BaseCooldownTime);
            }
        }

        private void Update()
        {
            if (!Game.Instance.AnyWindowActive)
            {
                if (CurrentCooldownTime > 0)
                {
                    // Goes through the setter, so the gauges move every frame.
                    CurrentCooldownTime -= Time.deltaTime;

                    if (CurrentCooldownTime <= 0)
                    {
                        // Clamps an overshoot such as -0.01 to exactly 0, which the equality test
                        // in RequestUsing needs.
                        CurrentCooldownTime = 0;
                        PlayAnimation("Recovery");
                    }
                }
            }
        }


        public void PlayAnimation(string name)
        {
            // The animator is switched on before Play, so a disabled animator still runs the clip.
            Animator.enabled = true;

            Animator.Play(name);
        }
        public void RequestUsing()
        {
            if (!Game.Instance.AnyWindowActive && CurrentCooldownTime == 0)
            {
                CooldownTimeScaleImage.fillAmount = 0;
                CooldownTimeFillerMove.SetFillAmount(0);

                PlayAnimation("Using");
            }
        }
        public void Using()
        {
            AudioController.Instance.PlaySound(AudioKeys.SkillUsed);

            UsingEvent.MainEvent.Invoke();

            CurrentCooldownTime = BaseCooldownTime;
        }
    }
}

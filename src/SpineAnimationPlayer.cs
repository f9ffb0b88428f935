/*
 * Plays a named Spine animation on the configured track index, looping, and replaces whatever that
 * track was playing.
 */
using Spine.Unity;
using UnityEngine;

namespace Solitaire
{
    public class SpineAnimationPlayer : MonoBehaviour
    {
        [Space]
        [SerializeField] private SkeletonAnimation skeletonAnimation;
        [Space]
        [SerializeField] private int animationLayer = 1;

        public SkeletonAnimation SkeletonAnimation { get => skeletonAnimation; set => skeletonAnimation = value; }
        public int AnimationLayer { get => animationLayer; set => animationLayer = value; }

        /// <summary>
        /// Tracks other than AnimationLayer keep their current animations.
        /// </summary>
        public void PlayAnimation(string animatioName)
        {
            SkeletonAnimation.AnimationState.SetAnimation(AnimationLayer, animatioName, true);
        }
    }
}

/*
 * Static holder for the current gameplay level and background sprite; static fields outlive scene
 * loads, so one scene can set them and the next can read them. Both stay null until assigned and
 * keep their last value.
 */
namespace Solitaire
{
    using UnityEngine;
    public class Buffer
    {
        #region Fields
        private static GameplayLevel currentLevel;

        private static Sprite currentSpriteBackground;
        #endregion

        #region Properties
        public static GameplayLevel CurrentLevel
        {
            get
            {
                return currentLevel;
            }

            set
            {
                currentLevel = value;
            }
        }
        public static Sprite CurrentSpriteBackground
        {
            get
            {
                return currentSpriteBackground;
            }

            set
            {
                currentSpriteBackground = value;
            }
        }
        #endregion
    }
}

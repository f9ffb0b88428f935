/*
 * Holds fixed card timing values and the card size, shared through static read-only properties.
 */
using UnityEngine;
namespace Solitaire
{
    public class Constants
    {

        private const float cardMoveTime = 0.35f;
        private const float cardMoveSpeed = 15f;
        private const float cardRotationTime = 0.25f;
        private const float cardRotationSpeed = 15f;
        /// <summary>
        /// Vector2 is a struct, so CardSize returns a copy and callers cannot change the shared
        /// size through it; nothing in the class writes cardSize after it is initialised.
        /// </summary>
        private static Vector2 cardSize = new Vector2(110f, 168f);


        public static Vector2 CardSize
        {
            get
            {
                return cardSize;
            }
        }
        public static float CardMoveTime
        {
            get
            {
                return cardMoveTime;
            }
        }
        public static float CardMoveSpeed
        {
            get
            {
                return cardMoveSpeed;
            }
        }
        public static float CardRotationTime
        {
            get
            {
                return cardRotationTime;
            }
        }
        public static float CardRotationSpeed
        {
            get
            {
                return cardRotationSpeed;
            }
        }
    }
}

using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Типы формул сложности
    /// </summary>
    public enum DifficultyModeTypes
    {
        /// <summary>
        /// Blank takes value 0, so an unset mode reads as Blank rather than Casual.
        /// </summary>
        Blank,
        Casual,
        Advanced
    }
}

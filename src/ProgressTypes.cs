using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Типы процесса анимации
    /// </summary>
    public enum ProgressTypes
    {
        /// <summary>
        /// Blank takes value 0, so a default value means no animation process.
        /// </summary>
        Blank,
        Move,
        Show,
        Hide
    }
}

using TMPro;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Типы окон диалога
    /// Show and Hide entries come in pairs per character, so adding a character means adding
    /// both.
    /// </summary>
    public enum DialogAnimations
    {
        Blank,
        Character1Show,
        Character1Hide,
        Character2Show,
        Character2Hide,
        Character3Show,
        Character3Hide,
        Character4Show,
        Character4Hide,
        Character5Show,
        Character5Hide,
        Character6Show,
        Character6Hide,
        Character7Show,
        Character7Hide,
        MainCharacterShow,
        MainCharacterHide,
        NPCShow,
        NPCHide,

        /// <summary>
        /// EnumCount must stay last so that it equals the number of entries before it.
        /// </summary>
        EnumCount
    }

    /// <summary>
    /// Типы персонажей
    /// </summary>
    public enum DialogCharacters
    {
        /// <summary>
        /// Blank takes value 0, so a default value means no character.
        /// </summary>
        Blank,
        Character1,
        Character2
    }
}

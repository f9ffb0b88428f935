/*
 * Lists permanent and temporary card effect types, each enum with Blank first and EnumCount last.
 */
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Типы эффектов
    /// </summary>
    public enum CardEffects
    {
        Blank,
        Coins,
        Dublicat,
        Block,
        Unblock,
        Burn,
        KingStamp,
        RedStamp,
        BlackStamp,
        KingChain,
        AddingCard,
        RemovingCard,

        /// <summary>
        /// EnumCount equals the number of members above it, here 12, so new effects go above it.
        /// </summary>
        EnumCount
    }

    /// <summary>
    /// Типы временных эффектов
    /// </summary>
    public enum CardTempEffects
    {
        Blank,
        Disclose,
        Coins,
        AddingCard,
        Enigma,

        EnumCount
    }
}

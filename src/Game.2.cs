using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Типы мастей карт
    /// </summary>
    public enum CardSuits
    {
        /// <summary>
        /// Hearts and Diamonds come first, followed by Clubs and Spades.
        /// </summary>
        Hearts,
        Diamonds,
        Clubs,
        Spades,

        /// <summary>
        /// EnumCount equals the number of suits, 4, and must stay last.
        /// </summary>
        EnumCount
    }

    /// <summary>
    /// Типы значений карт
    /// </summary>
    public enum CardValues
    {
        /// <summary>
        /// Joker takes 0, so each numeric value equals the card rank. Ace is 1, Ten is 10, and King
        /// is 13.
        /// </summary>
        Joker,
        Ace,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Jack,
        Queen,
        King,

        /// <summary>
        /// EnumCount is 14 and includes the Joker.
        /// </summary>
        EnumCount
    }

    /// <summary>
    /// Типы валюты
    /// </summary>
    public enum CurrencyTypes
    {
        Coins,

        /// <summary>
        /// Currency types must be added above EnumCount so that it stays equal to their count.
        /// </summary>
        EnumCount   // Общее количество
    }

    /// <summary>
    /// Типы трофеев
    /// </summary>
    public enum TrophiesTypes
    {
        /// <summary>
        /// Blank takes value 0, so a default value means no trophy.
        /// </summary>
        Blank,
        TrophiesType1,
        TrophiesType2,
        TrophiesType3,
        TrophiesType4,
        TrophiesType5,
        TrophiesType6,
        TrophiesType7,
        TrophiesType8,
        TrophiesType9,
        TrophiesType10,
        TrophiesType11,

        /// <summary>
        /// EnumCount is 12, which includes Blank, so there are 11 real trophy types.
        /// </summary>
        EnumCount
    }
}

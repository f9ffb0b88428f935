/*
 * Names the game's sounds: a title track and four gameplay tracks, three clicks, event sounds for
 * cards, coins, combos and level and game end, and eleven card effect sounds.
 */
using UnityEngine;

namespace Solitaire
{
    // Типы треков
    public enum AudioKeys
    {
        /// <summary>
        /// Blank has value 0, the default of an unset AudioKeys field.
        /// </summary>
        Blank,
        TitleTrack,
        GameplayTrack1,
        GameplayTrack2,
        GameplayTrack3,
        GameplayTrack4,
        Click1,
        Click2,
        Click3,
        DistributionOfCards,
        CardWithdrawal,
        CardWithdrawalFromDeck,
        CoinMove,
        ResourceMove,
        Mistake,
        Bonus,
        LevelComplete,
        Gameover,
        SkillReset,
        SkillUsed,
        EndCombo,
        TrophyAchieved,
        Shooting,
        CardEvent,
        TurningThePage,
        CardEffect1,
        CardEffect2,
        CardEffect3,
        CardEffect4,
        CardEffect5,
        CardEffect6,
        CardEffect7,
        CardEffect8,
        CardEffect9,
        CardEffect10,
        CardEffect11
    }
}

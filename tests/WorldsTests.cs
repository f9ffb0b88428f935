// Issue 14: a third world, so that every trophy can be earned by play.
using System.Linq;
using Solitaire;
using TMPro;
using UnityHost;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    public class WorldsTests
    {
        [Fact]
        public void ThreeStarsOnEveryLevelOfThreeWorldsAchieveTravellerAndTheMapPagesOnToWorld3()
        {
            StartWithProfile();
            for (int world = 1; world <= 3; world++)
            {
                for (int level = 1; level <= 4; level++)
                {
                    // The profile's own progress leads from level to level, round and world.
                    Assert.Equal((world, level), (TestGame.Profile.CurrentWorld, TestGame.Profile.CurrentLevel));
                    Assert.False(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType9).Achieved);
                    ScenesController.LoadSceneAsync(Scenes.Gameplay);
                    WaitForScene("Gameplay");
                    WaitForDeal();
                    // The wild card taken, then the Clear skill's removal empties the field.
                    GameplayController c = GameplayController.Instance;
                    Click(c.CardsOnThePlayingField.First(card => card.IsWildCard).gameObject);
                    c.RemoveRandomCards(c.CardsOnThePlayingField.Count);
                    Assert.True(Host.RunUntil(() => c.FinishWindowObject.activeSelf, 10f), "world " + world + " level " + level + " did not end");
                    Assert.Equal(3, TestGame.Profile.GetLevelData(world, level).StarsCount);
                    if (level % 2 != 0) continue;

                    // Its round follows, as the map opens it.
                    TestGame.Profile.CurrentHiddenObjects = level / 2;
                    ScenesController.LoadSceneAsync(Scenes.HiddenObjects);
                    WaitForScene("Hidden Objects");
                    Assert.Equal("World " + world + " Hidden Objects " + level / 2 + " Start", DialogsController.Instance.CurrentPage.Key);
                    Click(Find("Dialogs/Background/Skip"));
                    Click(Find("Hidden Objects/Skip"));
                }
                if (world != 2) continue;

                // World 2 passed: the map shows world 3 with its first level open. Its opening dialog
                // plays here, and world 3's round pages still show after it.
                ScenesController.LoadSceneAsync(Scenes.Map);
                WaitForScene("Map");
                Assert.Equal("Snowy Peaks", Find("Map/World Name").GetComponent<TMP_Text>().text);
                Assert.False(Find("Map/World Lock").activeSelf);
                MapLevel[] levels = Host.All<MapLevel>().OrderBy(l => l.LevelId).ToArray();
                Assert.False(levels[0].LockStateObject.activeSelf);
                Assert.True(levels[1].LockStateObject.activeSelf);
            }
            Assert.True(TestGame.Profile.GetTrophy(TrophiesTypes.TrophiesType9).Achieved);
            NoNewExceptions();
        }
    }
}

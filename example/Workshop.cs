// The Workshop scene: the level check tool. WorkshopController reads the game's counts from Game,
// which a standalone run has without the Loader scene: it is given here with the Loader's counts,
// inactive, with Instance set as its Awake would (its Start would start the audio and splash
// screens, which this scene has not).
using Solitaire;
using static Example.Build;

namespace Example
{
    public static class WorkshopScene
    {
        public static void Create()
        {
            Game game = Add<Game>("Game", null, false);
            Set(game, "worldCount", LoaderScene.WorldCount);
            Set(game, "levelInWorldCount", LoaderScene.LevelCount);
            Game.Instance = game;
            Add<WorkshopController>("Workshop");
        }
    }
}

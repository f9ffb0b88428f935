// Registers each scene's builder with the host, by the scene names the game loads.
using UnityHost;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Loader", LoaderScene.Create);
            Host.RegisterScene("Title", TitleScene.Create);
            Host.RegisterScene("Map", MapScene.Create);
            Host.RegisterScene("Gameplay", GameplayScene.Create);
            Host.RegisterScene("Hidden Objects", HiddenObjectsScene.Create);
            Host.RegisterScene("Trophies", TrophiesScene.Create);
            Host.RegisterScene("Workshop", WorkshopScene.Create);
        }
    }
}

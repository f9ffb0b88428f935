// The Trophies scene: the trophy gallery, one Trophy for each of the eleven trophies, and the
// button back to the scene the user came from.
using Solitaire;
using static Example.Build;

namespace Example
{
    public static class TrophiesScene
    {
        public static void Create()
        {
            TrophiesController trophies = Add<TrophiesController>("Trophies");
            Label("Title", trophies.transform, "trophies_window_txt");
            for (int i = 1; i < (int)TrophiesTypes.EnumCount; i++)
            {
                LoaderScene.TrophyView(trophies.transform, "Trophy " + i, (TrophiesTypes)i);
            }
            Button("Back", trophies.transform, trophies.LoadLastScene);
        }
    }
}

namespace Example
{
    public static class GameplayScene
    {
        public static void Create()
        {
        }
    }
}

namespace DinoSimPlayer
{
    /// <summary>
    /// The three theme scenes (City_Theme, Egypt_Theme, Sea_Theme): their UI, then their world.
    /// </summary>
    public static class GameplayScene
    {
        public static void Create()
        {
            GameplayUi ui = GameplayUi.Create();
            GameplayWorld.Create(ui);
        }
    }
}

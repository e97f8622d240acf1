namespace Assets.BelnoFen.Scripts.Enums
{
    /// <summary>
    /// The game's pieces of music; each has a playlist in the music data.
    /// </summary>
    public enum MusicId
    {
        MainMenu,

        Intro,

        WorldMap,

        Store,

        Victory,

        Defeat,

        GameEnd,

        Level1,

        Level2,

        Level3,

        Boss
    }
}

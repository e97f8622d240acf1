/*
 * Names music slots; DinocideMusicManager looks up each one by name as a playlist id.
 */
namespace Assets.BelnoFen.Scripts.Enums
{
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

/*
 * Numbers the two scenes: MainMenu is 0 and Map is 1.
 */
namespace Assets.BelnoFen.Scripts.Enums
{
    public enum SceneId
    {
        MainMenu = 0,
        Map = 1
    }
}

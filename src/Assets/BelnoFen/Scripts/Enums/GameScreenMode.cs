namespace Assets.BelnoFen.Scripts.Enums
{
    public enum GameScreenMode
    {
        Windowed = 0,
        Fullscreen = 1
    }
}

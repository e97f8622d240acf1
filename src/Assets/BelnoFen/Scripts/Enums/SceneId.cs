namespace Assets.BelnoFen.Scripts.Enums
{
    /// <summary>
    /// Scenes loaded by their id's name (nameof(SceneId.Map)).
    /// </summary>
    public enum SceneId
    {
        MainMenu = 0,
        Map = 1
    }
}

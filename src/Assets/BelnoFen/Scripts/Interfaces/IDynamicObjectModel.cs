namespace Assets.BelnoFen.Scripts.Interfaces
{
    /// <summary>
    /// Marks the models of dynamic level objects (falling, rolling or thrown things that hurt the player on contact),
    /// whatever their data object type.
    /// </summary>
    public interface IDynamicObjectModel
    {
    }
}

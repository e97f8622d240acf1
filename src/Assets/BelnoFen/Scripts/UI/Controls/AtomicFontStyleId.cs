namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public enum AtomicFontStyleId
    {
        Regular = 0,
        Bold,

        // use a specific value to allow editor to skip items between index 2 and 100
        MonoSpace = 100,
        /// <summary>
        /// Implicitly 101, one past MonoSpace.
        /// </summary>
        Credits
    }
}

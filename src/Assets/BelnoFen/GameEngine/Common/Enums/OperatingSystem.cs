/*
 * Lists four operating system families: Windows, Mac, Unix and a catch-all Other.
 */
namespace Assets.BelnoFen.GameEngine.Common.Enums
{
    public enum OperatingSystem
    {
        Windows,

        Mac,

        Unix,

        Other
    }
}

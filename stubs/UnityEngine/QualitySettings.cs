// Stand-in for UnityEngine.QualitySettings, written for this project (Dinocide scripts on .NET); not Unity's code.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}

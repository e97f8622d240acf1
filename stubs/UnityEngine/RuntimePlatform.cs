// Stand-in for UnityEngine.RuntimePlatform, written for this project (Dinocide scripts on .NET); not Unity's code.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13
    }
}

// Stand-in for UnityEngine.LogType, written for this project (Dinocide scripts on .NET); not Unity's code.
namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}

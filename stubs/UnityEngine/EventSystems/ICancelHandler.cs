// Stand-in for UnityEngine.EventSystems.ICancelHandler, written for this project (Dinocide scripts on .NET); not Unity's code.
// src/ names it only as the base of an interface of its own and calls nothing on it, so it declares nothing.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unity's ICancelHandler declares OnCancel(BaseEventData), but this stub declares no member.
    /// </summary>
    public interface ICancelHandler
    {
    }
}

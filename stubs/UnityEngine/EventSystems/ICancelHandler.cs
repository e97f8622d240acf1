// Stand-in for UnityEngine.EventSystems.ICancelHandler, written for this project (Dinocide scripts on .NET); not Unity's code.
// A control that reacts when the cancel action is sent to it while it is selected.
namespace UnityEngine.EventSystems
{
    public interface ICancelHandler
    {
        void OnCancel(BaseEventData eventData);
    }
}

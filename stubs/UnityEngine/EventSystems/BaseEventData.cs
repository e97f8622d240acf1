// Stand-in for UnityEngine.EventSystems.BaseEventData, written for this project (Dinocide scripts on .NET); not Unity's code.
// The data an event-system message (such as OnCancel) carries: the event system that sends it.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }
    }
}

// Part of the Unity stand-in: event data handed to UI calls.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        internal readonly EventSystem system;

        public BaseEventData(EventSystem eventSystem)
        {
            system = eventSystem;
        }
    }
}

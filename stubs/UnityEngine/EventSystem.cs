// Part of the Unity engine stand-in: the event system component; events are delivered by the host.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}

// Part of the Unity engine stand-in: what a pointer or drag handler is told about the pointer.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        private readonly EventSystem mEventSystem;

        /// <summary>
        /// The event system may be null.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
            mEventSystem = eventSystem;
        }

        /// <summary>
        /// Pointer movement since the last event, in screen pixels.
        /// </summary>
        public Vector2 delta { get; set; }

        /// <summary>
        /// In screen pixels.
        /// </summary>
        public Vector2 position { get; set; }

        public EventSystem eventSystem => mEventSystem;
    }
}

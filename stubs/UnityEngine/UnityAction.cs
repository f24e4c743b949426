// Part of the Unity engine stand-in: the callback types that UnityEvent holds.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}

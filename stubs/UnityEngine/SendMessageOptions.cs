// Part of the Unity engine stand-in: whether SendMessage complains when nothing receives it.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }
}

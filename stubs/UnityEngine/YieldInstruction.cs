// Part of the Unity engine stand-in: the base of the objects a coroutine can yield.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}

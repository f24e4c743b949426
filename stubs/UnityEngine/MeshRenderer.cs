// Part of the Unity engine stand-in: a mesh renderer, only a holder of renderer settings.
namespace UnityEngine
{
    public sealed class MeshRenderer : Renderer
    {
    }
}

// Part of the Unity engine stand-in: present only so `using UnityEngine.Networking;` compiles.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}

// Part of the Unity engine stand-in: present only so `using UnityEngine.SceneManagement;` compiles.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

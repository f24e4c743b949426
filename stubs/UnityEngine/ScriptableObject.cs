// Part of the Unity engine stand-in: a data object that lives outside the scene.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>
        /// Runs the new object's Awake and OnEnable, if it has them, like Unity.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            ScriptMethods.InvokeMessage(instance, "Awake");
            ScriptMethods.InvokeMessage(instance, "OnEnable");
            return instance;
        }
    }
}

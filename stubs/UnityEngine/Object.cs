// Part of the Unity engine stand-in: the base of engine objects, with Unity's null rules, and data objects.
using System;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool mIsDestroyed;

    public virtual string name { get; set; } = string.Empty;

    // At the end of the frame (of the next one, between frames).
    public static void Destroy(Object obj)
    {
        if (obj)
        {
            EngineLoop.QueueDestroy(obj);
        }
    }

    public static T Instantiate<T>(T original, Transform parent) where T : Object => ObjectCloner.Instantiate(original, parent);

    public static T FindObjectOfType<T>() where T : Object =>
        EngineLoop.smGameObjects.Where(gameObject => gameObject.IsLive).SelectMany(gameObject => gameObject.GetComponents<T>()).FirstOrDefault();

    // A destroyed object equals null.
    public static bool operator ==(Object x, Object y) => x ? y && ReferenceEquals(x, y) : !y;

    public static bool operator !=(Object x, Object y) => !(x == y);

    public static implicit operator bool(Object exists) => !(exists is null) && !exists.mIsDestroyed;

    public override bool Equals(object other) => (other == null || other is Object) && this == other as Object;

    public override int GetHashCode() => base.GetHashCode();

    public override string ToString() => name + " (" + GetType().FullName + ")";
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject
    {
        T instance = (T)Activator.CreateInstance(typeof(T), true);
        ScriptMethods.InvokeMessage(instance, "Awake");
        ScriptMethods.InvokeMessage(instance, "OnEnable");
        return instance;
    }
}

// Part of the Unity engine stand-in: a node of the scene that owns a transform and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal List<Component> mComponents = new();
    internal Transform mTransform;
    internal bool mActiveSelf = true;
    internal bool mIsAsset;

    public GameObject(string name)
        : this(name, Type.EmptyTypes)
    {
    }

    // Listing typeof(RectTransform) makes the transform a RectTransform.
    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        mTransform = Array.IndexOf(components, typeof(RectTransform)) < 0 ? new Transform() : new RectTransform();
        mTransform.mGameObject = this;
        mComponents.Add(mTransform);
        EngineLoop.smGameObjects.Add(this);
        EngineLoop.smComponents.Add(mTransform);
        Array.ForEach(Array.FindAll(components, type => type != typeof(RectTransform)), type => AddComponent(type));
    }

    public Transform transform => mTransform;

    public int layer { get; set; }

    /// <summary>
    /// Any string is accepted here, whereas Unity throws when the tag is not defined in its tag
    /// list.
    /// </summary>
    public string tag { get; set; } = "Untagged";

    public bool activeSelf => mActiveSelf;

    public bool activeInHierarchy => mActiveSelf && (mTransform.mParent?.mGameObject.activeInHierarchy ?? true);

    // Active, not destroyed, not in a prefab.
    internal bool IsLive => !mIsDestroyed && activeInHierarchy && !IsAsset;

    internal bool IsAsset => mTransform.mParent?.mGameObject.IsAsset ?? mIsAsset;

    public void SetActive(bool value)
    {
        bool wasLive = IsLive;
        mActiveSelf = value;
        LifeCycle.OnLiveChanged(this, wasLive);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        Component component = (Component)Activator.CreateInstance(componentType, true);
        component.mGameObject = this;
        mComponents.Add(component);
        EngineLoop.smComponents.Add(component);
        if (component is MonoBehaviour behaviour && !EngineLoop.smIsLoadingScene)
        {
            LifeCycle.EnsureAwakeAndEnabled(behaviour);
        }

        return component;
    }

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

    public T[] GetComponents<T>() => mComponents.Where(component => !component.mIsDestroyed).OfType<T>().ToArray();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        !includeInactive && !activeInHierarchy ? new T[0] :
        GetComponents<T>().Concat(mTransform.mChildren.SelectMany(child => child.mGameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public void SendMessage(string methodName, SendMessageOptions options)
    {
        if (activeInHierarchy && !mIsDestroyed && !ScriptMethods.Broadcast(this, methodName, null) && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}

public enum SendMessageOptions
{
    RequireReceiver,
    DontRequireReceiver,
}

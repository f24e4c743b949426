// Part of the Unity engine stand-in: the base of everything attached to a GameObject.
namespace UnityEngine;

public class Component : Object
{
    internal GameObject mGameObject;

    public GameObject gameObject => mGameObject;

    public Transform transform => mGameObject.mTransform;

    public override string name
    {
        get { return mGameObject.name; }
        set { mGameObject.name = value; }
    }

    public T GetComponent<T>() => mGameObject.GetComponent<T>();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);

    internal virtual void OnLeftActiveScene()
    {
    }

    // Resets, on a copy, engine state the original must not share.
    internal virtual void OnCloned()
    {
    }
}

public class Behaviour : Component
{
    internal bool mEnabled = true;

    public bool enabled
    {
        get { return mEnabled; }
        set
        {
            if (mEnabled != value)
            {
                mEnabled = value;
                OnEnabledChanged();
            }
        }
    }

    internal virtual void OnEnabledChanged()
    {
    }
}

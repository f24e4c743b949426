// Part of the Unity engine stand-in: the base of everything attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;
        internal long mCreationOrder;

        public GameObject gameObject => mGameObject;

        public Transform transform => mGameObject?.mTransform;

        /// <summary>
        /// A component shares its GameObject's name.
        /// </summary>
        internal override string GetName()
        {
            return mGameObject is null ? base.GetName() : mGameObject.name;
        }

        internal override void SetName(string value)
        {
            if (mGameObject is null)
            {
                base.SetName(value);
            }
            else
            {
                mGameObject.name = value;
            }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public bool CompareTag(string tagName)
        {
            return mGameObject.CompareTag(tagName);
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return mGameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return mGameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return mGameObject.GetComponentInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            mGameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            mGameObject.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            mGameObject.SendMessage(methodName, value, options);
        }

        /// <summary>
        /// Called on each component of a hierarchy that stops being part of the active scene
        /// (deactivated, destroyed, or marked as an asset).
        /// </summary>
        internal virtual void OnLeftActiveScene()
        {
        }

        /// <summary>
        /// Called on each component copy made by Instantiate, after its fields were copied and
        /// remapped, to reset the engine state that must not be shared with the original.
        /// </summary>
        internal virtual void OnCloned()
        {
        }
    }
}

// Part of the Unity engine stand-in: a named node of the scene that owns a transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private const string DEFAULT_NAME = "New Game Object";
        private const string UNTAGGED = "Untagged";

        internal List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mIsAsset;
        private int mLayer;
        private string mTag = UNTAGGED;

        public GameObject()
            : this(DEFAULT_NAME)
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            CreateTransform(false);
        }

        /// <summary>
        /// Listing typeof(RectTransform) makes the transform a RectTransform. The other types are
        /// added in order.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool isRect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            CreateTransform(isRect);
            if (components == null)
            {
                return;
            }

            foreach (Type componentType in components)
            {
                if (componentType != typeof(Transform) && componentType != typeof(RectTransform))
                {
                    AddComponent(componentType);
                }
            }
        }

        private void CreateTransform(bool isRect)
        {
            Transform transformComponent = isRect ? new RectTransform() : new Transform();
            transformComponent.mGameObject = this;
            mTransform = transformComponent;
            mComponents.Add(transformComponent);
            EngineLoop.RegisterGameObject(this);
            EngineLoop.RegisterComponent(transformComponent);
        }

        public Transform transform => mTransform;

        public GameObject gameObject => this;

        public int layer
        {
            get { return mLayer; }
            set { mLayer = value; }
        }

        public string tag
        {
            get { return mTag; }
            set { mTag = string.IsNullOrEmpty(value) ? UNTAGGED : value; }
        }

        public bool CompareTag(string tagName)
        {
            return mTag == tagName;
        }

        public bool activeSelf => mActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!mActiveSelf)
                {
                    return false;
                }

                Transform parentTransform = mTransform.mParent;
                return parentTransform is null || parentTransform.mGameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// True for an active object of the scene: not destroyed and not part of a prefab asset.
        /// </summary>
        internal bool IsLive => !mIsDestroyed && activeInHierarchy && !IsAsset;

        internal bool IsAsset
        {
            get
            {
                Transform current = mTransform;
                while (!(current.mParent is null))
                {
                    current = current.mParent;
                }

                return current.mGameObject.mIsAsset;
            }
        }

        /// <summary>
        /// Activation runs Awake (first time) and OnEnable in the newly active hierarchy;
        /// deactivation runs OnDisable and stops the coroutines there.
        /// </summary>
        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
            {
                return;
            }

            bool wasLive = IsLive;
            mActiveSelf = value;
            LifeCycle.OnLiveChanged(this, wasLive, IsLive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// On an active scene object, a MonoBehaviour gets Awake and OnEnable before this returns
        /// (during a scene load they wait for EndSceneLoad).
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) ||
                componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }

            if (componentType == typeof(Transform))
            {
                Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added.");
                return null;
            }

            if (componentType == typeof(RectTransform))
            {
                return MakeRectTransform();
            }

            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.mGameObject = this;
            mComponents.Add(component);
            EngineLoop.RegisterComponent(component);
            if (component is MonoBehaviour behaviour && !EngineLoop.IsLoadingScene)
            {
                LifeCycle.EnsureAwakeAndEnabled(behaviour);
            }

            return component;
        }

        private RectTransform MakeRectTransform()
        {
            if (mTransform is RectTransform existing)
            {
                return existing;
            }

            Transform old = mTransform;
            RectTransform replacement = new RectTransform();
            replacement.mGameObject = this;
            replacement.TakeOver(old);
            mComponents[mComponents.IndexOf(old)] = replacement;
            mTransform = replacement;
            old.mIsDestroyed = true;
            EngineLoop.UnregisterComponent(old);
            EngineLoop.RegisterComponent(replacement);
            return replacement;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in mComponents)
            {
                if (component is T match && !component.mIsDestroyed)
                {
                    return match;
                }
            }

            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in mComponents)
            {
                if (type.IsInstanceOfType(component) && !component.mIsDestroyed)
                {
                    return component;
                }
            }

            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component component in mComponents)
            {
                if (component is T match && !component.mIsDestroyed)
                {
                    result.Add(match);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Depth first, this object first. Without includeInactive, inactive objects and their
        /// children are skipped.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.Count > 0 ? result[0] : default;
        }

        private static void CollectInChildren<T>(GameObject current, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !current.activeInHierarchy)
            {
                return;
            }

            foreach (Component component in current.mComponents)
            {
                if (component is T match && !component.mIsDestroyed)
                {
                    result.Add(match);
                }
            }

            foreach (Transform child in current.mTransform.mChildren)
            {
                CollectInChildren(child.mGameObject, includeInactive, result);
            }
        }

        public void SendMessage(string methodName)
        {
            ScriptMethods.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            ScriptMethods.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// Calls the method, whatever its access, on every MonoBehaviour of this object (also
        /// disabled ones). Nothing is sent to an inactive object.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            ScriptMethods.SendMessage(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            ScriptMethods.SendMessage(this, methodName, value, true, options);
        }
    }
}

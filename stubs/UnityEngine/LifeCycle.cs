// Part of the Unity engine stand-in: Awake/OnEnable/OnDisable/OnDestroy as objects come, go and change state.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class LifeCycle
    {
        /// <summary>
        /// Awake (once) and then OnEnable, for a behaviour on an active scene object. Does nothing
        /// for inactive, asset or destroyed ones; safe to call again.
        /// </summary>
        internal static void EnsureAwakeAndEnabled(MonoBehaviour behaviour)
        {
            if (behaviour.mIsDestroyed || !behaviour.mGameObject.IsLive)
            {
                return;
            }

            if (!behaviour.mHasAwoken)
            {
                behaviour.mHasAwoken = true;
                ScriptMethods.InvokeMessage(behaviour, "Awake");
                if (behaviour.mIsDestroyed || !behaviour.mGameObject.IsLive)
                {
                    return;
                }
            }

            if (behaviour.mEnabled && !behaviour.mIsEnableCalled)
            {
                behaviour.mIsEnableCalled = true;
                ScriptMethods.InvokeMessage(behaviour, "OnEnable");
            }
        }

        /// <summary>
        /// Runs after anything that may have moved the object (and its children) into or out of
        /// the active scene.
        /// </summary>
        internal static void OnLiveChanged(GameObject root, bool wasLive, bool isLive)
        {
            if (wasLive && !isLive)
            {
                Deactivate(root);
            }
            else if (!wasLive && isLive && !EngineLoop.IsLoadingScene)
            {
                Activate(root);
            }
        }

        internal static void Activate(GameObject root)
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in CollectActiveSubtree(root))
            {
                foreach (Component component in gameObject.mComponents)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }

            foreach (MonoBehaviour behaviour in behaviours)
            {
                EnsureAwakeAndEnabled(behaviour);
            }
        }

        /// <summary>
        /// Engine components react first (trigger exits, animator events cancelled), then the
        /// scripts get OnDisable and lose their coroutines.
        /// </summary>
        internal static void Deactivate(GameObject root)
        {
            List<Component> components = new List<Component>();
            foreach (GameObject gameObject in CollectActiveSubtree(root))
            {
                components.AddRange(gameObject.mComponents);
            }

            foreach (Component component in components)
            {
                if (!(component is MonoBehaviour) && !component.mIsDestroyed)
                {
                    component.OnLeftActiveScene();
                }
            }

            foreach (Component component in components)
            {
                if (component is MonoBehaviour && !component.mIsDestroyed)
                {
                    component.OnLeftActiveScene();
                }
            }
        }

        /// <summary>
        /// The root, then depth first (parents before children, children in order) every
        /// descendant whose own activeSelf is true.
        /// </summary>
        private static List<GameObject> CollectActiveSubtree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            CollectSubtree(root, true, result);
            return result;
        }

        /// <summary>
        /// Depth first, parents before children. With onlyActiveSelf, branches whose own
        /// activeSelf is false are skipped (the root is always included).
        /// </summary>
        internal static void CollectSubtree(GameObject current, bool onlyActiveSelf, List<GameObject> result)
        {
            result.Add(current);
            foreach (Transform child in current.mTransform.mChildren)
            {
                if (!onlyActiveSelf || child.mGameObject.mActiveSelf)
                {
                    CollectSubtree(child.mGameObject, onlyActiveSelf, result);
                }
            }
        }

        /// <summary>
        /// The hierarchy is disabled first, then every behaviour that had Awake gets OnDestroy,
        /// then everything is marked destroyed and leaves its parent.
        /// </summary>
        internal static void DestroyGameObjectNow(GameObject root)
        {
            if (root.mIsDestroyed)
            {
                return;
            }

            if (root.IsLive)
            {
                Deactivate(root);
            }

            List<GameObject> all = new List<GameObject>();
            CollectSubtree(root, false, all);

            foreach (GameObject gameObject in all)
            {
                foreach (Component component in gameObject.mComponents.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        CoroutineScheduler.StopAll(behaviour);
                        if (behaviour.mHasAwoken && !behaviour.mIsDestroyed)
                        {
                            ScriptMethods.InvokeMessage(behaviour, "OnDestroy");
                        }
                    }
                }
            }

            Transform rootTransform = root.mTransform;
            if (!(rootTransform.mParent is null))
            {
                EngineLoop.RemoveReference(rootTransform.mParent.mChildren, rootTransform);
                rootTransform.mParent = null;
            }

            foreach (GameObject gameObject in all)
            {
                foreach (Component component in gameObject.mComponents)
                {
                    if (!component.mIsDestroyed)
                    {
                        component.mIsDestroyed = true;
                        EngineLoop.UnregisterComponent(component);
                    }
                }

                gameObject.mIsDestroyed = true;
                EngineLoop.UnregisterGameObject(gameObject);
            }
        }

        internal static void DestroyComponentNow(Component component)
        {
            if (component.mIsDestroyed)
            {
                return;
            }

            if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }

            GameObject owner = component.mGameObject;
            if (owner.IsLive)
            {
                component.OnLeftActiveScene();
            }

            if (component is MonoBehaviour script)
            {
                CoroutineScheduler.StopAll(script);
                if (script.mHasAwoken)
                {
                    ScriptMethods.InvokeMessage(script, "OnDestroy");
                }
            }

            EngineLoop.RemoveReference(owner.mComponents, component);
            component.mIsDestroyed = true;
            EngineLoop.UnregisterComponent(component);
        }
    }
}

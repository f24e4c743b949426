// Part of the Unity engine stand-in: Awake, OnEnable, OnDisable and OnDestroy as objects change state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

internal static class LifeCycle
{
    internal static void EnsureAwakeAndEnabled(MonoBehaviour behaviour)
    {
        if (!behaviour.mHasAwoken && !behaviour.mIsDestroyed && behaviour.mGameObject.IsLive)
        {
            behaviour.mHasAwoken = true;
            ScriptMethods.InvokeMessage(behaviour, "Awake");
        }

        if (behaviour.mEnabled && !behaviour.mIsEnableCalled && !behaviour.mIsDestroyed && behaviour.mGameObject.IsLive)
        {
            behaviour.mIsEnableCalled = true;
            ScriptMethods.InvokeMessage(behaviour, "OnEnable");
        }
    }

    internal static void OnLiveChanged(GameObject root, bool wasLive)
    {
        if (wasLive && !root.IsLive)
        {
            Deactivate(root);
        }
        else if (!wasLive && root.IsLive && !EngineLoop.smIsLoadingScene)
        {
            Array.ForEach(Components(root).OfType<MonoBehaviour>().ToArray(), EnsureAwakeAndEnabled);
        }
    }

    // Engine components first (trigger exits), then the scripts.
    private static void Deactivate(GameObject root)
    {
        foreach (Component component in Components(root).OrderBy(component => component is MonoBehaviour).Where(component => !component.mIsDestroyed))
        {
            component.OnLeftActiveScene();
        }
    }

    // With onlyActive, inactive branches below the root are left out.
    internal static List<GameObject> Subtree(GameObject root, bool onlyActive) =>
        root.mTransform.mChildren.Where(child => !onlyActive || child.mGameObject.mActiveSelf).SelectMany(child => Subtree(child.mGameObject, onlyActive)).Prepend(root).ToList();

    private static Component[] Components(GameObject root) => Subtree(root, true).SelectMany(gameObject => gameObject.mComponents).ToArray();

    internal static void DestroyNow(Object target)
    {
        if (target is GameObject root && !root.mIsDestroyed)
        {
            if (root.IsLive)
            {
                Deactivate(root);
            }

            List<GameObject> all = Subtree(root, false);
            Array.ForEach(all.SelectMany(gameObject => gameObject.mComponents).ToArray(), Finish);
            root.mTransform.mParent?.mChildren.Remove(root.mTransform);
            root.mTransform.mParent = null;
            foreach (GameObject gameObject in all)
            {
                gameObject.mComponents.ForEach(component => component.mIsDestroyed = true);
                gameObject.mIsDestroyed = true;
            }

            EngineLoop.smGameObjects.RemoveAll(gameObject => gameObject.mIsDestroyed);
        }
        else if (target is Component component && !component.mIsDestroyed)
        {
            if (component.mGameObject.IsLive)
            {
                component.OnLeftActiveScene();
            }

            Finish(component);
            component.mGameObject.mComponents.Remove(component);
        }

        target.mIsDestroyed = true;
        EngineLoop.smComponents.RemoveAll(component => component.mIsDestroyed);
    }

    private static void Finish(Component component)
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

// Part of the Unity engine stand-in: the host's handle on the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class EngineLoop
{
    internal static readonly List<GameObject> smGameObjects = new();
    internal static readonly List<Component> smComponents = new();
    private static readonly List<Object> smPendingDestroys = new();
    internal static bool smIsLoadingScene;
    internal static bool smIsBeforeEndOfFrame;

    public static bool IsQuitRequested { get; internal set; }

    // Until EndSceneLoad no life cycle runs, so the host can set fields first.
    public static void BeginSceneLoad() => smIsLoadingScene = true;

    public static void EndSceneLoad()
    {
        smIsLoadingScene = false;
        Array.ForEach(smComponents.OfType<MonoBehaviour>().ToArray(), LifeCycle.EnsureAwakeAndEnabled);
    }

    public static void RunFrame(float deltaTime)
    {
        Time.Advance(deltaTime);
        smIsBeforeEndOfFrame = true;
        MonoBehaviour[] behaviours = smComponents.OfType<MonoBehaviour>().ToArray();
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => IsRunning(behaviour) && !behaviour.mHasStarted))
        {
            behaviour.mHasStarted = true;
            ScriptMethods.InvokeMessage(behaviour, "Start");
        }

        RunMessage(behaviours, "Update");
        CoroutineScheduler.Resume(false);
        // Trigger callbacks run here, after Update and the first coroutine pass, whereas Unity
        // sends them from its physics step before Update; no FixedUpdate is sent at all.
        TriggerSystem.RunPass(smComponents.OfType<Collider2D>().ToList());
        Array.ForEach(smComponents.OfType<Animator>().ToArray(), animator => animator.Tick(deltaTime));
        RunMessage(behaviours, "LateUpdate");
        smIsBeforeEndOfFrame = false;
        CoroutineScheduler.Resume(true);
        // Destroys queued meanwhile are done too.
        for (int i = 0; i < smPendingDestroys.Count; i++)
        {
            try
            {
                LifeCycle.DestroyNow(smPendingDestroys[i]);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        smPendingDestroys.Clear();
        Input.ClearFrameFlags();
    }

    private static void RunMessage(MonoBehaviour[] behaviours, string methodName)
    {
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => IsRunning(behaviour) && behaviour.mHasStarted))
        {
            ScriptMethods.InvokeMessage(behaviour, methodName);
        }
    }

    private static bool IsRunning(MonoBehaviour behaviour) => !behaviour.mIsDestroyed && behaviour.mIsEnableCalled && behaviour.mEnabled && behaviour.mGameObject.IsLive;

    public static void SetMouseButton(bool isDown) => Input.SetKey(KeyCode.Mouse0, isDown);

    public static void SetKey(KeyCode key, bool isDown) => Input.SetKey(key, isDown);

    public static void SetInternetReachable(bool isReachable) => Application.smIsInternetReachable = isReachable;

    public static void SetPrefsFolder(string folder) => PlayerPrefs.SetFolder(folder);

    public static void MarkAsAsset(GameObject root)
    {
        bool wasLive = root.IsLive;
        root.mIsAsset = true;
        LifeCycle.OnLiveChanged(root, wasLive);
    }

    public static GameObject FindGameObject(string name) => smGameObjects.Find(gameObject => gameObject.name == name && !gameObject.IsAsset);

    internal static void QueueDestroy(Object obj)
    {
        if (!smPendingDestroys.Exists(queued => ReferenceEquals(queued, obj)))
        {
            smPendingDestroys.Add(obj);
        }
    }
}

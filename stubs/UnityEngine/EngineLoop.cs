// Part of the Unity engine stand-in: the host's handle on the engine (scene load, frames, input, settings).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Not Unity API: what a console host uses to build the scene and drive frames.
    /// </summary>
    public static class EngineLoop
    {
        private enum FramePhase
        {
            BetweenFrames,
            BeforeEndOfFrame,
            EndOfFrame,
        }

        private static readonly List<GameObject> smGameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> smBehaviours = new List<MonoBehaviour>();
        private static readonly List<Collider2D> smColliders = new List<Collider2D>();
        private static readonly List<Animator> smAnimators = new List<Animator>();
        private static readonly List<Camera> smCameras = new List<Camera>();
        private static readonly List<Object> smPendingDestroys = new List<Object>();
        private static long smNextCreationOrder;
        private static bool smIsLoadingScene;
        private static FramePhase smPhase = FramePhase.BetweenFrames;

        /// <summary>
        /// Set by Application.Quit. Nothing else happens; the host decides when to stop.
        /// </summary>
        public static bool IsQuitRequested { get; internal set; }

        public static bool IsLoadingScene => smIsLoadingScene;

        /// <summary>
        /// From here to EndSceneLoad, creating objects, adding components and activating objects
        /// run no life cycle, so the host can set fields first.
        /// </summary>
        public static void BeginSceneLoad()
        {
            smIsLoadingScene = true;
        }

        /// <summary>
        /// Runs Awake then OnEnable, in component creation order, for every behaviour on an active
        /// scene object. Behaviours on inactive objects get them at their first activation.
        /// </summary>
        public static void EndSceneLoad()
        {
            smIsLoadingScene = false;
            foreach (MonoBehaviour behaviour in smBehaviours.ToArray())
            {
                LifeCycle.EnsureAwakeAndEnabled(behaviour);
            }
        }

        /// <summary>
        /// One frame: time advances; Start where due, then Update (behaviours that existed when
        /// the frame began, in creation order); coroutines waiting for a frame or for seconds;
        /// 2D triggers; animator events; LateUpdate; end-of-frame coroutines; pending destroys;
        /// then this frame's input Down/Up flags are cleared.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            smPhase = FramePhase.BeforeEndOfFrame;

            MonoBehaviour[] behaviours = smBehaviours.ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsRunning(behaviour) && !behaviour.mHasStarted)
                {
                    behaviour.mHasStarted = true;
                    ScriptMethods.InvokeMessage(behaviour, "Start");
                }
            }

            RunMessage(behaviours, "Update");
            CoroutineScheduler.ResumeAfterUpdate();
            TriggerSystem.RunPass(smColliders);
            foreach (Animator animator in smAnimators.ToArray())
            {
                if (!animator.mIsDestroyed)
                {
                    animator.Tick(deltaTime);
                }
            }

            RunMessage(behaviours, "LateUpdate");

            smPhase = FramePhase.EndOfFrame;
            CoroutineScheduler.ResumeAtEndOfFrame();
            ProcessPendingDestroys();
            Input.ClearFrameFlags();
            smPhase = FramePhase.BetweenFrames;
        }

        private static void RunMessage(MonoBehaviour[] behaviours, string methodName)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsRunning(behaviour) && behaviour.mHasStarted)
                {
                    ScriptMethods.InvokeMessage(behaviour, methodName);
                }
            }
        }

        /// <summary>
        /// Enabled, on an active scene object, and has had OnEnable.
        /// </summary>
        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.mIsDestroyed && behaviour.mIsEnableCalled && behaviour.mEnabled &&
                   behaviour.mGameObject.IsLive;
        }

        /// <summary>
        /// A button press (true) or release (false) between frames is seen as
        /// GetMouseButtonDown/Up during the next frame only. It also counts as one touch while held.
        /// </summary>
        public static void SetMouseButton(bool isDown)
        {
            Input.SetMouseButton(isDown);
        }

        public static void SetMousePosition(Vector2 position)
        {
            Input.SetMousePosition(new Vector3(position.x, position.y, 0f));
        }

        public static void SetKey(KeyCode key, bool isDown)
        {
            Input.SetKey(key, isDown);
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.Set(width, height, dpi);
        }

        public static void SetInternetReachable(bool isReachable)
        {
            Application.SetInternetReachable(isReachable);
        }

        /// <summary>
        /// PlayerPrefs live in playerprefs.json in this folder (created if missing). Without a
        /// folder they are kept in memory only.
        /// </summary>
        public static void SetPrefsFolder(string folder)
        {
            PlayerPrefs.SetFolder(folder);
        }

        public static void SetRandomSeed(int seed)
        {
            Random.InitState(seed);
        }

        /// <summary>
        /// Takes the hierarchy out of the scene: no life cycle, no Update, no triggers, not found
        /// by FindObjectOfType or GetAllGameObjects. It serves as a prefab for Instantiate, whose
        /// copies are normal scene objects.
        /// </summary>
        public static void MarkAsAsset(GameObject root)
        {
            bool wasLive = root.IsLive;
            root.mIsAsset = true;
            LifeCycle.OnLiveChanged(root, wasLive, false);
        }

        /// <summary>
        /// Every scene GameObject (active or not, not assets, not destroyed), in creation order.
        /// </summary>
        public static GameObject[] GetAllGameObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject gameObject in smGameObjects)
            {
                if (!gameObject.mIsDestroyed && !gameObject.IsAsset)
                {
                    result.Add(gameObject);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// The first scene GameObject with this name, in creation order, active or not; null if
        /// none.
        /// </summary>
        public static GameObject FindGameObject(string name)
        {
            foreach (GameObject gameObject in smGameObjects)
            {
                if (!gameObject.mIsDestroyed && gameObject.name == name && !gameObject.IsAsset)
                {
                    return gameObject;
                }
            }

            return null;
        }

        internal static bool IsBeforeEndOfFrame => smPhase == FramePhase.BeforeEndOfFrame;

        internal static void RegisterGameObject(GameObject gameObject)
        {
            smGameObjects.Add(gameObject);
        }

        internal static void UnregisterGameObject(GameObject gameObject)
        {
            RemoveReference(smGameObjects, gameObject);
        }

        internal static void RegisterComponent(Component component)
        {
            component.mCreationOrder = ++smNextCreationOrder;
            switch (component)
            {
                case MonoBehaviour behaviour:
                    smBehaviours.Add(behaviour);
                    break;
                case Collider2D collider:
                    smColliders.Add(collider);
                    break;
                case Animator animator:
                    smAnimators.Add(animator);
                    break;
                case Camera camera:
                    smCameras.Add(camera);
                    break;
            }
        }

        internal static void UnregisterComponent(Component component)
        {
            switch (component)
            {
                case MonoBehaviour behaviour:
                    RemoveReference(smBehaviours, behaviour);
                    break;
                case Collider2D collider:
                    RemoveReference(smColliders, collider);
                    break;
                case Animator animator:
                    RemoveReference(smAnimators, animator);
                    break;
                case Camera camera:
                    RemoveReference(smCameras, camera);
                    break;
            }
        }

        internal static List<Camera> Cameras => smCameras;

        /// <summary>
        /// Removal by reference: a destroyed object compares equal to null, so List.Remove is not
        /// reliable once it is marked destroyed.
        /// </summary>
        internal static void RemoveReference<T>(List<T> list, T item) where T : class
        {
            int index = list.FindIndex(candidate => ReferenceEquals(candidate, item));
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }

        /// <summary>
        /// GameObjects and their components, for every active scene object, in creation order.
        /// </summary>
        internal static IEnumerable<Object> EnumerateActiveSceneObjects()
        {
            foreach (GameObject gameObject in smGameObjects.ToArray())
            {
                if (!gameObject.IsLive)
                {
                    continue;
                }

                yield return gameObject;
                foreach (Component component in gameObject.mComponents.ToArray())
                {
                    if (!component.mIsDestroyed)
                    {
                        yield return component;
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (smPendingDestroys.FindIndex(candidate => ReferenceEquals(candidate, obj)) < 0)
            {
                smPendingDestroys.Add(obj);
            }
        }

        /// <summary>
        /// Destroys queued during this processing (from OnDestroy, say) are handled too.
        /// </summary>
        private static void ProcessPendingDestroys()
        {
            for (int i = 0; i < smPendingDestroys.Count; i++)
            {
                Object target = smPendingDestroys[i];
                try
                {
                    switch (target)
                    {
                        case GameObject gameObject:
                            LifeCycle.DestroyGameObjectNow(gameObject);
                            break;
                        case Component component:
                            LifeCycle.DestroyComponentNow(component);
                            break;
                        default:
                            target.mIsDestroyed = true;
                            break;
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }

            smPendingDestroys.Clear();
        }
    }
}

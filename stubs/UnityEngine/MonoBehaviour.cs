// Part of the Unity engine stand-in: the base of game scripts, with life cycle and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy and the trigger messages
    /// are found by name, whatever their access, also on base classes.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool mHasAwoken;
        internal bool mIsEnableCalled;
        internal bool mHasStarted;
        internal List<Coroutine> mCoroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine up to its first yield before returning. An inactive object can't
        /// start one: that logs an error and returns null.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.ArgumentNullException(nameof(routine));
            }

            if (mIsDestroyed || mGameObject is null || !mGameObject.activeInHierarchy || mGameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }

            return CoroutineScheduler.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null || !ReferenceEquals(routine.mOwner, this))
            {
                return;
            }

            CoroutineScheduler.Stop(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in mCoroutines.ToArray())
            {
                if (ReferenceEquals(coroutine.mRoutine, routine))
                {
                    CoroutineScheduler.Stop(coroutine);
                }
            }
        }

        public void StopAllCoroutines()
        {
            CoroutineScheduler.StopAll(this);
        }

        internal override void OnEnabledChanged()
        {
            if (mEnabled)
            {
                if (!EngineLoop.IsLoadingScene)
                {
                    LifeCycle.EnsureAwakeAndEnabled(this);
                }
            }
            else if (mIsEnableCalled)
            {
                mIsEnableCalled = false;
                ScriptMethods.InvokeMessage(this, "OnDisable");
            }
        }

        internal override void OnLeftActiveScene()
        {
            if (mIsEnableCalled)
            {
                mIsEnableCalled = false;
                ScriptMethods.InvokeMessage(this, "OnDisable");
            }

            CoroutineScheduler.StopAll(this);
        }

        internal override void OnCloned()
        {
            mHasAwoken = false;
            mIsEnableCalled = false;
            mHasStarted = false;
            mCoroutines = new List<Coroutine>();
        }
    }
}

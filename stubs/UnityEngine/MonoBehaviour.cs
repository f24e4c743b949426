// Part of the Unity engine stand-in: the base of game scripts.
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    internal bool mHasAwoken;
    internal bool mIsEnableCalled;
    internal bool mHasStarted;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (mIsDestroyed || !mGameObject.IsLive)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }

        return CoroutineScheduler.Start(this, routine);
    }

    public void StopAllCoroutines() => CoroutineScheduler.StopAll(this);

    internal override void OnEnabledChanged()
    {
        if (mEnabled && !EngineLoop.smIsLoadingScene)
        {
            LifeCycle.EnsureAwakeAndEnabled(this);
        }
        else if (!mEnabled)
        {
            Disable();
        }
    }

    internal override void OnLeftActiveScene()
    {
        Disable();
        CoroutineScheduler.StopAll(this);
    }

    private void Disable()
    {
        if (mIsEnableCalled)
        {
            mIsEnableCalled = false;
            ScriptMethods.InvokeMessage(this, "OnDisable");
        }
    }

    internal override void OnCloned() => mHasAwoken = mIsEnableCalled = mHasStarted = false;
}

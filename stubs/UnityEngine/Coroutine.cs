// Part of the Unity engine stand-in: coroutines, what they yield, and when they resume.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Coroutine here, and WaitForSeconds and WaitForEndOfFrame below, derive only from object, whereas
/// in Unity all three derive from YieldInstruction.
/// </summary>
public sealed class Coroutine
{
    internal readonly MonoBehaviour mOwner;
    internal readonly IEnumerator mRoutine;
    internal readonly List<Coroutine> mWaiters = new();
    internal bool mIsDone;
    internal bool mIsStopped;

    // Takes whether it is the end of the frame; null unless waiting for a frame or seconds.
    internal Func<bool, bool> mIsDue;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        mOwner = owner;
        mRoutine = routine;
    }
}

public sealed class WaitForSeconds
{
    internal readonly float mSeconds;

    public WaitForSeconds(float seconds) => mSeconds = seconds;
}

public sealed class WaitForEndOfFrame
{
}

internal static class CoroutineScheduler
{
    // Frame time adds up in float steps, so 60 steps of 1/60 may fall a hair short of 1.
    private const double TIME_TOLERANCE = 0.00001;

    private static readonly List<Coroutine> smActive = new();

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
    {
        Coroutine coroutine = new(owner, routine);
        smActive.Add(coroutine);
        Step(coroutine);
        return coroutine;
    }

    internal static void StopAll(MonoBehaviour owner)
    {
        foreach (Coroutine coroutine in smActive.FindAll(coroutine => ReferenceEquals(coroutine.mOwner, owner)))
        {
            coroutine.mIsStopped = true;
            coroutine.mIsDue = null;
            smActive.Remove(coroutine);
        }
    }

    internal static void Resume(bool isEndOfFrame)
    {
        foreach (Coroutine coroutine in smActive.ToArray())
        {
            if (coroutine.mIsDue?.Invoke(isEndOfFrame) == true)
            {
                Step(coroutine);
            }
        }
    }

    private static void Step(Coroutine coroutine)
    {
        while (!coroutine.mIsDone && !coroutine.mIsStopped)
        {
            coroutine.mIsDue = null;
            bool hasMore = false;
            bool hasFailed = false;
            try
            {
                hasMore = coroutine.mRoutine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                hasFailed = true;
            }

            if (coroutine.mIsStopped && !hasFailed)
            {
                return;
            }

            if (!hasMore)
            {
                coroutine.mIsDone = true;
                smActive.Remove(coroutine);
                // Whatever waits on a failed coroutine keeps waiting, as in Unity.
                if (!hasFailed)
                {
                    coroutine.mWaiters.ForEach(Step);
                }

                return;
            }

            if (!Schedule(coroutine, coroutine.mRoutine.Current))
            {
                return;
            }
        }
    }

    // True when the coroutine goes on at once.
    private static bool Schedule(Coroutine coroutine, object yielded)
    {
        int frame = Time.smFrameCount;
        switch (yielded)
        {
            case WaitForSeconds wait:
                double resumeTime = Time.smTime + wait.mSeconds;
                coroutine.mIsDue = isEndOfFrame => !isEndOfFrame && Time.smFrameCount > frame && Time.smTime + TIME_TOLERANCE >= resumeTime;
                return false;

            case WaitForEndOfFrame:
                // Yielded during the end-of-frame pass, it waits for the next frame's end.
                int resumeFrame = EngineLoop.smIsBeforeEndOfFrame ? frame : frame + 1;
                coroutine.mIsDue = isEndOfFrame => isEndOfFrame && Time.smFrameCount >= resumeFrame;
                return false;

            case Coroutine other:
                if (!other.mIsDone)
                {
                    other.mWaiters.Add(coroutine);
                }

                return other.mIsDone;

            case IEnumerator nested:
                return !coroutine.mOwner.mIsDestroyed && Schedule(coroutine, Start(coroutine.mOwner, nested));

            default:
                coroutine.mIsDue = isEndOfFrame => !isEndOfFrame && Time.smFrameCount > frame;
                return false;
        }
    }
}

// Part of the Unity engine stand-in: runs coroutines and decides when each one resumes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class CoroutineScheduler
    {
        /// <summary>
        /// Frame time accumulates in float steps, so 60 steps of 1/60 may fall a hair short of 1.
        /// </summary>
        private const double TIME_TOLERANCE = 0.00001;

        private static readonly List<Coroutine> smActive = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            owner.mCoroutines.Add(coroutine);
            smActive.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine)
        {
            if (coroutine.mIsDone || coroutine.mIsStopped)
            {
                return;
            }

            coroutine.mIsStopped = true;
            Remove(coroutine);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in owner.mCoroutines.ToArray())
            {
                Stop(coroutine);
            }
        }

        /// <summary>
        /// After Update: resumes the coroutines waiting for the next frame or for seconds.
        /// </summary>
        internal static void ResumeAfterUpdate()
        {
            int frame = Time.frameCount;
            double now = Time.PreciseTime;
            foreach (Coroutine coroutine in smActive.ToArray())
            {
                if (coroutine.mIsDone || coroutine.mIsStopped || frame < coroutine.mResumeFrame)
                {
                    continue;
                }

                bool isDue = coroutine.mWaitKind == Coroutine.WaitKind.NextFrame ||
                             (coroutine.mWaitKind == Coroutine.WaitKind.Seconds &&
                              now + TIME_TOLERANCE >= coroutine.mResumeTime);
                if (isDue)
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>
        /// After LateUpdate: resumes the coroutines waiting for the end of this frame.
        /// </summary>
        internal static void ResumeAtEndOfFrame()
        {
            int frame = Time.frameCount;
            foreach (Coroutine coroutine in smActive.ToArray())
            {
                if (!coroutine.mIsDone && !coroutine.mIsStopped &&
                    coroutine.mWaitKind == Coroutine.WaitKind.EndOfFrame && frame >= coroutine.mResumeFrame)
                {
                    Step(coroutine);
                }
            }
        }

        private static void Step(Coroutine coroutine)
        {
            while (true)
            {
                if (coroutine.mIsDone || coroutine.mIsStopped)
                {
                    return;
                }

                coroutine.mWaitKind = Coroutine.WaitKind.None;
                bool hasMore;
                try
                {
                    hasMore = coroutine.mRoutine.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    // A failed coroutine ends, and whatever waits on it keeps waiting, as in Unity.
                    coroutine.mIsDone = true;
                    Remove(coroutine);
                    return;
                }

                if (coroutine.mIsStopped)
                {
                    return;
                }

                if (!hasMore)
                {
                    Finish(coroutine);
                    return;
                }

                if (!Schedule(coroutine, coroutine.mRoutine.Current))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true when the coroutine should go on at once (it yielded something already
        /// finished).
        /// </summary>
        private static bool Schedule(Coroutine coroutine, object yielded)
        {
            int frame = Time.frameCount;
            switch (yielded)
            {
                case WaitForSeconds wait:
                    coroutine.mWaitKind = Coroutine.WaitKind.Seconds;
                    coroutine.mResumeFrame = frame + 1;
                    coroutine.mResumeTime = Time.PreciseTime + wait.mSeconds;
                    return false;

                case WaitForEndOfFrame _:
                    coroutine.mWaitKind = Coroutine.WaitKind.EndOfFrame;
                    coroutine.mResumeFrame = EngineLoop.IsBeforeEndOfFrame ? frame : frame + 1;
                    return false;

                case Coroutine other:
                    return WaitFor(coroutine, other);

                case IEnumerator nested:
                    if (coroutine.mOwner.mIsDestroyed)
                    {
                        return false;
                    }

                    return WaitFor(coroutine, Start(coroutine.mOwner, nested));

                default:
                    // null and anything else wait for the next frame.
                    coroutine.mWaitKind = Coroutine.WaitKind.NextFrame;
                    coroutine.mResumeFrame = frame + 1;
                    return false;
            }
        }

        private static bool WaitFor(Coroutine coroutine, Coroutine other)
        {
            if (other.mIsDone)
            {
                return true;
            }

            coroutine.mWaitKind = Coroutine.WaitKind.OtherCoroutine;
            other.mWaiters.Add(coroutine);
            return false;
        }

        /// <summary>
        /// The coroutines waiting on this one go on straight away, in the order they started
        /// waiting.
        /// </summary>
        private static void Finish(Coroutine coroutine)
        {
            coroutine.mIsDone = true;
            Remove(coroutine);
            Coroutine[] waiters = coroutine.mWaiters.ToArray();
            coroutine.mWaiters.Clear();
            foreach (Coroutine waiter in waiters)
            {
                if (waiter.mWaitKind == Coroutine.WaitKind.OtherCoroutine)
                {
                    Step(waiter);
                }
            }
        }

        private static void Remove(Coroutine coroutine)
        {
            smActive.Remove(coroutine);
            coroutine.mOwner.mCoroutines.Remove(coroutine);
        }
    }
}

// Part of the Unity engine stand-in: a running coroutine, as StartCoroutine returns it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            OtherCoroutine,
        }

        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoutine;
        internal bool mIsDone;
        internal bool mIsStopped;
        internal WaitKind mWaitKind;
        internal int mResumeFrame;
        internal double mResumeTime;
        internal readonly List<Coroutine> mWaiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutine = routine;
        }
    }
}

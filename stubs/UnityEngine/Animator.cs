// Part of the Unity engine stand-in: animator parameters, plus host-defined events that stand in for clip events.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// No animation plays. Parameters are stored, and a host can attach an event to a parameter
    /// with AddParameterEvent, which calls SendMessage some frame time after the parameter is set.
    /// </summary>
    public class Animator : Behaviour
    {
        private sealed class ParameterEvent
        {
            public string parameter;
            public float delaySeconds;
            public string methodName;
        }

        private sealed class PendingEvent
        {
            public ParameterEvent definition;
            public float elapsed;
        }

        private const float TIME_TOLERANCE = 0.00001f;

        private Dictionary<string, int> mIntegers = new Dictionary<string, int>();
        private Dictionary<string, float> mFloats = new Dictionary<string, float>();
        private Dictionary<string, bool> mBools = new Dictionary<string, bool>();
        private Dictionary<string, bool> mTriggers = new Dictionary<string, bool>();
        private List<ParameterEvent> mEvents = new List<ParameterEvent>();
        private List<PendingEvent> mPending = new List<PendingEvent>();
        private float mSpeed = 1f;

        public float speed
        {
            get { return mSpeed; }
            set { mSpeed = value; }
        }

        public void SetInteger(string name, int value)
        {
            mIntegers[name] = value;
            OnParameterSet(name, value != 0);
        }

        public int GetInteger(string name)
        {
            mIntegers.TryGetValue(name, out int value);
            return value;
        }

        public void SetFloat(string name, float value)
        {
            mFloats[name] = value;
            OnParameterSet(name, value != 0f);
        }

        public float GetFloat(string name)
        {
            mFloats.TryGetValue(name, out float value);
            return value;
        }

        public void SetBool(string name, bool value)
        {
            mBools[name] = value;
            OnParameterSet(name, value);
        }

        public bool GetBool(string name)
        {
            mBools.TryGetValue(name, out bool value);
            return value;
        }

        public void SetTrigger(string name)
        {
            mTriggers[name] = true;
            OnParameterSet(name, true);
        }

        public void ResetTrigger(string name)
        {
            mTriggers[name] = false;
            OnParameterSet(name, false);
        }

        /// <summary>
        /// Does nothing: there are no states to play.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }

        /// <summary>
        /// Host side, not Unity API. Whenever the parameter is set to a non-zero int, true bool,
        /// non-zero float or a trigger, SendMessage(methodName, DontRequireReceiver) is called on
        /// this GameObject after delaySeconds of frame time (scaled by speed). Setting the
        /// parameter back to zero or false, deactivating the object or destroying the animator
        /// cancels it. While one is pending, setting the parameter again does not restart it.
        /// </summary>
        public void AddParameterEvent(string parameter, float delaySeconds, string methodName)
        {
            mEvents.Add(new ParameterEvent
            {
                parameter = parameter,
                delaySeconds = delaySeconds,
                methodName = methodName,
            });
        }

        private void OnParameterSet(string name, bool isNonZero)
        {
            if (!isNonZero)
            {
                mPending.RemoveAll(pending => pending.definition.parameter == name);
                return;
            }

            foreach (ParameterEvent definition in mEvents)
            {
                if (definition.parameter == name && !mPending.Exists(pending => pending.definition == definition))
                {
                    mPending.Add(new PendingEvent { definition = definition });
                }
            }
        }

        /// <summary>
        /// Once a frame, while enabled on an active scene object.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            if (mPending.Count == 0 || !mEnabled || !mGameObject.IsLive)
            {
                return;
            }

            foreach (PendingEvent pending in mPending.ToArray())
            {
                pending.elapsed += deltaTime * mSpeed;
                if (pending.elapsed + TIME_TOLERANCE < pending.definition.delaySeconds || !mPending.Contains(pending))
                {
                    continue;
                }

                mPending.Remove(pending);
                if (!mIsDestroyed && mGameObject.IsLive)
                {
                    mGameObject.SendMessage(pending.definition.methodName, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        internal override void OnLeftActiveScene()
        {
            mPending.Clear();
        }

        internal override void OnCloned()
        {
            mIntegers = new Dictionary<string, int>(mIntegers);
            mFloats = new Dictionary<string, float>(mFloats);
            mBools = new Dictionary<string, bool>(mBools);
            mTriggers = new Dictionary<string, bool>(mTriggers);
            mPending = new List<PendingEvent>();
        }
    }
}

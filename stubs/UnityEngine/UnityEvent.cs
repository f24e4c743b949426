// Part of the Unity engine stand-in: a list of parameterless callbacks, invoked in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> mListeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            mListeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            mListeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            mListeners.Clear();
        }

        /// <summary>
        /// Listeners added or removed during the call take effect from the next Invoke. A listener
        /// that throws stops the call, as with any C# call.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction listener in mListeners.ToArray())
            {
                listener();
            }
        }
    }
}

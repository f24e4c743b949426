// Part of the Unity engine stand-in: lists of callbacks.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

public delegate void UnityAction<T0>(T0 arg0);

// Listeners added during a call take effect from the next one.
[Serializable]
public class UnityEvent
{
    private List<UnityAction> mListeners = new();

    public void AddListener(UnityAction call) => mListeners.Add(call);

    public void Invoke() => Array.ForEach(mListeners.ToArray(), listener => listener());
}

[Serializable]
public class UnityEvent<T0>
{
    private List<UnityAction<T0>> mListeners = new();

    public void AddListener(UnityAction<T0> call) => mListeners.Add(call);

    public void Invoke(T0 arg0) => Array.ForEach(mListeners.ToArray(), listener => listener(arg0));
}

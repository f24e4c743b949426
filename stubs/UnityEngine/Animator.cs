// Part of the Unity engine stand-in: animator parameters, and host-defined events in place of clip events.
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Behaviour
{
    private sealed record ParameterEvent(string parameter, float delaySeconds, string methodName);

    private sealed class PendingEvent
    {
        public ParameterEvent definition;
        public float elapsed;
    }

    private const float TIME_TOLERANCE = 0.00001f;

    private Dictionary<string, int> mIntegers = new();
    private List<ParameterEvent> mEvents = new();
    private List<PendingEvent> mPending = new();

    public void SetInteger(string name, int value)
    {
        mIntegers[name] = value;
        OnParameterSet(name, value != 0);
    }

    public int GetInteger(string name) => mIntegers.GetValueOrDefault(name);

    /// <summary>
    /// The value is not stored in this stub, unlike Unity's Animator, which keeps it for GetBool
    /// and its transitions; here true arms and false cancels the parameter events of that name.
    /// </summary>
    public void SetBool(string name, bool value) => OnParameterSet(name, value);

    // Host side, not Unity API: setting the parameter non-zero sends methodName after delaySeconds of frame
    // time, unless it is set back to zero or the object deactivated first.
    public void AddParameterEvent(string parameter, float delaySeconds, string methodName) =>
        mEvents.Add(new ParameterEvent(parameter, delaySeconds, methodName));

    private void OnParameterSet(string name, bool isNonZero)
    {
        mPending.RemoveAll(pending => !isNonZero && pending.definition.parameter == name);
        foreach (ParameterEvent definition in mEvents.FindAll(definition => isNonZero && definition.parameter == name))
        {
            if (!mPending.Exists(pending => ReferenceEquals(pending.definition, definition)))
            {
                mPending.Add(new PendingEvent { definition = definition });
            }
        }
    }

    internal void Tick(float deltaTime)
    {
        foreach (PendingEvent pending in mIsDestroyed || !mEnabled || !mGameObject.IsLive ? new PendingEvent[0] : mPending.ToArray())
        {
            pending.elapsed += deltaTime;
            if (pending.elapsed + TIME_TOLERANCE >= pending.definition.delaySeconds && mPending.Remove(pending) && mGameObject.IsLive)
            {
                mGameObject.SendMessage(pending.definition.methodName, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    internal override void OnLeftActiveScene() => mPending.Clear();

    internal override void OnCloned()
    {
        mIntegers = new(mIntegers);
        mPending = new();
    }
}

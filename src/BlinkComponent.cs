/// <summary>
/// Stores, for up to 64 entities indexed by Index.Id, the time the component was created and its
/// blink interval. A new entry starts at the current time with 0.5 s on and 0.5 s off, and
/// MoveComponent copies both values when a slot is relocated.
/// </summary>
public class BlinkComponent : ComponentManager<BlinkComponent>
{
    public BlinkComponent(Scene scene) : base(scene, 64)
    {
    }

    public float[] mCreationTime = new float[64];
    public BlinkInterval[] mBlinkIntervals = new BlinkInterval[64];

    protected override void OnComponentCreated(Index index)
    {
        mCreationTime[index.Id] = UnityEngine.Time.time;
        mBlinkIntervals[index.Id] = new BlinkInterval()
        {
            on = 0.5f,
            off = 0.5f,
        };
    }

    protected override void MoveComponent(Index source, Index target)
    {
        mCreationTime[target.Id] = mCreationTime[source.Id];
        mBlinkIntervals[target.Id] = mBlinkIntervals[source.Id];
    }
}

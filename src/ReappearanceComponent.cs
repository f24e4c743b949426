using UnityEngine;

public class ReappearanceComponent : ComponentManager<ReappearanceComponent>
{
    public ReappearanceComponent(Scene scene) : base(scene, 64)
    { }

    public int[] mRemainingCounts = new int[64];
    /// <summary>
    /// Seconds between one element going and the next spawning, as a [min, max] range.
    /// </summary>
    public Vector2[] mDelays = new Vector2[64];
    /// <summary>
    /// The element spawned last; once it is gone the next one is due.
    /// </summary>
    public Entity[] mElements = new Entity[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mRemainingCounts[target.Id] = mRemainingCounts[source.Id];
        mDelays[target.Id] = mDelays[source.Id];
        mElements[target.Id] = mElements[source.Id];
    }
}

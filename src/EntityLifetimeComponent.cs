/// <summary>
/// Stores each of up to 64 entities' remaining lifetime as a float by Index.Id; MoveComponent
/// copies it into the target slot.
/// </summary>
public class EntityLifetimeComponent : ComponentManager<EntityLifetimeComponent>
{
    public EntityLifetimeComponent(Scene scene) : base(scene, 64)
    { }

    public float[] mLifetimeRemaining = new float[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mLifetimeRemaining[target.Id] = mLifetimeRemaining[source.Id];
    }
}

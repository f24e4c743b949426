/// <summary>
/// Holds per-entity vertical velocity and gravity in parallel 64-slot arrays. Both start at zero
/// when a slot is created, so a new entity neither moves nor falls. MoveComponent copies both
/// arrays together.
/// </summary>
public class PhysicsComponent : ComponentManager<PhysicsComponent>
{
    public PhysicsComponent(Scene scene) : base(scene, 64)
    { }

    /// <summary>
    /// Speed away from the ground, towards the centre.
    /// </summary>
    public float[] mVerticalVelocities = new float[64];
    public float[] mGravities = new float[64];

    protected override void OnComponentCreated(Index index)
    {
        mVerticalVelocities[index.Id] = 0f;
        mGravities[index.Id] = 0f;
    }

    protected override void MoveComponent(Index source, Index target)
    {
        mVerticalVelocities[target.Id] = mVerticalVelocities[source.Id];
        mGravities[target.Id] = mGravities[source.Id];
    }
}

public class MovementComponent : ComponentManager<MovementComponent>
{
    public MovementComponent(Scene scene) : base(scene, 64)
    { }

    /// <summary>
    /// Radians per second round the circle; positive runs with rising angles.
    /// </summary>
    public float[] mPerimeterVelocities = new float[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mPerimeterVelocities[target.Id] = mPerimeterVelocities[source.Id];
    }
}

public class FacingComponent : ComponentManager<FacingComponent>
{
    public FacingComponent(Scene scene) : base(scene, 64)
    { }

    /// <summary>
    /// The z rotation, in degrees, that stands the entity on the inside of the circle.
    /// </summary>
    public float[] mRotations = new float[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mRotations[target.Id] = mRotations[source.Id];
    }
}

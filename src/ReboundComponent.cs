public class ReboundComponent : ComponentManager<ReboundComponent>
{
    public ReboundComponent(Scene scene) : base(scene, 64)
    { }

    /// <summary>
    /// The vertical velocity given to whatever lands on the element.
    /// </summary>
    public float[] mReboundVelocities = new float[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mReboundVelocities[target.Id] = mReboundVelocities[source.Id];
    }
}

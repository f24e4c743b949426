/// <summary>
/// Stores jump flags, jump settings and time since landing in 64 slots. A new slot starts grounded
/// with a ground time of float.MaxValue, so the first jump needs no delay.
/// </summary>
public class JumpComponent : ComponentManager<JumpComponent>
{
    public JumpComponent(Scene scene) : base(scene, 64)
    { }

    public JumpInfo[] mJumpInfo = new JumpInfo[64];
    public Jump[] mJumps = new Jump[64];
    /// <summary>
    /// Seconds since the entity last landed.
    /// </summary>
    public float[] mTimesOnGround = new float[64];

    protected override void OnComponentCreated(Index index)
    {
        mJumpInfo[index.Id] = JumpInfo.IsGrounded;
        mJumps[index.Id] = new Jump();
        mTimesOnGround[index.Id] = float.MaxValue;
    }

    protected override void MoveComponent(Index source, Index target)
    {
        mJumpInfo[target.Id] = mJumpInfo[source.Id];
        mJumps[target.Id] = mJumps[source.Id];
        mTimesOnGround[target.Id] = mTimesOnGround[source.Id];
    }
}

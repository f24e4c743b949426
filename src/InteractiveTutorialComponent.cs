public class InteractiveTutorialComponent : ComponentManager<InteractiveTutorialComponent>
{
    public InteractiveTutorialComponent(Scene scene) : base(scene, 64)
    { }

    /// <summary>
    /// The angle, in radians, at which the player must act.
    /// </summary>
    public float[] mAngles = new float[64];
    public int[] mStepIds = new int[64];
    public string[] mStepNames = new string[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mAngles[target.Id] = mAngles[source.Id];
        mStepIds[target.Id] = mStepIds[source.Id];
        mStepNames[target.Id] = mStepNames[source.Id];
    }
}

public class StepsSoundComponent : ComponentManager<StepsSoundComponent>
{
    public StepsSoundComponent(Scene scene) : base(scene, 1)
    { }

    /// <summary>
    /// The angle seen last frame; the steps play only while it changes.
    /// </summary>
    public float[] mLastPositions = new float[1];

    protected override void MoveComponent(Index source, Index target)
    {
    }
}

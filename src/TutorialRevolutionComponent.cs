/// <summary>
/// Per-entity lap data: the position seen last frame and the position that ends a revolution, both
/// read and updated by TutorialSystem.
/// </summary>
public class TutorialRevolutionComponent : ComponentManager<TutorialRevolutionComponent>
{
    public float[] mLastPositions = new float[1];
    public float[] mEndingPositions = new float[1];

    public TutorialRevolutionComponent(Scene scene)
        : base(scene,
               1)
    {

    }

    protected override void MoveComponent(Index source,
                                          Index target)
    {
    }
}

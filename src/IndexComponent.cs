/// <summary>
/// Keeps one integer per entity in 64 slots and copies it along when a component moves.
/// </summary>
public class IndexComponent : ComponentManager<IndexComponent>
{
    public IndexComponent(Scene scene) : base(scene, 64)
    { }

    public int[] mIndices = new int[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mIndices[target.Id] = mIndices[source.Id];
    }
}

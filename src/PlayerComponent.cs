/// <summary>
/// Holds one player's alive flag, which is set true when the slot is created; with capacity one,
/// moving copies nothing.
/// </summary>
public class PlayerComponent : ComponentManager<PlayerComponent>
{
    public PlayerComponent(Scene scene) : base(scene, 1)
    { }

    public bool[] mIsAlive = new bool[1];

    protected override void OnComponentCreated(Index index)
    {
        mIsAlive[index.Id] = true;
    }

    protected override void MoveComponent(Index source, Index target)
    {
    }
}

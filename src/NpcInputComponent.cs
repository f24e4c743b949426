/// <summary>
/// Tags entities and holds no per-entity data, so moving a slot copies nothing.
/// </summary>
public class NpcInputComponent : ComponentManager<NpcInputComponent>
{
    public NpcInputComponent(Scene scene) : base(scene, 64)
    { }

    protected override void MoveComponent(Index source, Index target)
    {
    }
}

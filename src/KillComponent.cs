/// <summary>
/// Marks an entity as deadly to touch; it carries no data.
/// </summary>
public class KillComponent : ComponentManager<KillComponent>
{
    public KillComponent(Scene scene) : base(scene, 64)
    { }

    protected override void MoveComponent(Index source, Index target)
    {
    }
}

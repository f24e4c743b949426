/// <summary>
/// Stores the EntityDefinition of each of up to 64 entities, indexed by Index.Id; MoveComponent
/// copies the reference into the target slot.
/// </summary>
public class EntityDefinitionComponent : ComponentManager<EntityDefinitionComponent>
{
    public EntityDefinitionComponent(Scene scene) : base(scene, 64)
    { }

    public EntityDefinition[] mEntityDefinitions = new EntityDefinition[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mEntityDefinitions[target.Id] = mEntityDefinitions[source.Id];
    }
}

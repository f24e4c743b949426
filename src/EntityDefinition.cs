/// <summary>
/// What an entity is, as the level files name it.
/// </summary>
public struct EntityDefinition
{
    public EntityType entityType;
}

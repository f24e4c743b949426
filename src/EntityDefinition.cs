/// <summary>
/// Per-entity definition data, holding only the entity's type.
/// </summary>
public struct EntityDefinition
{
    public EntityType entityType;
}

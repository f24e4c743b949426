/// <summary>
/// Follows the order of EntityUtils.ENTITY_TYPES, which converts to and from these values.
/// </summary>
public enum EntityType
{
    Triangle,
    Circle,
    Rectangle,
    Cannon,
    Projectile,
    PerimeterCannon,
    Rebound,
}

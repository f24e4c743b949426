public struct PlayerDeathInfo
{
    public Entity playerEntity;
    public EntityType obstacleType;
    /// <summary>
    /// -1 when the obstacle has no index.
    /// </summary>
    public int obstacleIndex;
}

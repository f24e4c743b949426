using UnityEngine;

public class ProjectileComponent : ComponentManager<ProjectileComponent>
{
    public ProjectileComponent(Scene scene) : base(scene, 64)
    { }

    /// <summary>
    /// x in radians per second round the circle, y in units per second towards the centre.
    /// </summary>
    public Vector2[] mVelocities = new Vector2[64];
    public float[] mDistancesLeft = new float[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mVelocities[target.Id] = mVelocities[source.Id];
        mDistancesLeft[target.Id] = mDistancesLeft[source.Id];
    }
}

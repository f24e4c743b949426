/*
 * Holds, per cannon, the projectile settings it fires, whether it fires round the circle, and a
 * shot countdown. These live in parallel 64-slot arrays that MoveComponent copies together.
 */
using Normerix;

public class ProjectileSpawnerComponent : ComponentManager<ProjectileSpawnerComponent>
{
    public ProjectileSpawnerComponent(Scene scene) : base(scene, 64)
    { }

    public Projectile[] mProjectiles = new Projectile[64];
    /// <summary>
    /// Perimeter cannons fire round the circle, the others across it.
    /// </summary>
    public bool[] mIsPerimeter = new bool[64];
    /// <summary>
    /// Seconds until the next shot; a value of zero or below means a shot is due.
    /// </summary>
    public float[] mTimers = new float[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mProjectiles[target.Id] = mProjectiles[source.Id];
        mIsPerimeter[target.Id] = mIsPerimeter[source.Id];
        mTimers[target.Id] = mTimers[source.Id];
    }
}

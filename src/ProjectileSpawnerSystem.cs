/*
 * Counts down each cannon's timer every frame. When the timer reaches zero or less, it is reset to
 * a random interval from the projectile's settings, a projectile is created from the cannon
 * entity, and the cannon sound plays.
 */
using UnityEngine;

public class ProjectileSpawnerSystem : Processor
{
    private Factory mFactory;
    private ProjectileSpawnerComponent mProjectileSpawnerComponent;

    public ProjectileSpawnerSystem(Scene scene)
    {
        mFactory = scene.GetObject<Factory>();
        mProjectileSpawnerComponent = scene.GetComponent<ProjectileSpawnerComponent>();
    }

    public override void RunFrame()
    {
        // Firing adds projectiles, not cannons, so the loop's count holds.
        for (var i = new ProjectileSpawnerComponent.Index(0); i < mProjectileSpawnerComponent.GetComponentCount(); ++i)
        {
            mProjectileSpawnerComponent.mTimers[i.Id] -= Time.deltaTime;
            // A cannon fires at most once per frame, even after a long frame, because the timer is
            // reset rather than reduced by one interval.
            if (mProjectileSpawnerComponent.mTimers[i.Id] > 0f)
            {
                continue;
            }

            var projectile = mProjectileSpawnerComponent.mProjectiles[i.Id];
            // The float overload of Random.Range includes both ends, with shootingInterval read at
            // 0 as the minimum and at 1 as the maximum. For example, [1, 3] gives a wait of 1 to 3
            // seconds.
            mProjectileSpawnerComponent.mTimers[i.Id] = Random.Range(projectile.shootingInterval[0],
                                                                     projectile.shootingInterval[1]);
            mFactory.CreateProjectile(mProjectileSpawnerComponent.GetOwner(i), projectile,
                                      mProjectileSpawnerComponent.mIsPerimeter[i.Id]);
            AudioPlayer.Instance.PlaySound(AudioClips.Instance.CannonShot);
        }
    }
}

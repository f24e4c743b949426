/*
 * Moves every projectile each frame by its angular and inward velocities and charges the distance
 * covered against its remaining range. Projectiles whose range is used up are destroyed. Spent
 * entities are only collected during the loop and are destroyed after it has finished walking the
 * slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileSystem : Processor
{
    private Scene mScene;
    private ProjectileComponent mProjectileComponent;
    private PositionComponent mPositionComponent;
    private LevelShape mLevelShape;

    public ProjectileSystem(Scene scene)
    {
        mScene = scene;
        mProjectileComponent = scene.GetComponent<ProjectileComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mLevelShape = scene.GetObject<LevelShape>();
    }

    public override void RunFrame()
    {
        var spentProjectiles = new List<Entity>();
        for (var i = new ProjectileComponent.Index(0); i < mProjectileComponent.GetComponentCount(); ++i)
        {
            Entity entity = mProjectileComponent.GetOwner(i);
            var positionIndex = mPositionComponent.GetComponentIndex(entity);
            Vector2 velocity = mProjectileComponent.mVelocities[i.Id];
            Vector2 position = mPositionComponent.mPositions[positionIndex.Id];

            position.x = Math.Wrap(position.x + velocity.x * Time.deltaTime, Mathf.PI * 2f);
            // Positive y velocity moves towards the centre, matching the vertical velocity in the
            // physics system.
            position.y -= velocity.y * Time.deltaTime;
            mPositionComponent.mPositions[positionIndex.Id] = position;

            // Angular speed becomes arc length at the level radius and is added to the radial
            // speed as a plain sum. For example, 0.5 rad/s and 2 units/s at radius 4 over 0.1 s
            // cost (2 + 2) × 0.1 = 0.4.
            float distance = (Mathf.Abs(velocity.x) * mLevelShape.Radius + Mathf.Abs(velocity.y)) * Time.deltaTime;
            mProjectileComponent.mDistancesLeft[i.Id] -= distance;
            if (mProjectileComponent.mDistancesLeft[i.Id] <= 0f)
            {
                spentProjectiles.Add(entity);
            }
        }

        foreach (Entity entity in spentProjectiles)
        {
            mScene.GetEntityManager().DestroyEntity(entity);
        }
    }
}

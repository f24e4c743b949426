/*
 * Counts every lifetime component down by the frame's time and destroys each entity whose lifetime
 * reaches zero or below.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityLifetimeSystem : Processor
{
    private Scene mScene;
    private EntityLifetimeComponent mLifetimeComponent;

    public EntityLifetimeSystem(Scene scene)
    {
        mScene = scene;
        mLifetimeComponent = scene.GetComponent<EntityLifetimeComponent>();
    }

    public override void RunFrame()
    {
        // Expired owners are collected first and destroyed after the loop, because destroying an
        // entity makes the scene destroy its components, which could change the slots being
        // walked.
        var expiredEntities = new List<Entity>();
        for (var i = new EntityLifetimeComponent.Index(0); i < mLifetimeComponent.GetComponentCount(); ++i)
        {
            mLifetimeComponent.mLifetimeRemaining[i.Id] -= Time.deltaTime;
            if (mLifetimeComponent.mLifetimeRemaining[i.Id] <= 0f)
            {
                expiredEntities.Add(mLifetimeComponent.GetOwner(i));
            }
        }

        foreach (Entity entity in expiredEntities)
        {
            mScene.GetEntityManager().DestroyEntity(entity);
        }
    }
}

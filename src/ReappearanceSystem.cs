/*
 * Respawns an element repeatedly through a spawner. Once the spawner is idle and its last element
 * no longer has a position, one remaining count is used up, the spawner is set waiting, and its
 * timer starts at a random delay. When the count runs out, the spawner entity is destroyed after
 * the loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReappearanceSystem : Processor
{
    private Scene mScene;
    private ReappearanceComponent mReappearanceComponent;
    private SpawnerComponent mSpawnerComponent;
    private PositionComponent mPositionComponent;

    public ReappearanceSystem(Scene scene)
    {
        mScene = scene;
        mReappearanceComponent = scene.GetComponent<ReappearanceComponent>();
        mSpawnerComponent = scene.GetComponent<SpawnerComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
    }

    public override void RunFrame()
    {
        var finishedSpawners = new List<Entity>();
        for (var i = new ReappearanceComponent.Index(0); i < mReappearanceComponent.GetComponentCount(); ++i)
        {
            Entity spawner = mReappearanceComponent.GetOwner(i);
            var spawnerIndex = mSpawnerComponent.GetComponentIndexOptional(spawner);
            // Skipped while the entity has no spawner data, while the spawner is not idle, or
            // while the last element still exists, judged by whether it has a position.
            if (!spawnerIndex.IsValid() ||
                mSpawnerComponent.mStates[spawnerIndex.Id] != SpawnerComponent.State.Idle ||
                mPositionComponent.GetComponentIndexOptional(mReappearanceComponent.mElements[i.Id]).IsValid())
            {
                continue;
            }

            // A count of zero or less ends the cycle. For example, a count of 3 lets the spawner
            // be restarted three more times before it is removed.
            if (mReappearanceComponent.mRemainingCounts[i.Id] <= 0)
            {
                finishedSpawners.Add(spawner);
                continue;
            }

            mReappearanceComponent.mRemainingCounts[i.Id]--;
            Vector2 delay = mReappearanceComponent.mDelays[i.Id];
            mSpawnerComponent.mStates[spawnerIndex.Id] = SpawnerComponent.State.Waiting;
            // The float overload of Random.Range includes both ends, with delay.x as the minimum
            // and delay.y as the maximum.
            mSpawnerComponent.mTimers[spawnerIndex.Id] = Random.Range(delay.x, delay.y);
        }

        foreach (Entity spawner in finishedSpawners)
        {
            mScene.GetEntityManager().DestroyEntity(spawner);
        }
    }
}

/*
 * Counts down the timer of each spawner that is not idle by the frame time. When the timer runs
 * out, a waiting spawner picks its angle and shows an indicator for a random lifespan, and an
 * indicating spawner creates its element through the Factory. A spawner with a reappearance
 * component hands the new element to it and goes idle; a spawner without one is destroyed. Due
 * spawners are collected first and handled in a second loop, so entities are never created or
 * destroyed while the slots are being walked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows each element's indicator at a random angle of its range, then creates the element there.
/// </summary>
public class SpawnerSystem : Processor
{
    private Scene mScene;
    private Factory mFactory;
    private SpawnerComponent mSpawnerComponent;
    private ReappearanceComponent mReappearanceComponent;

    public SpawnerSystem(Scene scene)
    {
        mScene = scene;
        mFactory = scene.GetObject<Factory>();
        mSpawnerComponent = scene.GetComponent<SpawnerComponent>();
        mReappearanceComponent = scene.GetComponent<ReappearanceComponent>();
    }

    public override void RunFrame()
    {
        var dueSpawners = new List<Entity>();
        for (var i = new SpawnerComponent.Index(0); i < mSpawnerComponent.GetComponentCount(); ++i)
        {
            if (mSpawnerComponent.mStates[i.Id] == SpawnerComponent.State.Idle)
            {
                continue;
            }

            mSpawnerComponent.mTimers[i.Id] -= Time.deltaTime;
            if (mSpawnerComponent.mTimers[i.Id] <= 0f)
            {
                dueSpawners.Add(mSpawnerComponent.GetOwner(i));
            }
        }

        // The index is looked up again by entity, because handling an earlier spawner may destroy
        // an entity, and the slot found in the first loop may have moved.
        foreach (Entity spawner in dueSpawners)
        {
            var index = mSpawnerComponent.GetComponentIndex(spawner);
            if (mSpawnerComponent.mStates[index.Id] == SpawnerComponent.State.Waiting)
            {
                ShowIndicator(spawner, index);
            }
            else
            {
                SpawnElement(spawner, index);
            }
        }
    }

    private void ShowIndicator(Entity spawner, SpawnerComponent.Index index)
    {
        var element = mSpawnerComponent.mElements[index.Id];
        // The position holds a range in degrees, converted to the radians the angle array stores;
        // for example, 90 gives about 1.571.
        mSpawnerComponent.mAngles[index.Id] = Random.Range(element.position[0], element.position[1]) * Mathf.Deg2Rad;

        float lifespan = element.indicator == null ? 0f : Random.Range(element.indicator.lifespan[0],
                                                                       element.indicator.lifespan[1]);
        // With no indicator, or with a lifespan drawn at zero or below, the element spawns at once
        // in the same frame.
        if (lifespan <= 0f)
        {
            SpawnElement(spawner, index);
            return;
        }

        mFactory.CreateIndicator(element, mSpawnerComponent.mAngles[index.Id], lifespan);
        mSpawnerComponent.mStates[index.Id] = SpawnerComponent.State.Indicating;
        mSpawnerComponent.mTimers[index.Id] = lifespan;
    }

    private void SpawnElement(Entity spawner, SpawnerComponent.Index index)
    {
        Entity element = mFactory.CreateGameElement(mSpawnerComponent.mElements[index.Id],
                                                    mSpawnerComponent.mElementIndices[index.Id],
                                                    mSpawnerComponent.mAngles[index.Id]);

        // A spawner without reappearances is done; one with them waits for the element to go.
        var reappearanceIndex = mReappearanceComponent.GetComponentIndexOptional(spawner);
        if (reappearanceIndex.IsValid())
        {
            mReappearanceComponent.mElements[reappearanceIndex.Id] = element;
            mSpawnerComponent.mStates[index.Id] = SpawnerComponent.State.Idle;
        }
        else
        {
            mScene.GetEntityManager().DestroyEntity(spawner);
        }
    }
}

/*
 * Hands out entity handles with increasing ids and allows at most 1024 live entities. On destroy,
 * it asks the scene to remove that entity's components.
 */
using System.Collections.Generic;

public class EntityManager
{
    private const int CAPACITY = 1024;

    private Scene mScene;
    private HashSet<Entity> mEntities = new HashSet<Entity>();
    // Ids are never reused, so a stale handle never names a new entity.
    private int mNextId = 1;

    public EntityManager(Scene scene)
    {
        mScene = scene;
    }

    public Entity CreateEntity()
    {
        if (mEntities.Count >= CAPACITY)
        {
            return Entity.Invalid();
        }

        Entity entity = new Entity(mNextId++);
        mEntities.Add(entity);
        return entity;
    }

    public void DestroyEntity(Entity entity)
    {
        // Unknown or already destroyed handles are ignored, so destroying the same entity twice
        // does nothing the second time.
        if (!mEntities.Remove(entity))
        {
            return;
        }

        mScene.DestroyComponents(entity);
    }

    public void DestroyAllEntities()
    {
        // The loop iterates over a copy because DestroyEntity removes entries from the set.
        foreach (Entity entity in new List<Entity>(mEntities))
        {
            DestroyEntity(entity);
        }
    }
}

/*
 * Stores at most one component per entity in fixed-capacity arrays, with a dictionary from entity
 * to slot, and the first mCount slots are always in use. Subclasses hold the data arrays, copy a
 * slot in MoveComponent, and may react in the create and destroy hooks. Systems walk slots from 0
 * up to GetComponentCount using Index. Destroying moves the last slot into the hole, so another
 * entity's slot number can change and must not be kept across a destroy.
 */
using System.Collections.Generic;

/// <summary>
/// One component of type T an entity, in arrays kept packed when a component is destroyed.
/// </summary>
public abstract class ComponentManager<T> where T : ComponentManager<T>
{
    /// <summary>
    /// A typed slot number in which -1 means no slot; ++ yields a new Index one higher, so for
    /// loops over slots work.
    /// </summary>
    public struct Index
    {
        private const int INVALID_ID = -1;

        private readonly int mId;

        public Index(int id)
        {
            mId = id;
        }

        public int Id
        {
            get { return mId; }
        }

        public bool IsValid()
        {
            return mId != INVALID_ID;
        }

        public static Index Invalid()
        {
            return new Index(INVALID_ID);
        }

        public static bool operator <(Index left, Index right)
        {
            return left.mId < right.mId;
        }

        public static bool operator >(Index left, Index right)
        {
            return left.mId > right.mId;
        }

        public static Index operator ++(Index index)
        {
            return new Index(index.mId + 1);
        }
    }

    protected Scene mScene;

    private int mCapacity;
    private int mCount;
    private Entity[] mOwners;
    /// <summary>
    /// For every slot below mCount, mIndices[mOwners[slot]] equals that slot, and every change
    /// keeps the two in step.
    /// </summary>
    private Dictionary<Entity, int> mIndices = new Dictionary<Entity, int>();

    protected ComponentManager(Scene scene, int capacity)
    {
        mScene = scene;
        mCapacity = capacity;
        mOwners = new Entity[capacity];
    }

    /// <summary>
    /// Invalid when the manager is full or the entity already has this component.
    /// </summary>
    public Index CreateComponent(Entity entity)
    {
        if (mCount >= mCapacity || mIndices.ContainsKey(entity))
        {
            return Index.Invalid();
        }

        Index index = new Index(mCount);
        mOwners[mCount] = entity;
        mIndices[entity] = mCount;
        mCount++;
        OnComponentCreated(index);
        return index;
    }

    public void DestroyComponent(Entity entity)
    {
        int id;
        if (!mIndices.TryGetValue(entity, out id))
        {
            return;
        }

        // The hook runs before the move, while id still names the destroyed component's data.
        OnComponentDestroyed(new Index(id));

        int lastId = mCount - 1;
        // For example, with 5 components, destroying slot 1 copies slot 4 into slot 1 and points
        // that owner's map entry at 1; destroying slot 4 moves nothing.
        if (id != lastId)
        {
            Entity movedEntity = mOwners[lastId];
            MoveComponent(new Index(lastId), new Index(id));
            mOwners[id] = movedEntity;
            mIndices[movedEntity] = id;
        }

        // The last slot now holds either a copy or the destroyed component, so it is cleared
        // before the count drops.
        mOwners[lastId] = Entity.Invalid();
        mIndices.Remove(entity);
        mCount--;
    }

    public Index GetComponentIndex(Entity entity)
    {
        // The dictionary indexer throws KeyNotFoundException when the entity has no component;
        // GetComponentIndexOptional returns an invalid Index instead.
        return new Index(mIndices[entity]);
    }

    public Index GetComponentIndexOptional(Entity entity)
    {
        int id;
        return mIndices.TryGetValue(entity, out id) ? new Index(id) : Index.Invalid();
    }

    public Index GetComponentCount()
    {
        return new Index(mCount);
    }

    public Entity GetOwner(Index index)
    {
        return mOwners[index.Id];
    }

    protected virtual void OnComponentCreated(Index index)
    {
    }

    protected virtual void OnComponentDestroyed(Index index)
    {
    }

    protected abstract void MoveComponent(Index source, Index target);
}

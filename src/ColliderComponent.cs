/*
 * Gives each of up to 64 entities a dictionary from contacted Entity to an int; it is created
 * empty with the component and cleared to null on destroy.
 */
using System.Collections.Generic;

public class ColliderComponent : ComponentManager<ColliderComponent>
{
    public ColliderComponent(Scene scene) : base(scene, 64)
    { }

    public Dictionary<Entity, int>[] mContacts = new Dictionary<Entity, int>[64];

    protected override void OnComponentCreated(Index index)
    {
        mContacts[index.Id] = new Dictionary<Entity, int>();
    }

    protected override void OnComponentDestroyed(Index index)
    {
        mContacts[index.Id] = null;
    }

    protected override void MoveComponent(Index source, Index target)
    {
        // Only the reference moves, so the source and target slots then hold the same dictionary.
        mContacts[target.Id] = mContacts[source.Id];
    }
}

/*
 * Counts trigger contacts between entities in ColliderComponent.mContacts, keyed by the other
 * entity. Unity's trigger callbacks add one on enter and subtract one on exit, and the entry is
 * removed when it would drop to zero. Because of this counting, several overlapping colliders
 * between the same two entities are tracked correctly. Init must supply the entity and the scene
 * before anything is recorded. A contact is ignored when the other object uses a different
 * ColliderComponent, when this entity has no collider component, or when both sides belong to the
 * same entity.
 */
using UnityEngine;

public class Collision : MonoBehaviour
{
    private Entity mEntity;
    private ColliderComponent mColliderComponent;

    public void Init(Entity entity,
                     Scene scene)
    {
        mEntity = entity;
        mColliderComponent = scene.GetComponent<ColliderComponent>();
    }

    private void OnTriggerEnter2D(Collider2D otherCollider)
    {
        // Both sides must share the same ColliderComponent, so objects from another scene are
        // ignored.
        if (mColliderComponent == null ||
            mColliderComponent != otherCollider.GetComponent<Collision>().mColliderComponent)
        {
            return;
        }

        ColliderComponent.Index colliderIndex = mColliderComponent.GetComponentIndexOptional(mEntity);
        if (!colliderIndex.IsValid())
        {
            return;
        }

        Entity otherEntity = otherCollider.GetComponent<Collision>().mEntity;
        if (mEntity == otherEntity)
        {
            return;
        }

        int count;
        // TryGetValue leaves count at 0 for a first contact, so a new entry starts at 1.
        mColliderComponent.mContacts[colliderIndex.Id].TryGetValue(otherEntity,
                                                                   out count);
        mColliderComponent.mContacts[colliderIndex.Id][otherEntity] = count + 1;
    }

    private void OnTriggerExit2D(Collider2D otherCollider)
    {
        if (mColliderComponent == null ||
            mColliderComponent != otherCollider.GetComponent<Collision>().mColliderComponent)
        {
            return;
        }

        ColliderComponent.Index colliderIndex = mColliderComponent.GetComponentIndexOptional(mEntity);
        if (!colliderIndex.IsValid())
        {
            return;
        }

        Entity otherEntity = otherCollider.GetComponent<Collision>().mEntity;
        if (mEntity == otherEntity)
        {
            return;
        }

        // The indexer needs an entry recorded by an earlier enter; a count of 1 removes the key
        // instead of storing 0.
        int count = mColliderComponent.mContacts[colliderIndex.Id][otherEntity];
        if (count == 1)
        {
            mColliderComponent.mContacts[colliderIndex.Id].Remove(otherEntity);
        }
        else
        {
            mColliderComponent.mContacts[colliderIndex.Id][otherEntity] = count - 1;
        }
    }
}

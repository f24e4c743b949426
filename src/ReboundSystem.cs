/// <summary>
/// Each frame, for every element with collider data, launches each entity in its contacts that has
/// physics data and is not already moving away from the ground (positive vertical velocity). The
/// launch sets the entity's vertical velocity to the element's rebound velocity. If that entity
/// also has jump data, its grounded flag is cleared and its gravity becomes the jump's rising
/// gravity. An entity whose velocity stays zero or below while in contact is launched again on each
/// such frame.
/// </summary>
public class ReboundSystem : Processor
{
    private ReboundComponent mReboundComponent;
    private ColliderComponent mColliderComponent;
    private PhysicsComponent mPhysicsComponent;
    private JumpComponent mJumpComponent;

    public ReboundSystem(Scene scene)
    {
        mReboundComponent = scene.GetComponent<ReboundComponent>();
        mColliderComponent = scene.GetComponent<ColliderComponent>();
        mPhysicsComponent = scene.GetComponent<PhysicsComponent>();
        mJumpComponent = scene.GetComponent<JumpComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new ReboundComponent.Index(0); i < mReboundComponent.GetComponentCount(); ++i)
        {
            var colliderIndex = mColliderComponent.GetComponentIndexOptional(mReboundComponent.GetOwner(i));
            if (!colliderIndex.IsValid())
            {
                continue;
            }

            foreach (Entity other in mColliderComponent.mContacts[colliderIndex.Id].Keys)
            {
                var physicsIndex = mPhysicsComponent.GetComponentIndexOptional(other);
                // Something already thrown up is left to finish its arc.
                if (!physicsIndex.IsValid() || mPhysicsComponent.mVerticalVelocities[physicsIndex.Id] > 0f)
                {
                    continue;
                }

                mPhysicsComponent.mVerticalVelocities[physicsIndex.Id] = mReboundComponent.mReboundVelocities[i.Id];
                var jumpIndex = mJumpComponent.GetComponentIndexOptional(other);
                if (jumpIndex.IsValid())
                {
                    mJumpComponent.mJumpInfo[jumpIndex.Id] &= ~JumpInfo.IsGrounded;
                    mPhysicsComponent.mGravities[physicsIndex.Id] =
                        mJumpComponent.mJumps[jumpIndex.Id].GetRaiseGravity();
                }
            }
        }
    }
}

/*
 * Advances each moving entity round the circle every frame. The stored perimeter velocity,
 * multiplied by the jump's speed factor while the entity is airborne, is added to the angle in its
 * position, and the result is wrapped into one turn. Only the x of positions is written.
 */
using UnityEngine;

public class MovementSystem : Processor
{
    private MovementComponent mMovementComponent;
    private PositionComponent mPositionComponent;
    private JumpComponent mJumpComponent;

    public MovementSystem(Scene scene)
    {
        mMovementComponent = scene.GetComponent<MovementComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mJumpComponent = scene.GetComponent<JumpComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new MovementComponent.Index(0); i < mMovementComponent.GetComponentCount(); ++i)
        {
            Entity entity = mMovementComponent.GetOwner(i);
            float velocity = mMovementComponent.mPerimeterVelocities[i.Id];

            var jumpIndex = mJumpComponent.GetComponentIndexOptional(entity);
            // An entity with no jump data moves at its base speed.
            if (jumpIndex.IsValid() && (mJumpComponent.mJumpInfo[jumpIndex.Id] & JumpInfo.IsGrounded) == 0)
            {
                velocity *= mJumpComponent.mJumps[jumpIndex.Id].jumpSpeedIncreaseFactor;
            }

            var positionIndex = mPositionComponent.GetComponentIndex(entity);
            float angle = mPositionComponent.mPositions[positionIndex.Id].x + velocity * Time.deltaTime;
            // For example, an angle of 6.3 wraps to about 0.017, since 6.3 - 2π ≈ 0.0168.
            mPositionComponent.mPositions[positionIndex.Id].x = Math.Wrap(angle, Mathf.PI * 2f);
        }
    }
}

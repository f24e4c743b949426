/*
 * For each jump entity, every frame reads its flags, vertical velocity and position, then decides
 * whether it lands, takes off or has its rise cut short. It writes the flags, velocity and gravity
 * back afterwards. It reads the request flags that InputSystem sets. Each jump entity must also
 * own physics and position components, because those lookups are not optional.
 */
using System;
using UnityEngine;

/// <summary>
/// Starts requested jumps from the ground, cuts released ones short, and tells of jumps and landings.
/// </summary>
public class JumpSystem : Processor
{
    public event Action<Entity> OnJump;
    public event Action<Entity> OnGrounded;

    private JumpComponent mJumpComponent;
    private PhysicsComponent mPhysicsComponent;
    private PositionComponent mPositionComponent;
    private LevelShape mLevelShape;

    public JumpSystem(Scene scene)
    {
        mJumpComponent = scene.GetComponent<JumpComponent>();
        mPhysicsComponent = scene.GetComponent<PhysicsComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mLevelShape = scene.GetObject<LevelShape>();
    }

    public override void RunFrame()
    {
        for (var i = new JumpComponent.Index(0); i < mJumpComponent.GetComponentCount(); ++i)
        {
            Entity entity = mJumpComponent.GetOwner(i);
            var physicsIndex = mPhysicsComponent.GetComponentIndex(entity);
            var positionIndex = mPositionComponent.GetComponentIndex(entity);
            Jump jump = mJumpComponent.mJumps[i.Id];
            JumpInfo jumpInfo = mJumpComponent.mJumpInfo[i.Id];
            float velocity = mPhysicsComponent.mVerticalVelocities[physicsIndex.Id];

            bool isGrounded = (jumpInfo & JumpInfo.IsGrounded) != 0;
            // An airborne entity lands once it is not rising and its y is back to at least the
            // level radius, the height where BuildPlayer places it. Landing restarts the ground
            // timer at 0.
            if (!isGrounded && velocity <= 0f &&
                mPositionComponent.mPositions[positionIndex.Id].y >= mLevelShape.Radius)
            {
                isGrounded = true;
                jumpInfo |= JumpInfo.IsGrounded;
                mJumpComponent.mTimesOnGround[i.Id] = 0f;
                NotifyGrounded(entity);
            }

            bool wantsJump = (jumpInfo & (JumpInfo.IsRequested | JumpInfo.IsTriggered)) != 0;
            if (isGrounded)
            {
                // The ground time grows even on the landing frame, so a jump waits until
                // jumpDelayInterval has passed; a delay of 0.1 at 60 fps takes about six frames.
                mJumpComponent.mTimesOnGround[i.Id] += Time.deltaTime;
                if (wantsJump && mJumpComponent.mTimesOnGround[i.Id] >= jump.jumpDelayInterval)
                {
                    velocity = jump.GetJumpVelocity();
                    // Taking off clears IsTriggered, so one tap gives one jump, while a held
                    // IsRequested jumps again after each landing delay.
                    jumpInfo &= ~(JumpInfo.IsGrounded | JumpInfo.IsTriggered);
                    NotifyJump(entity);
                }
            }
            else if ((jumpInfo & JumpInfo.IsRequested) == 0 && velocity > jump.terminationVelocity)
            {
                // Once the input is released, a rise faster than terminationVelocity is clamped to
                // it, which gives a shorter jump.
                velocity = jump.terminationVelocity;
            }

            mJumpComponent.mJumpInfo[i.Id] = jumpInfo;
            mPhysicsComponent.mVerticalVelocities[physicsIndex.Id] = velocity;
            // Gravity is chosen after any takeoff or clamp: raise gravity while rising, and fall
            // gravity at zero or downward velocity.
            mPhysicsComponent.mGravities[physicsIndex.Id] = velocity > 0f ? jump.GetRaiseGravity()
                                                                          : jump.GetFallGravity();
        }
    }

    private void NotifyJump(Entity entity)
    {
        if (OnJump != null)
        {
            OnJump(entity);
        }
    }

    private void NotifyGrounded(Entity entity)
    {
        if (OnGrounded != null)
        {
            OnGrounded(entity);
        }
    }
}

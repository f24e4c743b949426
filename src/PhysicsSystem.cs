/*
 * Each frame, moves every physics entity along its distance from the centre and applies gravity.
 * The level radius acts as the ground. Positive velocity moves inwards, so positive gravity bends
 * the motion back out towards the ground.
 */
using UnityEngine;

public class PhysicsSystem : Processor
{
    private PhysicsComponent mPhysicsComponent;
    private PositionComponent mPositionComponent;
    private LevelShape mLevelShape;

    public PhysicsSystem(Scene scene)
    {
        mPhysicsComponent = scene.GetComponent<PhysicsComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mLevelShape = scene.GetObject<LevelShape>();
    }

    public override void RunFrame()
    {
        for (var i = new PhysicsComponent.Index(0); i < mPhysicsComponent.GetComponentCount(); ++i)
        {
            var positionIndex = mPositionComponent.GetComponentIndex(mPhysicsComponent.GetOwner(i));
            float velocity = mPhysicsComponent.mVerticalVelocities[i.Id];
            // The position uses the velocity from before this frame's gravity is applied.
            float distance = mPositionComponent.mPositions[positionIndex.Id].y - velocity * Time.deltaTime;
            velocity -= mPhysicsComponent.mGravities[i.Id] * Time.deltaTime;

            if (distance >= mLevelShape.Radius)
            {
                distance = mLevelShape.Radius;
                // On the ground, outward (negative) speed is dropped and an inward launch is kept.
                // For example, at radius 5 with y 4.9, velocity -3 and dt 0.1, distance is 5.2,
                // which clamps to 5, and velocity becomes 0.
                velocity = Mathf.Max(velocity, 0f);
            }

            mPositionComponent.mPositions[positionIndex.Id].y = distance;
            mPhysicsComponent.mVerticalVelocities[i.Id] = velocity;
        }
    }
}

/*
 * Copies each entity's polar position onto its Transform every frame. The angle and distance
 * become local x and y, and z is kept. A z-axis rotation from facing data is applied when the
 * entity has such data. Entities without a Transform are skipped.
 */
using UnityEngine;

public class PositioningSystem : Processor
{
    private PositionComponent mPositionComponent;
    private FacingComponent mFacingComponent;

    public PositioningSystem(Scene scene)
    {
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mFacingComponent = scene.GetComponent<FacingComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new PositionComponent.Index(0); i < mPositionComponent.GetComponentCount(); ++i)
        {
            Transform transform = mPositionComponent.mTransforms[i.Id];
            if (transform == null)
            {
                continue;
            }

            Vector2 position = mPositionComponent.mPositions[i.Id];
            // For example, angle π/2 and distance 3 give x ≈ 0 and y = 3, while angle 0 gives x =
            // 3 and y = 0.
            transform.localPosition = new Vector3(Mathf.Cos(position.x) * position.y,
                                                  Mathf.Sin(position.x) * position.y,
                                                  transform.localPosition.z);

            var facingIndex = mFacingComponent.GetComponentIndexOptional(mPositionComponent.GetOwner(i));
            if (facingIndex.IsValid())
            {
                // Quaternion.Euler takes degrees, so stored rotations are read as degrees, while
                // the position angle is in radians.
                transform.localRotation = Quaternion.Euler(0f, 0f, mFacingComponent.mRotations[facingIndex.Id]);
            }
        }
    }
}

/*
 * Each frame, sets every facing entity's rotation from its angle on the circle, which is stored in
 * radians as the x of its position.
 */
using UnityEngine;

public class FacingSystem : Processor
{
    private FacingComponent mFacingComponent;
    private PositionComponent mPositionComponent;

    public FacingSystem(Scene scene)
    {
        mFacingComponent = scene.GetComponent<FacingComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new FacingComponent.Index(0); i < mFacingComponent.GetComponentCount(); ++i)
        {
            // GetComponentIndex throws if a facing entity has no position component. For example,
            // an angle of π radians gives a rotation of 180 + 90 = 270 degrees.
            var positionIndex = mPositionComponent.GetComponentIndex(mFacingComponent.GetOwner(i));
            // Stands the entity on the inside of the circle, head towards the centre.
            mFacingComponent.mRotations[i.Id] = mPositionComponent.mPositions[positionIndex.Id].x * Mathf.Rad2Deg + 90f;
        }
    }
}

/*
 * Each frame, every blinking entity shows or hides all sprites under its transform. The choice
 * depends on where the time since the entity's creation falls in its on-then-off cycle.
 */
using UnityEngine;

public class BlinkSystem : Processor
{
    private BlinkComponent mBlinkComponent;
    private PositionComponent mPositionComponent;

    public BlinkSystem(Scene scene)
    {
        mBlinkComponent = scene.GetComponent<BlinkComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new BlinkComponent.Index(0); i < mBlinkComponent.GetComponentCount(); ++i)
        {
            var positionIndex = mPositionComponent.GetComponentIndexOptional(mBlinkComponent.GetOwner(i));
            // Entities with no position component, or with no transform attached yet, are skipped.
            if (!positionIndex.IsValid() || mPositionComponent.mTransforms[positionIndex.Id] == null)
            {
                continue;
            }

            BlinkInterval interval = mBlinkComponent.mBlinkIntervals[i.Id];
            // The entity's age is wrapped to the cycle length on plus off. For example, with on
            // 0.5 and off 0.25 the cycle is 0.75 s, and isOn holds while the phase is below 0.5.
            float phase = Math.Wrap(Time.time - mBlinkComponent.mCreationTime[i.Id], interval.on + interval.off);
            bool isOn = phase < interval.on;
            Transform elementTransform = mPositionComponent.mTransforms[positionIndex.Id];
            foreach (var spriteRenderer in elementTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.enabled = isOn;
            }
        }
    }
}

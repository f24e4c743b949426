/// <summary>
/// Plays the steps sound while any tracked entity is grounded and its x position changed since the
/// last frame, and stops the sound once none is. An entity without a jump component counts as
/// grounded. mIsPlaying holds the last frame's result, so PlayAuxSound and StopAuxSound are called
/// only when that result changes, not every frame. On the first frame the comparison is against a
/// stored 0, so a grounded entity that starts away from 0 counts as running.
/// </summary>
public class StepsSoundSystem : Processor
{
    private StepsSoundComponent mStepsSoundComponent;
    private PositionComponent mPositionComponent;
    private JumpComponent mJumpComponent;
    private bool mIsPlaying;

    public StepsSoundSystem(Scene scene)
    {
        mStepsSoundComponent = scene.GetComponent<StepsSoundComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mJumpComponent = scene.GetComponent<JumpComponent>();
    }

    public override void RunFrame()
    {
        bool isRunning = false;
        for (var i = new StepsSoundComponent.Index(0); i < mStepsSoundComponent.GetComponentCount(); ++i)
        {
            Entity entity = mStepsSoundComponent.GetOwner(i);
            var positionIndex = mPositionComponent.GetComponentIndex(entity);
            float position = mPositionComponent.mPositions[positionIndex.Id].x;
            var jumpIndex = mJumpComponent.GetComponentIndexOptional(entity);
            bool isGrounded = !jumpIndex.IsValid() ||
                              (mJumpComponent.mJumpInfo[jumpIndex.Id] & JumpInfo.IsGrounded) != 0;

            isRunning |= isGrounded && position != mStepsSoundComponent.mLastPositions[i.Id];
            mStepsSoundComponent.mLastPositions[i.Id] = position;
        }

        // Entities are gone after a level, so the sound is stopped here rather than by entity.
        if (isRunning && !mIsPlaying)
        {
            AudioPlayer.Instance.PlayAuxSound(AudioClips.Instance.Steps);
        }
        else if (!isRunning && mIsPlaying)
        {
            AudioPlayer.Instance.StopAuxSound();
        }

        mIsPlaying = isRunning;
    }
}

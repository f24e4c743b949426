/*
 * Drives tutorial playback each frame in two passes. The first pass covers every entity with
 * tutorial input: it sets or clears the jump-request flag depending on whether the entity's
 * position x lies in any of its jump ranges. The second pass covers every entity with revolution
 * data. On the frame its position crosses upward past its ending position, the entity is snapped
 * back and stopped. After one second, a coroutine on the scene's MonoBehaviour resets level
 * progress and sets the perimeter velocity back to 1. The constructor caches every dependency, so
 * those components, LineFillerSystem and a MonoBehaviour object must already be in the scene.
 */
using System.Collections;
using UnityEngine;

public class TutorialSystem : Processor
{
    private MonoBehaviour mMonoBehaviour;
    private LevelProgress mLevelProgress;
    private LineFillerSystem mLineFillerSystem;
    private TutorialInputComponent mTutorialInputComponent;
    private TutorialRevolutionComponent mTutorialRevolutionComponent;
    private PositionComponent mPositionComponent;
    private MovementComponent mMovementComponent;
    private JumpComponent mJumpComponent;

    public TutorialSystem(Scene scene)
    {
        mMonoBehaviour = scene.GetObject<MonoBehaviour>();
        mLevelProgress = scene.GetObject<LevelProgress>();
        mLineFillerSystem = scene.GetSystem<LineFillerSystem>();
        mTutorialInputComponent = scene.GetComponent<TutorialInputComponent>();
        mTutorialRevolutionComponent = scene.GetComponent<TutorialRevolutionComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mMovementComponent = scene.GetComponent<MovementComponent>();
        mJumpComponent = scene.GetComponent<JumpComponent>();
    }

    /// <summary>
    /// Jump requests are updated before revolution checks within the same frame.
    /// </summary>
    public override void RunFrame()
    {
        ProcessJump();
        ProcessRevolutionCompleted();
    }

    private void ProcessJump()
    {
        for (TutorialInputComponent.Index inputIndex = new TutorialInputComponent.Index(0);
             inputIndex < mTutorialInputComponent.GetComponentCount();
             ++inputIndex)
        {
            Entity entity = mTutorialInputComponent.GetOwner(inputIndex);

            bool jump = false;
            PositionComponent.Index positionIndex = mPositionComponent.GetComponentIndex(entity);
            // The x of the position is what gets compared with the range angles.
            float position = mPositionComponent.mPositions[positionIndex.Id].x;

            // Every entity with tutorial input is expected to also have position and jump
            // components.
            JumpComponent.Index jumpIndex = mJumpComponent.GetComponentIndex(entity);
            foreach (TutorialInputComponent.JumpRange jumpRange in mTutorialInputComponent.mJumpRanges[inputIndex.Id])
            {
                // OR-accumulating means any matching range requests a jump; an empty list leaves
                // jump false.
                jump |= IsPositionInJumpRange(position,
                                              jumpRange);
            }

            // If jumping is requested, set the jump flag, otherwise, unset it
            if (jump)
            {
                mJumpComponent.mJumpInfo[jumpIndex.Id] |= JumpInfo.IsRequested;
            }
            else
            {
                // Clearing every frame keeps the request only while the position stays inside a
                // range.
                mJumpComponent.mJumpInfo[jumpIndex.Id] &= ~JumpInfo.IsRequested;
            }
        }
    }

    private void ProcessRevolutionCompleted()
    {
        for (TutorialRevolutionComponent.Index componentIndex = new TutorialRevolutionComponent.Index(0);
             componentIndex < mTutorialRevolutionComponent.GetComponentCount();
             ++componentIndex)
        {
            Entity entity = mTutorialRevolutionComponent.GetOwner(componentIndex);
            PositionComponent.Index positionIndex = mPositionComponent.GetComponentIndex(entity);
            float nextPosition = mPositionComponent.mPositions[positionIndex.Id].x;
            float previousPosition = mTutorialRevolutionComponent.mLastPositions[componentIndex.Id];
            // Stored before the comparison so the next frame compares against this frame's
            // position.
            mTutorialRevolutionComponent.mLastPositions[componentIndex.Id] = nextPosition;

            float endingPosition = mTutorialRevolutionComponent.mEndingPositions[componentIndex.Id];

            // Both comparisons are strict: with ending 3.0, a move from 2.9 to 3.1 triggers, but
            // landing exactly on 3.0 does not; a drop from high to low values never triggers.
            if (nextPosition > endingPosition &&
                previousPosition < endingPosition)
            {
                HandleRevolutionComplete(entity,
                                         endingPosition);
            }
        }
    }

    private static bool IsPositionInJumpRange(float position,
                                              TutorialInputComponent.JumpRange jumpRange)
    {
        float initialAngle = jumpRange.initiationAngle;
        float terminalAngle = jumpRange.terminationAngle;

        // Initiation above termination marks a range that wraps around, e.g. 5.76 to 1.05 accepts
        // 6.0 and 0.5 but rejects 3.0; equal bounds accept only that exact value.
        if (initialAngle > terminalAngle)
        {
            return position >= initialAngle || position <= terminalAngle;
        }
        else
        {
            return position >= initialAngle && position <= terminalAngle;
        }
    }

    private void HandleRevolutionComplete(Entity entity,
                                          float startingPosition)
    {
        PositionComponent.Index positionIndex = mPositionComponent.GetComponentIndex(entity);
        // Places the entity exactly on the crossed position before LineFillerSystem snaps it.
        mPositionComponent.mPositions[positionIndex.Id].x = startingPosition;
        mLineFillerSystem.Snap(entity);

        MovementComponent.Index movementIndex = mMovementComponent.GetComponentIndex(entity);
        // Zero velocity holds the entity still for the one-second pause.
        mMovementComponent.mPerimeterVelocities[movementIndex.Id] = 0;

        mMonoBehaviour.StartCoroutine(DelayAndReplay(entity));
    }

    private IEnumerator DelayAndReplay(Entity entity)
    {
        // WaitForSeconds uses scaled time; the coroutine runs on the scene's MonoBehaviour, so it
        // stops if that object's GameObject is deactivated or the object is destroyed.
        yield return new WaitForSeconds(1);

        mLevelProgress.Reset();
        MovementComponent.Index movementIndex = mMovementComponent.GetComponentIndex(entity);
        // The velocity is set to 1 regardless of its value before the pause.
        mMovementComponent.mPerimeterVelocities[movementIndex.Id] = 1;
    }
}

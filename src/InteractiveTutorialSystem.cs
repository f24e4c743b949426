/*
 * Each frame finds the first player's angle, measures how far it moved since the last frame, and
 * reaches a tutorial point when that movement crosses the point's angle. Reaching a point destroys
 * the point's entity, shows the prompt, raises OnTutorialStepReached with the point's id, name and
 * fill score, and notifies the shared InteractionPointNotifier. While waiting, only a click hides
 * the prompt and sends the completion notice. The state carried between frames is the waiting
 * flag, the tracked player and its last angle. When the player's position is lost, the wait and
 * the tracked player are cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the first level's run at each interaction point, with the prompt up, until a tap.
/// </summary>
public class InteractiveTutorialSystem : Processor
{
    private const string PROMPT = "Tap to jump!";

    public event Action<TutorialStepInfo> OnTutorialStepReached;

    private Scene mScene;
    private InteractiveTutorialComponent mTutorialComponent;
    private PlayerComponent mPlayerComponent;
    private PositionComponent mPositionComponent;
    private InteractionPointNotifier mInteractionPointNotifier;
    private LevelProgress mLevelProgress;
    private Text mLabel;
    private GameObject mTapAnimation;

    private bool mIsWaiting;
    private Entity mPlayer = Entity.Invalid();
    private float mLastPlayerPosition;

    public InteractiveTutorialSystem(Scene scene, Text label, GameObject tapAnimation)
    {
        mScene = scene;
        mTutorialComponent = scene.GetComponent<InteractiveTutorialComponent>();
        mPlayerComponent = scene.GetComponent<PlayerComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mInteractionPointNotifier = scene.GetObject<InteractionPointNotifier>();
        mLevelProgress = scene.GetObject<LevelProgress>();
        mLabel = label;
        mTapAnimation = tapAnimation;
        // The prompt starts hidden until the first point is reached.
        ShowPrompt(false);
    }

    public override void RunFrame()
    {
        // Only the first player slot is watched; with no players, an invalid entity goes to the
        // lookup below.
        Entity player = mPlayerComponent.GetComponentCount().Id > 0 ?
            mPlayerComponent.GetOwner(new PlayerComponent.Index(0)) : Entity.Invalid();
        var positionIndex = mPositionComponent.GetComponentIndexOptional(player);
        if (!positionIndex.IsValid())
        {
            // The level ended or was left; a prompt still up goes with it.
            if (mIsWaiting)
            {
                mIsWaiting = false;
                ShowPrompt(false);
            }

            mPlayer = Entity.Invalid();
            return;
        }

        if (mIsWaiting)
        {
            // Only a press made in this frame ends the wait, not a button held since before the
            // prompt appeared.
            if (InputManager.Instance.IsClick())
            {
                mIsWaiting = false;
                ShowPrompt(false);
                mInteractionPointNotifier.NotifyUserInteractionCompleted();
            }

            return;
        }

        float position = mPositionComponent.mPositions[positionIndex.Id].x;
        // A new or changed player only records its starting angle this frame, so no travel is
        // measured across the switch.
        if (player != mPlayer)
        {
            mPlayer = player;
            mLastPlayerPosition = position;
            return;
        }

        // Travel and each point's distance are both wrapped by the full circle, so a point counts
        // as reached when its distance ahead of the last angle is no more than the distance moved.
        float travelled = Math.Wrap(position - mLastPlayerPosition, Mathf.PI * 2f);
        float lastPosition = mLastPlayerPosition;
        mLastPlayerPosition = position;
        // Without this check, a player standing still exactly on a point's angle would give a
        // distance of 0 <= 0 and trigger that point.
        if (travelled == 0f)
        {
            return;
        }

        for (var i = new InteractiveTutorialComponent.Index(0); i < mTutorialComponent.GetComponentCount(); ++i)
        {
            float distanceToPoint = Math.Wrap(mTutorialComponent.mAngles[i.Id] - lastPosition, Mathf.PI * 2f);
            if (distanceToPoint <= travelled)
            {
                ReachPoint(i);
                // At most one point is reached per frame.
                return;
            }
        }
    }

    private void ReachPoint(InteractiveTutorialComponent.Index index)
    {
        // The score is the fill share as a truncated whole percentage: a share of 0.456 gives 45.
        var stepInfo = new TutorialStepInfo
        {
            stepId = mTutorialComponent.mStepIds[index.Id],
            stepName = mTutorialComponent.mStepNames[index.Id],
            score = (int)(mLevelProgress.TotalFillPercentage * 100f),
        };
        // Each point prompts once.
        mScene.GetEntityManager().DestroyEntity(mTutorialComponent.GetOwner(index));

        mIsWaiting = true;
        ShowPrompt(true);
        NotifyTutorialStepReached(stepInfo);
        mInteractionPointNotifier.NotifyInteractionPointReached();
    }

    private void ShowPrompt(bool isVisible)
    {
        mLabel.text = isVisible ? PROMPT : string.Empty;
        mLabel.gameObject.SetActive(isVisible);
        mTapAnimation.SetActive(isVisible);
    }

    private void NotifyTutorialStepReached(TutorialStepInfo tutorialStepInfo)
    {
        if (OnTutorialStepReached != null)
        {
            OnTutorialStepReached(tutorialStepInfo);
        }
    }
}

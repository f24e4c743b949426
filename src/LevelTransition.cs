/*
 * A coroutine plays the win sound, the win music and a random win animation on the first player
 * animator. It waits 1.5 seconds, plays the level-up sound, waits 1 more second and then raises
 * OnTransitionComplete. RunTransition first stops every coroutine on this behaviour, so repeated
 * calls restart the sequence instead of overlapping. StopTransition cancels the sequence without
 * any completion event.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a won level's animation, sounds and music, then tells when it is done.
/// </summary>
public class LevelTransition : MonoBehaviour
{
    private const float WIN_DURATION = 1.5f;
    private const float LEVEL_UP_DURATION = 1f;
    private const string LEVEL_COMPLETED_PARAMETER = "LevelCompleted";
    private const int WIN_ANIMATION_COUNT = 8;

    public event Action OnTransitionComplete;

    private Scene mScene;

    public void Init(Scene scene)
    {
        mScene = scene;
    }

    public void RunTransition(Scene scene)
    {
        // The scene passed here replaces the one set in Init.
        mScene = scene;
        StopTransition();
        StartCoroutine(Transition());
    }

    public void StopTransition()
    {
        StopAllCoroutines();
    }

    private IEnumerator Transition()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.LevelWin);
        AudioPlayer.Instance.PlayMusic(AudioClips.Instance.WinMusic, PlayMode.Once);
        PlayWinAnimation();
        yield return new WaitForSeconds(WIN_DURATION);

        AudioPlayer.Instance.PlaySound(AudioClips.Instance.LevelUp);
        yield return new WaitForSeconds(LEVEL_UP_DURATION);

        NotifyTransitionComplete();
    }

    private void PlayWinAnimation()
    {
        var animationComponent = mScene.GetComponent<PlayerAnimationComponent>();
        // With no player animation component there is no animator at slot 0, so the animation is
        // skipped.
        if (animationComponent.GetComponentCount().Id == 0)
        {
            return;
        }

        // The int Random.Range excludes its maximum, hence the + 1.
        animationComponent.mAnimators[0].SetInteger(LEVEL_COMPLETED_PARAMETER,
                                                    UnityEngine.Random.Range(1, WIN_ANIMATION_COUNT + 1));
    }

    private void NotifyTransitionComplete()
    {
        if (OnTransitionComplete != null)
        {
            OnTransitionComplete();
        }
    }
}

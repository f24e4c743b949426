/*
 * A MonoBehaviour panel that shows itself when the GameRunController reports a cancelled game or a
 * game over, and hides itself when play is pressed. Init must run before OnDestroy, since
 * OnDestroy unsubscribes through the controller that Init stores.
 */
using System;
using UnityEngine;

/// <summary>
/// The title, shown at the start and after a cancelled level or a game over.
/// </summary>
public class TitleScreen : MonoBehaviour
{
    public event Action OnPlayButtonClicked;
    public event Action OnTitleScreenActivated;

    private GameRunController mGameRunController;

    public void Init(Scene scene)
    {
        mGameRunController = scene.GetObject<GameRunController>();
        mGameRunController.OnGameCancelled += StartTitleScreen;
        mGameRunController.OnGameOver += StartTitleScreen;
    }

    private void OnDestroy()
    {
        mGameRunController.OnGameCancelled -= StartTitleScreen;
        mGameRunController.OnGameOver -= StartTitleScreen;
    }

    public void StartTitleScreen()
    {
        gameObject.SetActive(true);
        NotifyTitleScreenActivated();
    }

    public void OnPlayClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = "mainScreen",
            buttonName = "playButton",
        });
        // The panel is hidden before OnPlayButtonClicked is raised, so a handler that shows the
        // screen again is not undone.
        gameObject.SetActive(false);
        NotifyPlayButtonClicked();
    }

    private void NotifyPlayButtonClicked()
    {
        if (OnPlayButtonClicked != null)
        {
            OnPlayButtonClicked();
        }
    }

    private void NotifyTitleScreenActivated()
    {
        if (OnTitleScreenActivated != null)
        {
            OnTitleScreenActivated();
        }
    }
}

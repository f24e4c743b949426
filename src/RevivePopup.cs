/*
 * Reports a rewarded-video impression whenever the popup is enabled and resolves the offer through
 * OnReviveResult. The result is Stop when the player declines by button or hardware back, and
 * Revive only after a video is watched to the end. Each button click plays the press sound and is
 * reported with the popup's location before acting.
 */
using System;
using UnityEngine;

/// <summary>
/// Offers a revive for a watched rewarded video after a death.
/// </summary>
public class RevivePopup : MonoBehaviour
{
    private const string LOCATION = "revivePopup";

    public static event Action<ReviveResult> OnReviveResult;

    private void OnEnable()
    {
        RvEventDispatcher.NotifyRvImpression(CreateRvInfo());
    }

    public void OnReviveButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        NotifyButtonClick("reviveButton");
        // The popup stays open while the video plays; closing and the result wait for
        // OnRvComplete.
        RvService.Instance.ShowRv(OnRvComplete);
    }

    public void OnNoThanksButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        NotifyButtonClick("noThanksButton");
        // The popup is closed before listeners hear the result.
        PopupManager.Instance.ClosePopup();
        NotifyReviveResult(ReviveResult.Stop);
    }

    /// <summary>
    /// PopupManager closes the popup after this.
    /// </summary>
    private void OnHardwareBackButtonClicked()
    {
        NotifyReviveResult(ReviveResult.Stop);
    }

    /// <summary>
    /// A video that was not watched to the end leaves the offer open.
    /// </summary>
    private void OnRvComplete(bool isWatched)
    {
        if (!isWatched)
        {
            return;
        }

        // The watch event reads video availability again at this moment rather than reusing the
        // value from the impression.
        RvEventDispatcher.NotifyRvWatch(CreateRvInfo());
        PopupManager.Instance.ClosePopup();
        NotifyReviveResult(ReviveResult.Revive);
    }

    private RvInfo CreateRvInfo()
    {
        return new RvInfo
        {
            location = LOCATION,
            origin = "playerDeath",
            type = "revive",
            isRvAvailable = RvService.Instance.IsRvAvailable(),
        };
    }

    private void NotifyButtonClick(string buttonName)
    {
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = buttonName,
        });
    }

    private void NotifyReviveResult(ReviveResult reviveResult)
    {
        if (OnReviveResult != null)
        {
            OnReviveResult(reviveResult);
        }
    }
}

/*
 * Rate-us popup. A static check opens it through PopupManager when RateUsState allows. Each button
 * closes it, plays the button sound and reports the click under "rateUsPopup". Only the yes button
 * raises OnRateUsButtonClicked.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RateUsPopup : MonoBehaviour
{
    public static event Action OnRateUsButtonClicked;

    private const string LOCATION = "rateUsPopup";

    public static void ShowIfEligible()
    {
        if (RateUsState.IsEligibleForRateUs())
        {
            // The showing is recorded before the popup opens; whether later calls are refused
            // depends on IsEligibleForRateUs.
            RateUsState.MarkRateUsShownThisSession();
            PopupManager.Instance.OpenPopup(Popup.RateUs);
        }
    }

    public void OnCloseButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        PopupManager.Instance.ClosePopup();

        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "closeButton",
        });
    }

    public void OnYesButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        PopupManager.Instance.ClosePopup();

        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "yesButton",
        });

        // Raised after the popup has closed and the click is reported; with no subscriber, nothing
        // more happens.
        if (OnRateUsButtonClicked != null)
        {
            OnRateUsButtonClicked();
        }
    }

    public void OnLaterButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        PopupManager.Instance.ClosePopup();

        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "maybeLaterButton",
        });
    }
}

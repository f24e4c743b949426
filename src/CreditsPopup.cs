/*
 * Closes the credits popup when its close button is pressed, playing a button sound and reporting
 * the click.
 */
using UnityEngine;

public class CreditsPopup : MonoBehaviour
{
    public void OnCloseButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        PopupManager.Instance.ClosePopup();
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{location = "creditsPopup", buttonName = "closeButton"});
    }
}

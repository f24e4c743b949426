/*
 * Closes the topmost popup through PopupManager after playing the button sound, then reports the
 * click under location "restorePopup".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class RestorePopup : MonoBehaviour
{
    public void OnCloseButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        PopupManager.Instance.ClosePopup();

        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = "restorePopup",
            buttonName = "closeButton",
        });
    }
}

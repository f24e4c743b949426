/*
 * Opens the menu popup from the HUD button, with a sound and a click report, and tints the button
 * when level colors change.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudView : MonoBehaviour
{
    [SerializeField] private Image mMenuButtonImage;

    private LevelColors mLevelColors;

    public void OnMenuButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        PopupManager.Instance.OpenPopup(Popup.Menu);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo { location = "HUD", buttonName = "menuButton" });
    }

    public void Init(Scene scene)
    {
        mLevelColors = scene.GetObject<LevelColors>();
        mLevelColors.OnColorsChanged += OnLevelColorsChanged;
    }

    private void OnDestroy()
    {
        mLevelColors.OnColorsChanged -= OnLevelColorsChanged;
    }

    /// <summary>
    /// Sets one fixed color on every color change, whatever the new level colors are.
    /// </summary>
    private void OnLevelColorsChanged()
    {
        mMenuButtonImage.color = new Color(0.294f, 0.462f, 0.568f, 1f);
    }
}

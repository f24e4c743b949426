/*
 * Drives the settings menu popup. Its toggles write sound, music and vibration flags into
 * Settings, and its buttons start a purchase, a restore, sign-in, sign-out or another popup. Every
 * handler plays the button-press sound and reports a ClickInfo tagged with location "menu" and its
 * own button name. Awake subscribes to settings, purchase and login events, and OnDestroy removes
 * the same four handlers, so the view redraws itself while it lives. Start does the first refresh
 * of the toggles, the purchase buttons and the login buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuPopup : MonoBehaviour
{
    /// <summary>
    /// Analytics location shared by every ClickInfo this popup sends.
    /// </summary>
    private const string LOCATION = "menu";
    /// <summary>
    /// Kept false, so the login and logout buttons depend on the login state alone.
    /// </summary>
    private const bool IS_IOS = false;

    /// <summary>
    /// Static, so subscribers attach to the type rather than an instance; this class raises it only
    /// from OnRateUsClicked.
    /// </summary>
    public static event Action OnRateUsButtonClicked;

    [SerializeField]
    private Toggle mSoundToggle;
    [SerializeField]
    private Toggle mMusicToggle;
    [SerializeField]
    private Toggle mVibrationToggle;
    [SerializeField]
    private Button mNoAdsButton;
    [SerializeField]
    private Button mRestorePurchasesButton;
    [SerializeField]
    private Button mGpgsLoginButton;
    [SerializeField]
    private Button mGpgsLogoutButton;

    /// <summary>
    /// Closes the top popup before reporting the click, so listeners see the stack with this popup
    /// already removed.
    /// </summary>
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

    /// <summary>
    /// Called by the toggle with its new state. If writing Settings raises OnSettingsChanged,
    /// UpdateToggleState writes the same value back into isOn; a Unity Toggle raises no
    /// value-changed callback when isOn is set to its current value, so no loop follows.
    /// </summary>
    public void OnSoundToggle(bool isChecked)
    {
        Settings.IsSoundEnabled = isChecked;
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "soundButton"
        });
    }

    public void OnMusicToggle(bool isChecked)
    {
        Settings.IsMusicEnabled = isChecked;
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "musicButton"
        });
    }

    public void OnVibrationToggle(bool isChecked)
    {
        Settings.IsVibrationEnabled = isChecked;
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "vibrationButton"
        });
    }

    public void OnTutorialButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        PopupManager.Instance.OpenPopup(Popup.Tutorial);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "tutorialButton"
        });
    }

    /// <summary>
    /// The click is reported before the purchase starts; the buttons change only once
    /// OnPurchaseComplete fires and UpdateIapState runs.
    /// </summary>
    public void OnNoAdsClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "noAds"
        });
        IapService.Instance.InitiatePurchase(IapItem.NoAds);
    }

    public void OnRateUsClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "rateUs"
        });
        // Raising an event with no subscribers would throw, so it is checked for null first; with
        // no listener, only the sound and the click report happen.
        if (OnRateUsButtonClicked != null)
        {
            OnRateUsButtonClicked();
        }
    }

    public void OnRestorePurchasesClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "restorePurchases"
        });
        IapService.Instance.RestorePurchases();
    }

    public void OnCreditsClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "credits"
        });
        PopupManager.Instance.OpenPopup(Popup.Credits);
    }

    public void OnTermsOfUseButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        Application.OpenURL("https://publisher.example/terms_of_use_none_multiview.html");
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "termsOfUseButton"
        });
    }

    public void OnPrivacyPolicyButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        Application.OpenURL("https://publisher.example/privacy_policy_none_multiview.html");
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "privacyPolicyButton"
        });
    }

    public void OnGpgsLoginButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "loginButton"
        });
        GpgsLoginService.Instance.Login();
    }

    public void OnGpgsLogoutButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = LOCATION,
            buttonName = "logoutButton"
        });
        GpgsLoginService.Instance.Logout();
    }

    /// <summary>
    /// Subscribing in Awake catches events fired before the first frame. Each subscription is
    /// matched in OnDestroy because the sources are static and would otherwise keep calling this
    /// destroyed object.
    /// </summary>
    private void Awake()
    {
        Settings.OnSettingsChanged += OnSettingsChanged;
        IapService.OnPurchaseComplete += OnPurchaseComplete;
        GpgsLoginService.OnLoggedIn += OnGpgsLoggedIn;
        GpgsLoginService.OnLoggedOut += OnGpgsLoggedOut;
    }

    private void OnDestroy()
    {
        Settings.OnSettingsChanged -= OnSettingsChanged;
        IapService.OnPurchaseComplete -= OnPurchaseComplete;
        GpgsLoginService.OnLoggedIn -= OnGpgsLoggedIn;
        GpgsLoginService.OnLoggedOut -= OnGpgsLoggedOut;
    }

    /// <summary>
    /// Reads the current state once, because the handlers react only to later changes.
    /// </summary>
    private void Start()
    {
        UpdateToggleState();
        UpdateIapState();
        UpdateMultiplexedButtonState();
    }

    private void OnSettingsChanged()
    {
        UpdateToggleState();
    }

    private void UpdateToggleState()
    {
        mSoundToggle.isOn = Settings.IsSoundEnabled;
        mMusicToggle.isOn = Settings.IsMusicEnabled;
        mVibrationToggle.isOn = Settings.IsVibrationEnabled;
    }

    private void OnPurchaseComplete(IapItem item)
    {
        UpdateIapState();
    }

    /// <summary>
    /// Both purchase buttons share one flag. Once IsPurchased reports NoAds as bought, active is
    /// false and both become non-interactable; before that, both are enabled.
    /// </summary>
    private void UpdateIapState()
    {
        bool active = !IapService.Instance.IsPurchased(IapItem.NoAds);
        mNoAdsButton.interactable = active;
        mRestorePurchasesButton.interactable = active;
    }

    private void OnGpgsLoggedIn()
    {
        UpdateMultiplexedButtonState();
    }

    private void OnGpgsLoggedOut()
    {
        UpdateMultiplexedButtonState();
    }

    /// <summary>
    /// Restore is hidden in every case here. With IS_IOS false, exactly one of the two login
    /// buttons is shown: logged in shows logout, and logged out shows login.
    /// </summary>
    private void UpdateMultiplexedButtonState()
    {
        mRestorePurchasesButton.gameObject.SetActive(false);
        mGpgsLoginButton.gameObject.SetActive(!IS_IOS && !GpgsLoginService.Instance.IsLoggedIn());
        mGpgsLogoutButton.gameObject.SetActive(!IS_IOS && GpgsLoginService.Instance.IsLoggedIn());
    }
}

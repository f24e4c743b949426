/*
 * Runs the screen shown after a level ends. A success or failure from GameRunController first goes
 * through an interstitial, and the callback records the outcome, shows the screen, plays a random
 * win or death animation on a player model and redraws the level details. The start button then
 * raises OnStartLevelButtonClicked with NextLevel or Retry according to that outcome. A level
 * start or title activation hides the screen again. The player model and coming-soon tips are
 * rebuilt on enable and cleared on disable, while Update blinks the difficult tag.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PostGameRunScreen : MonoBehaviour
{
    /// <summary>
    /// Static events, so listeners subscribe on the type; each one is null-checked before it is
    /// raised.
    /// </summary>
    public static event Action<LevelMode> OnStartLevelButtonClicked;
    public static event Action OnSocialClicked;
    public static event Action OnRateUsClicked;

    /// <summary>
    /// One blink cycle lasts 1 s: 0.6 s visible, then 0.4 s hidden.
    /// </summary>
    private const float BLINK_ON_DURATION = 0.6f;
    private const float BLINK_OFF_DURATION = 0.4f;

    /// <summary>
    /// Until a level ends, this holds Success, the enum default. Until then the screen shows the
    /// Next icon and reports clicks as success-screen clicks.
    /// </summary>
    private PostGameRunStatus mPostGameRunStatus;
    private GameObject mPlayer;
    private float mBlinkPhase;
    private TitleScreen mTitleScreen;
    private GameRunController mGameRunController;
    private LevelColors mLevelColors;

    [SerializeField]
    private GameObject mPostGameRunObject;
    [SerializeField]
    private Text mCurrentLevel;
    [SerializeField]
    private Text mLevelNarrative;
    [SerializeField]
    private Image mLevelMap;
    [SerializeField]
    private Image mCircle;
    [SerializeField]
    private Image mNext;
    [SerializeField]
    private Image mRetry;
    [SerializeField]
    private Button mNoAdsButton;
    [SerializeField]
    private GameObject mBubbles;
    [SerializeField]
    private GameObject mRays;
    [SerializeField]
    private GameObject mStartLevelButton;
    [SerializeField]
    private Text mDifficultTag;
    [SerializeField] 
    private Canvas mCanvas;
    [SerializeField] 
    private Image[] mComingSoon;
    [SerializeField]
    private Factory mFactory;

    private enum PostGameRunStatus
    {
        Success,
        Fail,
    }

    /// <summary>
    /// Takes its collaborators from the Scene. OnDestroy unsubscribes through these fields, so Init
    /// must have run first.
    /// </summary>
    public void Init(Scene scene)
    {
        mTitleScreen = scene.GetObject<TitleScreen>();
        mGameRunController = scene.GetObject<GameRunController>();
        mLevelColors = scene.GetObject<LevelColors>();
        mTitleScreen.OnTitleScreenActivated += OnTitleScreenActivated;
        mGameRunController.OnLevelSuccessful += OnLevelSuccessful;
        mGameRunController.OnLevelFailed += OnLevelFailed;
        mGameRunController.OnLevelStarted += OnLevelStarted;
        mLevelColors.OnColorsChanged += OnLevelColorsChanged;
        ProfileState.OnCurrentLevelChanged  += OnCurrentLevelChanged;
    }

    private void OnDestroy()
    {
        mTitleScreen.OnTitleScreenActivated -= OnTitleScreenActivated;
        mGameRunController.OnLevelSuccessful -= OnLevelSuccessful;
        mGameRunController.OnLevelFailed -= OnLevelFailed;
        mGameRunController.OnLevelStarted -= OnLevelStarted;
        mLevelColors.OnColorsChanged -= OnLevelColorsChanged;
        ProfileState.OnCurrentLevelChanged -= OnCurrentLevelChanged;
        // Removes the purchase handler that Awake added.
        IapService.OnPurchaseComplete -= OnPurchaseComplete;
    }

    /// <summary>
    /// Runs each time the screen is activated, so a fresh player model is made and earlier tips are
    /// hidden.
    /// </summary>
    private void OnEnable()
    {
        SetBubblesPosition();
        CreatePlayer();
        HideAllComingSoonTips();
    }

    private void OnDisable()
    {
        mBubbles.SetActive(false);
        mRays.SetActive(false);
        DestroyPlayer();
        // Stopping coroutines also cancels a pending tip hide; OnEnable hides the tips again
        // anyway.
        StopAllCoroutines();
    }

    /// <summary>
    /// Plays no button sound here. The level mode follows the last outcome: a success asks for the
    /// next level, and a failure asks for a retry.
    /// </summary>
    public void OnStartLevelClicked()
    {
        NotifyButtonClick("startLevelButton");

        if (OnStartLevelButtonClicked != null)
        {
            OnStartLevelButtonClicked(
                    mPostGameRunStatus == PostGameRunStatus.Success ? LevelMode.NextLevel : LevelMode.Retry);
        }
    }

    /// <summary>
    /// Only plays the sound and reports the click.
    /// </summary>
    public void OnShareButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        NotifyButtonClick("shareButton");
    }

    public void OnSocialButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        NotifyButtonClick("socialButton");

        if (OnSocialClicked != null)
        {
            OnSocialClicked();
        }
    }

    public void OnSkinButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        NotifyButtonClick("skinButton");
        // Shows the first coming-soon tip for two seconds.
        ShowComingSoon(0);
    }

    public void OnRateUsButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        NotifyButtonClick("rateUsButton");

        if (OnRateUsClicked != null)
        {
            OnRateUsClicked();
        }
    }
    
    public void OnNoAdsButtonClicked()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        NotifyButtonClick("noAdsButton");
        IapService.Instance.InitiatePurchase(IapItem.NoAds);
    }

    public void OnLevelSelectButtonClick()
    {
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.ButtonPress);
        NotifyButtonClick("levelSelectButton");
        PopupManager.Instance.OpenPopup(Popup.LevelSelector);
    }

    /// <summary>
    /// Fills the view and the no-ads button before any level ends. This reads ProfileState,
    /// LevelData and IapService, which must be ready by this point.
    /// </summary>
    private void Awake()
    {
        IapService.OnPurchaseComplete += OnPurchaseComplete;
        UpdateView();
        UpdateIapState();
    }

    private void Update()
    {
        // The phase advances by frame time through Math.Wrap with the 1 s cycle. The tag is opaque
        // while the phase is below 0.6, for example at 0.3, and transparent at 0.7.
        mBlinkPhase = Math.Wrap(mBlinkPhase + Time.deltaTime, BLINK_ON_DURATION + BLINK_OFF_DURATION);

        bool isOn = mBlinkPhase < BLINK_ON_DURATION;

        Color c = mDifficultTag.color;
        c.a = isOn ? 1f : 0f;
        mDifficultTag.color = c;
    }

    private void OnTitleScreenActivated()
    {
        mPostGameRunObject.SetActive(false);
    }

    private void OnLevelSuccessful()
    {
        // The screen is shown only inside the callback given to the interstitial service. The
        // status is set before UpdateView so that Next is enabled and Retry is disabled.
        InterstitialService.Instance.ShowInterstitial("postLevel", () =>
        {
            mPostGameRunStatus = PostGameRunStatus.Success;
            mPostGameRunObject.SetActive(true);

            mBubbles.SetActive(true);
            mRays.SetActive(true);

            StartWinAnimation();
            UpdateView();
            // Rate-us is offered only after a success.
            RateUsPopup.ShowIfEligible();
        });
    }

    private void OnLevelFailed()
    {
        InterstitialService.Instance.ShowInterstitial("fail", () =>
        {
            mPostGameRunStatus = PostGameRunStatus.Fail;
            mPostGameRunObject.SetActive(true);

            StartDeathAnimation();
            UpdateView();
        });
    }

    private void OnLevelStarted(LevelMode levelMode)
    {
        // The user has chosen to proceed to the next level or retry, so hide post game run
        mPostGameRunObject.SetActive(false);
    }

    private void OnCurrentLevelChanged()
    {
        UpdateView();
    }

    private void OnLevelColorsChanged()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        // CurrentLevel is used as a zero-based index, so index 0 displays "Level 1".
        int level = ProfileState.CurrentLevel + 1;
        string narrative = LevelData.Instance.GetNarrativeForLevelIndex(ProfileState.CurrentLevel);
        Normerix.LevelInfo levelInfo = LevelData.Instance.GetLevelInfo(ProfileState.CurrentLevel);

        mCurrentLevel.text = string.Format ("Level {0}", level);
        mLevelNarrative.text = narrative;
        // Shape colour 0 tints the map, and colour 1 is shared by the level label and the circle.
        mLevelMap.color = levelInfo.GetShapeColor(0);
        mCurrentLevel.color = levelInfo.GetShapeColor(1);
        mCircle.color = levelInfo.GetShapeColor(1);

        mNext.enabled = mPostGameRunStatus == PostGameRunStatus.Success;
        mRetry.enabled = mPostGameRunStatus == PostGameRunStatus.Fail;

        // The blinking tag is active only for levels whose difficulty is Difficult.
        mDifficultTag.gameObject.SetActive(LevelData.Instance.GetDifficultyForLevel(ProfileState.CurrentLevel) == Difficulty.Difficult);
    }

    private void OnPurchaseComplete(IapItem item)
    {
        UpdateIapState();
    }

    private void UpdateIapState()
    {
        mNoAdsButton.interactable = !IapService.Instance.IsPurchased(IapItem.NoAds);
    }

    private void SetBubblesPosition()
    {
        float height = mCanvas.GetComponent<RectTransform>().rect.size.y;
        RectTransform circle = mCircle.GetComponent<RectTransform>();

        // Moves the bubbles from the canvas middle to the circle's anchor centre. For example,
        // anchors 0.6 to 0.8 on a 1000-unit canvas give 1000 × (0.6 + 0.8 − 1) × 0.5 = 200.
        float y = height * (circle.anchorMin.y + circle.anchorMax.y - 1) * 0.5f;
        Vector3 position = mBubbles.transform.localPosition;
        position.y = y;
        mBubbles.transform.localPosition = position;
    }

    private void DestroyPlayer()
    {
        if (mPlayer != null)
        {
            UnityEngine.Object.Destroy(mPlayer);
            mPlayer = null;
        }
    }

    private void CreatePlayer()
    {
        // The player is parented to the start button, placed at its local origin, then scaled up
        // 70 times to suit the UI.
        mPlayer = mFactory.CreatePlayerGameObject(
                Vector3.zero,
                mStartLevelButton.transform,
                SkinState.CurrentSkin);
        mPlayer.transform.localScale = new Vector3(70f, 70f, 1f);
        SetPlayerPosition(mPlayer.transform);
    }
    
    private void SetPlayerPosition(Transform transform)
    {
        Vector2 rootSize = mCanvas.GetComponent<RectTransform>().rect.size;

        RectTransform circle = mCircle.GetComponent<RectTransform>();
        Vector2 circleSize = circle.anchorMax - circle.anchorMin;
        // The radius is half the circle's smaller side in canvas units. For example, anchor spans
        // of 0.5 × 0.3 on a 1080 × 1920 canvas give min(540, 576) × 0.5 = 270, so the player sits
        // 270 units below its parent's origin at z −1.
        float radius = Mathf.Min(circleSize.x * rootSize.x, circleSize.y * rootSize.y) * 0.5f;

        transform.localPosition = new Vector3(0f, -radius, -1f);
    }

    private void StartWinAnimation()
    {
        // Integer Random.Range excludes its maximum, so LevelCompleted gets 1 to 8 and Death gets
        // 1 to 19.
        mPlayer.GetComponentInChildren<Animator>().SetInteger(
            "LevelCompleted", UnityEngine.Random.Range(1, 9));
    }
    
    private void StartDeathAnimation()
    {
        mPlayer.GetComponentInChildren<Animator>().SetInteger(
            "Death", UnityEngine.Random.Range(1, 20));
    }

    private void NotifyButtonClick(string buttonName)
    {
        // The location follows the last outcome, so clicks before any level ends are reported as
        // success-screen clicks.
        string location = mPostGameRunStatus == PostGameRunStatus.Success ?
                "levelSuccessScreen" :
                "levelFailedScreen";

        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            location = location,
            buttonName = buttonName,
        });
    }

    private void HideAllComingSoonTips()
    {
        foreach (var tip in mComingSoon)
        {
            tip.enabled = false;
        }
    }

    /// <summary>
    /// Stopping coroutines first keeps an earlier two-second timer from hiding the new tip early,
    /// and only one tip shows at a time.
    /// </summary>
    private void ShowComingSoon(int index)
    {
        StopAllCoroutines();
        HideAllComingSoonTips();

        mComingSoon[index].enabled = true;
        StartCoroutine(WaitAndHideComingSoonTips());
    }

    private IEnumerator WaitAndHideComingSoonTips()
    {
        yield return new WaitForSeconds(2);
        HideAllComingSoonTips();
    }
}

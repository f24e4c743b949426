/*
 * Bootstraps the game in Awake. It configures the SDK and plugs SDK-backed implementations into
 * the app's service facades, then sets frame rate, input and the audio clip set, and sizes the
 * camera. Next it fills the shared Scene with objects, component managers and systems and
 * initialises the views and controllers against that scene. Last, it wires button and
 * purchase-restore events, loads revive settings and starts the title screen. The order matters,
 * because later steps look objects up in the scene or call services that InitPsdk installs. SDK
 * callbacks pause and resume the run around sessionStart ads, pick the revive option from a single
 * engagement request, and route rate-us and leaderboard actions.
 */
using System;
using System.Collections.Generic;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;

public class AppInit : MonoBehaviour
{
    private Scene mScene = new Scene();
    private LevelColors mLevelColors = new LevelColors();
    private LevelProgress mLevelProgress = new LevelProgress();
    private LevelShape mLevelShape = new LevelShape();
    private Narrative mNarrative = new Narrative();
    private InteractionPointNotifier mInteractionPointNotifier = new InteractionPointNotifier();
    /// <summary>
    /// Makes RequestAbGroups send its engagement request at most once per AppInit, even if
    /// OnPsdkReady fires again.
    /// </summary>
    private bool mHasRequestedAbGroups = false;

    private const string SESSION_START = "sessionStart";
    /// <summary>
    /// Sent as the decision point in RequestAbGroups and matched again in
    /// OnEngagementInfoAvailable.
    /// </summary>
    private const string REVIVE_DECISION_POINT = "needNORMERIX";

    [SerializeField]
    private RectTransform mMiddleArea;
    [SerializeField]
    private Transform mWorld;
    [SerializeField]
    private AudioClips mAudioClips;
    [SerializeField]
    private GameRunController mGameRunController;
    [SerializeField]
    private Factory mFactory;
    [SerializeField]
    private OffscreenTextureManager mOffscreenTextureManager;
    [SerializeField]
    private TitleScreen mTitleScreen;
    [SerializeField]
    private PostGameRunScreen mPostGameRunScreen;
    [SerializeField]
    private HudView mHudView;
    [SerializeField]
    private GameRunView mGameRunView;
    [SerializeField]
    private LevelView mLevelView;
    [SerializeField]
    private NarrativeView mNarrativeView;
    [SerializeField]
    private LevelTransition mLevelTransition;
    [SerializeField]
    private Text mTutorialLabel;
    [SerializeField]
    private GameObject mTapAnimation;
    [SerializeField]
    private BackButtonHandler mBackButtonHandler;
    [SerializeField]
    private AnalyticsController mAnalyticsController;

    private void Awake()
    {
        // Runs first so the analytics and file services have implementations before
        // AnalyticsController.Init logs and ApplyConfigs reads a file.
        InitPsdk();
        InitGlobalSettings();
        SetCameraSize();
        // The scene must be filled before InitSubsystems, whose Init calls fetch objects,
        // components and systems from it.
        InitScene();
        InitSubsystems();
        WireSubsystems();
        ApplyConfigs();

        // Started last, so anything it raises reaches handlers subscribed in InitSubsystems and
        // WireSubsystems.
        mTitleScreen.StartTitleScreen();
    }

    private void InitGlobalSettings()
    {
        Application.targetFrameRate = 60;
        //By default Input.multiTouchEnabled is true for Android/iOS and false for other platforms
        //In our game multitouch could make the tutorial complicated so we set this value explicitly
        Input.multiTouchEnabled = false;
        AudioClips.Instance = mAudioClips;
    }

    private void SetCameraSize()
    {
        var middleAreaCorners = new Vector3[4];
        mMiddleArea.GetLocalCorners(middleAreaCorners);
        float middleAreaHeight = mMiddleArea.anchorMax.y - mMiddleArea.anchorMin.y;

        // The anchor span is read as a fraction h of the screen height; orthographicSize is half
        // the visible height, so size 1/h makes that area 2 world units tall.
        float cameraSizeInWidth = 1 / middleAreaHeight;
        // Size height/width makes the visible width 2 world units. Taking the larger keeps both:
        // anchors 0.2 to 0.8 give 1.667 and a 1080x1920 screen gives 1.778, so 1.778 is used.
        float aspect = (float)Screen.height / Screen.width;
        Camera.main.orthographicSize = Mathf.Max(cameraSizeInWidth, aspect);
    }

    private void InitScene()
    {
        mScene.AddObject<MonoBehaviour>(this);
        mScene.AddObject(mGameRunController);
        mScene.AddObject(mTitleScreen);
        mScene.AddObject(mLevelColors);
        mScene.AddObject(mLevelProgress);
        mScene.AddObject(mFactory);
        mScene.AddObject(mLevelShape);
        mScene.AddObject(mLevelView);
        mScene.AddObject(mNarrative);
        mScene.AddObject(mInteractionPointNotifier);

        mScene.AddComponent(new EntityDefinitionComponent(mScene));
        mScene.AddComponent(new PlayerComponent(mScene));
        mScene.AddComponent(new PositionComponent(mScene));
        mScene.AddComponent(new MovementComponent(mScene));
        mScene.AddComponent(new PhysicsComponent(mScene));
        mScene.AddComponent(new FacingComponent(mScene));
        mScene.AddComponent(new ColliderComponent(mScene));
        mScene.AddComponent(new KillComponent(mScene));
        mScene.AddComponent(new ReboundComponent(mScene));
        mScene.AddComponent(new JumpComponent(mScene));
        mScene.AddComponent(new InputComponent(mScene));
        mScene.AddComponent(new PlayerAnimationComponent(mScene));
        mScene.AddComponent(new NpcInputComponent(mScene));
        mScene.AddComponent(new LineFillerComponent(mScene));
        mScene.AddComponent(new EntityLifetimeComponent(mScene));
        mScene.AddComponent(new SpawnerComponent(mScene));
        mScene.AddComponent(new ReappearanceComponent(mScene));
        mScene.AddComponent(new BlinkComponent(mScene));
        mScene.AddComponent(new ProjectileComponent(mScene));
        mScene.AddComponent(new ProjectileSpawnerComponent(mScene));
        mScene.AddComponent(new DirtTrailComponent(mScene));
        mScene.AddComponent(new StepsSoundComponent(mScene));
        mScene.AddComponent(new InteractiveTutorialComponent(mScene));
        mScene.AddComponent(new IndexComponent(mScene));
        mScene.AddComponent(new TutorialInputComponent(mScene));
        mScene.AddComponent(new TutorialRevolutionComponent(mScene));

        mScene.AddSystem(new BlinkSystem(mScene));
        mScene.AddSystem(new EntityLifetimeSystem(mScene));
        mScene.AddSystem(new SpawnerSystem(mScene));
        mScene.AddSystem(new ProjectileSpawnerSystem(mScene));
        mScene.AddSystem(new ProjectileSystem(mScene));
        mScene.AddSystem(new InputSystem(mScene));
        mScene.AddSystem(new NpcInputSystem(mScene));
        mScene.AddSystem(new JumpSystem(mScene));
        mScene.AddSystem(new MovementSystem(mScene));
        mScene.AddSystem(new PhysicsSystem(mScene));
        mScene.AddSystem(new FacingSystem(mScene));
        mScene.AddSystem(new LineFillerSystem(mScene));
        mScene.AddSystem(new PositioningSystem(mScene));
        mScene.AddSystem(new ReappearanceSystem(mScene));
        mScene.AddSystem(new KillSystem(mScene));
        mScene.AddSystem(new ReboundSystem(mScene));
        mScene.AddSystem(new PlayerAnimationSystem(mScene));
        mScene.AddSystem(new DirtTrailSystem(mScene));
        mScene.AddSystem(new StepsSoundSystem(mScene));
        mScene.AddSystem(new InteractiveTutorialSystem(mScene, mTutorialLabel, mTapAnimation));
        mScene.AddSystem(new TutorialSystem(mScene));
    }

    private void InitSubsystems()
    {
        mFactory.Init(mScene);
        mGameRunController.Init(mScene);
        mOffscreenTextureManager.Init();
        mHudView.Init(mScene);
        mGameRunView.Init(mScene);
        mPostGameRunScreen.Init(mScene);
        mNarrativeView.Init(mScene);
        mLevelTransition.Init(mScene);
        mLevelView.Init(mScene);
        // Runs after mOffscreenTextureManager.Init, so the active texture comes from a manager
        // that is already set up.
        mLevelView.SetOffscreenTexture(mOffscreenTextureManager.GetActiveTexture());
        mBackButtonHandler.Init(mScene);
        mAnalyticsController.Init(mScene);
        mTitleScreen.Init(mScene);
    }

    private void WireSubsystems()
    {
        // The title play button always starts ProfileState.CurrentLevel as a new run.
        mTitleScreen.OnPlayButtonClicked +=
            () => { mGameRunController.StartLevel(ProfileState.CurrentLevel, LevelMode.New, 4.712389f); };

        // The post-game screen passes the mode, so a revive or retry starts the same current level
        // in that mode.
        PostGameRunScreen.OnStartLevelButtonClicked += (LevelMode levelMode) =>
            { mGameRunController.StartLevel(ProfileState.CurrentLevel, levelMode,
                4.712389f); };

        IapService.OnRestoreSuccessful += () =>
        {
            PopupManager.Instance.OpenPopup(Popup.RestoreSuccessful);
        };
    }

    private void ApplyConfigs()
    {
        // Reads revive_settings through FileService, which relies on the reader added in InitPsdk,
        // and parses it with JsonUtility.
        ReviveConfig.SetReviveSettings(JsonUtility.FromJson<ReviveSettings>(FileService.ReadFile("revive_settings")));
    }

    private void RequestAbGroups()
    {
        if (mHasRequestedAbGroups)
        {
            return;
        }

        mHasRequestedAbGroups = true;
        PSDKMgr.Instance.GetAnalyticsService().RequestEngagement(REVIVE_DECISION_POINT, new Dictionary<string, object>());
    }

    /// <summary>
    /// Only the revive decision point is handled; responses for any other point are ignored.
    /// </summary>
    private void OnEngagementInfoAvailable(string decisionPoint, Dictionary<string, object> response)
    {
        switch (decisionPoint)
        {
            case REVIVE_DECISION_POINT:
                ProcessReviveDecisionPoint(response);
                break;
        }
    }

    private void ProcessReviveDecisionPoint(Dictionary<string, object> response)
    {
        // A missing key or a non-dictionary parameters value throws and falls back to the default
        // option. A non-string normerixVersion passes null to UseOptionId.
        try
        {
            Dictionary<string, object> experimentParameters = response["parameters"] as Dictionary<string, object>;
            string reviveSettingOption = experimentParameters["normerixVersion"] as string;
            ReviveConfig.UseOptionId(reviveSettingOption);
        }
        catch (Exception)
        {
            ReviveConfig.UseDefaultOption();
        }
    }

    private void InitPsdk()
    {
        // If setup fails, the error is logged and everything below is skipped: SDK callbacks,
        // service implementations, the file reader and the level-complete, rate-us and social
        // hooks.
        if (!PSDKMgr.Instance.Setup(null, null))
        {
            Debug.LogError("PSDK failed to initialize.");
            return;
        }

        PsdkSingleton<PsdkEventSystem>.Instance.onPsdkReady += OnPsdkReady;
        PsdkSingleton<PsdkEventSystem>.Instance.onResumeEvent += OnResumeEvent;
        PsdkSingleton<PsdkEventSystem>.Instance.pauseGameMusicEvent += OnPauseGameMusicEvent;
        PsdkSingleton<PsdkEventSystem>.Instance.onLocationLoadedEvent += OnLocationLoaded;
        PsdkSingleton<PsdkEventSystem>.Instance.onShownEvent += OnLocationShown;
        PsdkSingleton<PsdkEventSystem>.Instance.onClosedEvent += OnLocationClosedEvent;
        PsdkSingleton<PsdkEventSystem>.Instance.OnRequestEngagementCompleteEvent += OnEngagementInfoAvailable;

        // In seconds: a 5-minute minimum session, 1 hour between ads and a 10-second background
        // step.
        PSDKMgr.Instance.GetAppLifecycleManager().SetConfigParams(minimumSessionDurationInSec: 300,
          minimumTimeBetweenAdsInSec: 3600,
          maximumBackgroundTimeStepInSec: 10);
        PSDKMgr.Instance.GetBilling().InitBilling();
        PSDKMgr.Instance.GetSocial().Init();
        PSDKMgr.Instance.AppIsReady();

        InterstitialService.SetServiceImplementation(new PsdkInterstitialService());
        RvService.SetServiceImplementation(new PsdkRvService());
        AnalyticsService.SetServiceImplementation(new PsdkAnalyticsService());
        IapService.SetServiceImplementation(new PsdkIapService());
        GpgsLoginService.SetServiceImplementation(new PsdkGpgsLoginService());
        FileService.AddFileReader(new PsdkFileReader());

        // mLevelProgress is created along with this object, so it can be hooked here, before
        // InitScene registers it.
        mLevelProgress.OnComplete += OnLevelComplete;
        PostGameRunScreen.OnRateUsClicked += ShowRateUs;
        MenuPopup.OnRateUsButtonClicked += ShowRateUs;
        RateUsPopup.OnRateUsButtonClicked += ShowRateUs;
        PostGameRunScreen.OnSocialClicked += OnSocialButtonClicked;
    }

    private void OnPsdkReady()
    {
        PSDKMgr.Instance.GetBannersService().Show();
        ShowLocation(SESSION_START);

        // The engagement reply arrives later through OnEngagementInfoAvailable.
        RequestAbGroups();
    }

    private void OnResumeEvent(AppLifeCycleResumeState resumeState)
    {
        // Tells the SDK again that the app is ready after each resume.
        PSDKMgr.Instance.AppIsReady();
    }

    private void OnLocationLoaded(string location, long attributes)
    {
        // Shows a sessionStart location that finishes loading only after the first ShowLocation
        // call.
        if (location == SESSION_START)
        {
            ShowLocation(SESSION_START);
        }
    }

    private void OnLocationShown(string location, long attributes)
    {
        if (location == SESSION_START)
        {
            // Pauses the run while the session-start location is on screen; OnLocationClosedEvent
            // resumes it.
            mGameRunController.Pause();
        }
    }

    private void OnLocationClosedEvent(string location, long attributes)
    {
        // Banners are shown again after any location closes, but only sessionStart resumes the
        // run.
        PSDKMgr.Instance.GetBannersService().Show();
        if (location == SESSION_START)
        {
            mGameRunController.Resume();
        }
    }

    private void OnLevelComplete(int levelIndex)
    {
        // Posts the one-based level number, so index 4 posts 5.
        PSDKMgr.Instance.GetSocial().SetPlayerScore("YOUR_LEADERBOARD_ID", levelIndex + 1);
    }

    private void OnSocialButtonClicked()
    {
        PSDKMgr.Instance.GetSocial().ShowLeaderboard();
    }
    
    private void ShowLocation(string location)
    {
        IPsdkLocationManagerService locationManagerService = PSDKMgr.Instance.GetLocationManagerService();
        // The location is reported before it is shown.
        locationManagerService.ReportLocation(location);            
        locationManagerService.Show(location);
    }

    private void OnPauseGameMusicEvent(bool isMute)
    {
        if (isMute)
        {
            AudioPlayer.Instance.Mute();
        }
        else
        {
            AudioPlayer.Instance.Unmute();
        }
    }

    private void ShowRateUs()
    {
        // With no network, only the NoInternet popup opens and the rating is not marked.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupManager.Instance.OpenPopup(Popup.NoInternet);
        }
        else
        {
            // The rating is marked as given before the dialog opens, whatever the player then does
            // in it.
            RateUsState.MarkRateGiven();
            PSDKMgr.Instance.GetRateUs().Show();
        }
    }
}

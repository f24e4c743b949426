/*
 * Turns game, tutorial, UI, revive and rewarded-video events into named analytics events, each
 * with a parameter dictionary, sent through AnalyticsService.Instance. Init looks up the title
 * screen, run controller, level progress, player component and the tutorial and kill systems in
 * the scene, so they must be registered before it runs. It subscribes to their events and to
 * static dispatchers, and OnDestroy removes the same handlers. Mission events share one base
 * parameter set built from ProfileState and the last level mode. The kill handler stores a
 * termination reason that the later missionFailed event reads, and two PlayerPrefs flags keep
 * one-time facts across sessions.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsController : MonoBehaviour
{
    /// <summary>
    /// Chooses which optional keys CreateRvEventParameters adds.
    /// </summary>
    private enum RvEventType
    {
        Impression,
        Watch
    }

    [SerializeField]
    private BackButtonHandler mBackButtonHandler;

    private TitleScreen mTitleScreen;
    private GameRunController mGameController;
    private LevelProgress mLevelProgress;
    private PlayerComponent mPlayerComponent;
    private InteractiveTutorialSystem mInteractiveTutorialSystem;
    private KillSystem mKillSystem;

    /// <summary>
    /// Set by OnLevelStarted; until the first start it holds the enum's zero value, which
    /// LEVEL_MODES[0] labels.
    /// </summary>
    private LevelMode mCurrentLevelMode;

    private const string WAS_ZERO_LEVEL_UP_REPORTED_KEY = "wasZeroLevelUpReported";
    private const string IS_FIRST_TITLE_SCREEN_ACTIVATION_KEY = "isFirstTitleScreenActivation";
    /// <summary>
    /// Keeps the last death cause until the next kill overwrites it; it is empty before any kill
    /// and is sent that way in missionFailed.
    /// </summary>
    private string mLastTerminationReason = string.Empty;
    /// <summary>
    /// Indexed by the LevelMode's integer value, so position i labels enum value i; a value of 4 or
    /// more throws IndexOutOfRangeException.
    /// </summary>
    private readonly string[] LEVEL_MODES = { "new", "revive", "retry", "new" };
    /// <summary>
    /// Indexed by ReviveState's integer value, so this order must follow that enum's declaration
    /// order.
    /// </summary>
    private readonly string[] REVIVE_STATES = { "notOffered", "alreadyUsed", "rvNotAvailable", "offered" };

    public void Init(Scene scene)
    {
        mGameController = scene.GetObject<GameRunController>();
        mTitleScreen = scene.GetObject<TitleScreen>();
        mLevelProgress = scene.GetObject<LevelProgress>();
        mPlayerComponent = scene.GetComponent<PlayerComponent>();
        mInteractiveTutorialSystem = scene.GetSystem<InteractiveTutorialSystem>();
        mKillSystem = scene.GetSystem<KillSystem>();

        mTitleScreen.OnTitleScreenActivated += OnTitleScreenActivated;
        mGameController.OnLevelStarted += OnLevelStarted;
        mGameController.OnGameCancelled += OnGameCancelled;
        mLevelProgress.OnComplete += OnLevelComplete;
        mInteractiveTutorialSystem.OnTutorialStepReached += OnTutorialStepReached;
        mKillSystem.OnPlayerKilled += OnPlayerKilled;
        ReviveEventDispatcher.OnRevivePointReached += OnRevivePointReached;
        UiEventDispatcher.OnClick += OnUiButtonClick;
        RvEventDispatcher.OnRvImpression += OnRvImpression;
        RvEventDispatcher.OnRvWatch += OnRvWatch;

        // The flag is stored before logging, so levelUp 0 is sent only on the first Init per
        // install.
        if (!WasZeroLevelUpReported)
        {
            WasZeroLevelUpReported = true;
            LogLevelUpEvent(0);
        }
    }

    private void OnDestroy()
    {
        mTitleScreen.OnTitleScreenActivated -= OnTitleScreenActivated;
        mGameController.OnLevelStarted -= OnLevelStarted;
        mGameController.OnGameCancelled -= OnGameCancelled;
        mLevelProgress.OnComplete -= OnLevelComplete;
        mInteractiveTutorialSystem.OnTutorialStepReached -= OnTutorialStepReached;
        mKillSystem.OnPlayerKilled -= OnPlayerKilled;
        UiEventDispatcher.OnClick -= OnUiButtonClick;
        ReviveEventDispatcher.OnRevivePointReached -= OnRevivePointReached;
        RvEventDispatcher.OnRvImpression -= OnRvImpression;
        RvEventDispatcher.OnRvWatch -= OnRvWatch;
    }

    private void OnTitleScreenActivated()
    {
        // firstScreen is 1 only on the first activation ever, because the flag defaults to true
        // and is then persisted as false.
        AnalyticsService.Instance.LogEvent("mainScreen", new Dictionary<string, object>() {
            { "firstScreen", IsFirstTitleScreenActivation ? 1 : 0},
        });

        IsFirstTitleScreenActivation = false;
    }

    private void OnTutorialStepReached(TutorialStepInfo tutorialStepInfo)
    {
        AnalyticsService.Instance.LogEvent("tutorialStep", new Dictionary<string, object>
        {
            {"stepType", "mandatory"},
            {"tutorialName", "FTUE"},
            {"tutorialStepID", tutorialStepInfo.stepId},
            {"tutorialStepName", tutorialStepInfo.stepName},
            {"userScore", tutorialStepInfo.score},
        });
    }

    private void OnLevelComplete(int levelIndex)
    {
        // When PlayerComponent's count is 0, neither levelUp nor missionCompleted is logged.
        if (mPlayerComponent.GetComponentCount().Id == 0)
        {
            return;
        }

        // One-based: completing index 4 logs userLevel 5 and levelUpName mission_5_completed.
        LogLevelUpEvent(levelIndex + 1);
        
        AnalyticsService.Instance.LogEvent("missionCompleted", CreateMissionEventParameters());
    }
    
    private void OnLevelStarted(LevelMode levelMode)
    {
        // Stored before the parameters are built, so missionStartedType reflects this start.
        mCurrentLevelMode = levelMode;
        AnalyticsService.Instance.LogEvent("missionStarted", CreateMissionEventParameters());
    }

    private void OnPlayerKilled(PlayerDeathInfo playerDeathInfo)
    {
        mLastTerminationReason = EntityUtils.GetEntityTypeString(playerDeathInfo.obstacleType);
        // An obstacleIndex of -1 leaves the bare type string; index 3 appends "_3".
        if (playerDeathInfo.obstacleIndex != -1)
        {
            mLastTerminationReason += string.Format("_{0}", playerDeathInfo.obstacleIndex);
        }
    }

    private void OnGameCancelled()
    {
        Dictionary<string, object> parameters = CreateMissionEventParameters();
        parameters.Add("abandonType", "backToMainMenu");
        AnalyticsService.Instance.LogEvent("missionAbandoned", parameters);
    }

    private Dictionary<string, object> CreateMissionEventParameters()
    {
        // Returns a new dictionary each call, so callers can Add their own keys; missionID is
        // one-based text, so CurrentLevel 2 gives "3".
        return new Dictionary<string, object>()
        {
            {"isTutorial", false},
            {"missionID", (ProfileState.CurrentLevel + 1).ToString()},
            {"missionName", LevelData.Instance.GetNarrativeForLevelIndex(ProfileState.CurrentLevel)},
            {"missionStartedType", GetCurrentLevelModeString()},
            {"userScore", GetUserScore()},
        };
    }

    private bool WasZeroLevelUpReported
    {
        // Defaults to 0 (false) when the key was never written.
        get { return PlayerPrefs.GetInt(WAS_ZERO_LEVEL_UP_REPORTED_KEY, 0) != 0; }
        set { PlayerPrefs.SetInt(WAS_ZERO_LEVEL_UP_REPORTED_KEY, value ? 1 : 0); }
    }

    private bool IsFirstTitleScreenActivation
    {
        // Defaults to 1 (true) when the key was never written, so a fresh install counts as a
        // first activation.
        get { return PlayerPrefs.GetInt(IS_FIRST_TITLE_SCREEN_ACTIVATION_KEY, 1) != 0; }
        set { PlayerPrefs.SetInt(IS_FIRST_TITLE_SCREEN_ACTIVATION_KEY, value ? 1 : 0); }
    }

    private void LogLevelUpEvent(int completedLevelNumber)
    {
        AnalyticsService.Instance.LogEvent("levelUp", new Dictionary<string, object>()
        {
            {"levelUpName", string.Format("mission_{0}_completed", completedLevelNumber)},
            {"userLevel", completedLevelNumber},
            {"userScore", GetUserScore()}
        });
    }

    private void OnUiButtonClick(ClickInfo clickInfo)
    {
        AnalyticsService.Instance.LogEvent("uiInteraction", new Dictionary<string, object>()
        {
            {"UIAction", "Click"},
            {"UILocation", clickInfo.location},
            {"UIName", clickInfo.buttonName},
            {"UIType", "Button"},
        });
    }

    private void OnRvImpression(RvInfo rvInfo)
    {
        AnalyticsService.Instance.LogEvent("rvImpression",
            CreateRvEventParameters(rvInfo, RvEventType.Impression));
    }

    private void OnRvWatch(RvInfo rvInfo)
    {
        AnalyticsService.Instance.LogEvent("rvWatched", CreateRvEventParameters(rvInfo, RvEventType.Watch));
    }

    private Dictionary<string, object> CreateRvEventParameters(RvInfo rvInfo, RvEventType rvEventType)
    {
        var result = new Dictionary<string, object>()
        {
            {"location", rvInfo.location},
            {"rvOrigin", rvInfo.origin},
            {"rvType", rvInfo.type},
            {"userScore", GetUserScore()},
        };
        // rvAvailable is sent only with impressions, never with watch events.
        if (rvEventType == RvEventType.Impression)
        {
            result.Add("rvAvailable", rvInfo.isRvAvailable ? 1 : 0);
        }

        return result;
    }

    private string GetCurrentLevelModeString()
    {
        // A next level is logged as a new mission.
        return LEVEL_MODES[(int)mCurrentLevelMode];
    }

    private int GetUserScore()
    {
        // Scales by 100 and truncates toward zero: 0.456 becomes 45.6, then 45.
        return (int)(mLevelProgress.TotalFillPercentage * 100f);
    }

    private void OnRevivePointReached(ReviveState reviveState)
    {
        Dictionary<string, object> parameters = CreateMissionEventParameters();
        // Adds the revive state label and the reason stored by the last OnPlayerKilled.
        parameters.Add("reviveOffered", REVIVE_STATES[(int)reviveState]);
        parameters.Add("terminationReason", mLastTerminationReason);
        AnalyticsService.Instance.LogEvent("missionFailed", parameters);
    }
}

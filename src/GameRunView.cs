/*
 * Shows the level number, fill percentage and world for the level that GameRunController runs.
 * Awake hides the progress text and writes the level number. Init, which OnDestroy relies on,
 * subscribes to level colors, progress, the controller's level events and current-level changes.
 * The UI appears when a level starts and hides when it ends. The world is also hidden after
 * success or failure, but it stays visible on cancel or game over.
 */
using System.Collections;
using Normerix;
using UnityEngine;
using UnityEngine.UI;

public class GameRunView : MonoBehaviour
{
    [SerializeField] private Text mProgressText;
    [SerializeField] private Text mProgressHelperText;
    [SerializeField] private Canvas mCanvas;
    [SerializeField] private Image mCurrentLevelImage;
    [SerializeField] private Text mCurrentLevelText;
    [SerializeField] private Transform mWorld;

    private LevelColors mLevelColors;
    private LevelProgress mLevelProgress;
    private GameRunController mGameRunController;

    public void Init(Scene scene)
    {
        mLevelColors = scene.GetObject<LevelColors>();
        mLevelColors.OnColorsChanged += OnLevelColorsChanged;
        mLevelProgress = scene.GetObject<LevelProgress>();
        mLevelProgress.OnProgress += OnLevelProgress;
        mLevelProgress.OnComplete += OnLevelComplete;

        mGameRunController = scene.GetObject<GameRunController>();
        mGameRunController.OnLevelStarted += OnLevelStarted;
        mGameRunController.OnGameCancelled += OnGameCancelled;
        mGameRunController.OnGameOver += OnGameOver;
        mGameRunController.OnLevelSuccessful += OnLevelSuccessful;
        mGameRunController.OnLevelFailed += OnLevelFailed;

        ProfileState.OnCurrentLevelChanged += UpdateView;
    }

    private void Awake()
    {
        mProgressText.gameObject.SetActive(false);
        UpdateView();
    }

    private void OnDestroy()
    {
        mLevelColors.OnColorsChanged -= OnLevelColorsChanged;
        mLevelProgress.OnProgress -= OnLevelProgress;
        mLevelProgress.OnComplete -= OnLevelComplete;

        mGameRunController.OnLevelStarted -= OnLevelStarted;
        mGameRunController.OnGameCancelled -= OnGameCancelled;
        mGameRunController.OnGameOver -= OnGameOver;
        mGameRunController.OnLevelSuccessful -= OnLevelSuccessful;
        mGameRunController.OnLevelFailed -= OnLevelFailed;

        ProfileState.OnCurrentLevelChanged -= UpdateView;
    }

    private void OnEnable()
    {
        StartCoroutine(WaitFrameAndAdjustTextSize());
    }
    
    /// <summary>
    /// Waits for end of frame so the helper text has been laid out with best fit, then copies that
    /// size divided by the canvas scale, e.g. 60 at scale 2 gives 30.
    /// </summary>
    private IEnumerator WaitFrameAndAdjustTextSize()
    {
        yield return new WaitForEndOfFrame();
        mProgressText.fontSize = (int) (mProgressHelperText.cachedTextGenerator.fontSizeUsedForBestFit / mCanvas.scaleFactor);
    }

    /// <summary>
    /// The level image takes the second level color.
    /// </summary>
    private void OnLevelColorsChanged()
    {
        mCurrentLevelImage.color = mLevelColors.Color2;
    }

    private void OnLevelProgress(float start, float end)
    {
        UpdateProgress();
    }

    private void OnLevelComplete(int levelIndex)
    {
        UpdateProgress();
    }

    private void UpdateProgress()
    {
        // Truncates to a whole percent, e.g. 0.456 shows 45%.
        mProgressText.text = $"{(int) (mLevelProgress.TotalFillPercentage * 100f)}%";
    }

    private void OnLevelStarted(LevelMode levelMode)
    {
        SetWorldPosition();
        UpdateProgress();
        SetGameRunUiVisibility(true);
        mWorld.gameObject.SetActive(true);
    }

    private void OnGameCancelled()
    {
        SetGameRunUiVisibility(false);
    }

    private void OnGameOver()
    {
        SetGameRunUiVisibility(false);
    }

    private void OnLevelSuccessful()
    {
        SetGameRunUiVisibility(false);
        mWorld.gameObject.SetActive(false);
    }

    private void OnLevelFailed()
    {
        SetGameRunUiVisibility(false);
        mWorld.gameObject.SetActive(false);
    }

    private void SetGameRunUiVisibility(bool isVisible)
    {
        mCurrentLevelImage.gameObject.SetActive(isVisible);
        mProgressText.gameObject.SetActive(isVisible);
    }

    private void UpdateView()
    {
        // CurrentLevel is zero-based, so index 0 shows as 1.
        mCurrentLevelText.text = (ProfileState.CurrentLevel + 1).ToString();
    }

    private void SetWorldPosition()
    {
        // Recenters x and y while keeping the world's depth.
        mWorld.localPosition = new Vector3(0f, 0f, mWorld.localPosition.z);
    }
}

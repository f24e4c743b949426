/*
 * Maps the Escape key to an action that depends on what the game is doing. Events from the title
 * screen, game controller, level progress, kill system and popup manager replace the stored
 * handler. Update calls that handler on the frame Escape goes down. Open popups take priority:
 * while any popup is open, Escape closes a popup instead of running the stored handler. Nothing
 * happens until Init has run and set the initialized flag.
 */
using UnityEngine;

public class BackButtonHandler : MonoBehaviour
{
	delegate void Handler();
	
	/// <summary>
	/// Current Escape action; null means Escape does nothing while no popup is open.
	/// </summary>
	private Handler mBackButtonHandler;
	private bool mIsInitialized;
	/// <summary>
	/// Set when any popup opens and cleared only when all popups have closed, so several open
	/// popups count as one state.
	/// </summary>
	private bool mArePopupsOpen;

	private GameRunController mGameController;
	private TitleScreen mTitleScreen;
	private LevelProgress mLevelProgress;
	private KillSystem mKillSystem;

	public void Init(Scene scene)
	{
		mGameController = scene.GetObject<GameRunController>();
		mTitleScreen = scene.GetObject<TitleScreen>();
		mLevelProgress = scene.GetObject<LevelProgress>();
		mKillSystem = scene.GetSystem<KillSystem>();

		mLevelProgress.OnComplete += OnLevelComplete;
		mTitleScreen.OnTitleScreenActivated += OnTitleScreenActivated;
		mGameController.OnLevelStarted += OnLevelStarted;
		mGameController.OnLevelSuccessful += OnLevelSuccessful;
		mGameController.OnLevelFailed += OnLevelFailed;
		mKillSystem.OnPlayerKilled += OnPlayerKilled;
		PopupManager.Instance.OnPopupOpened += OnPopupOpened;
		PopupManager.Instance.OnAllPopupsClosed += OnAllPopupsClosed;

		mIsInitialized = true;
	}

	/// <summary>
	/// Detaches each handler attached in Init, so the scene objects and the popup manager stop
	/// calling into this destroyed component.
	/// </summary>
	private void OnDestroy()
	{
		mLevelProgress.OnComplete -= OnLevelComplete;
		mTitleScreen.OnTitleScreenActivated -= OnTitleScreenActivated;
		mGameController.OnLevelStarted -= OnLevelStarted;
		mGameController.OnLevelSuccessful -= OnLevelSuccessful;
		mGameController.OnLevelFailed -= OnLevelFailed;
		mKillSystem.OnPlayerKilled -= OnPlayerKilled;
		PopupManager.Instance.OnPopupOpened -= OnPopupOpened;
		PopupManager.Instance.OnAllPopupsClosed -= OnAllPopupsClosed;
	}

	private void Update()
	{
		if (!mIsInitialized)
		{
			return;
		}

		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}

		// Popups are checked first, so the stored handler never runs while a popup is open.
		if (mArePopupsOpen)
		{
			PopupManager.Instance.ClosePopupDueToBackButton();
		}
		else if (mBackButtonHandler != null)
		{
			mBackButtonHandler();
		}
	}

	private void OnTitleScreenActivated()
	{
		mBackButtonHandler = ExitApp;
	}

	private void OnLevelStarted(LevelMode levelMode)
	{
		mBackButtonHandler = CancelGame;
	}

	/// <summary>
	/// Level completion and player death disable Escape until a success or failure event assigns
	/// the title-screen action.
	/// </summary>
	private void OnLevelComplete(int levelIndex)
	{
		mBackButtonHandler = null;
	}

	private void OnPlayerKilled(PlayerDeathInfo playerDeathInfo)
	{
		mBackButtonHandler = null;
	}

	private void OnLevelSuccessful()
	{
		mBackButtonHandler = GoToTitleScreen;
	}

	private void OnLevelFailed()
	{
		mBackButtonHandler = GoToTitleScreen;
	}

	private void OnPopupOpened()
	{
		mArePopupsOpen = true;
	}

	private void OnAllPopupsClosed()
	{
		mArePopupsOpen = false;
	}

	private void ExitApp()
	{
		Debug.Log("QuitApplication");
		Application.Quit();
	}

	private void CancelGame()
	{
		mGameController.StopLevel();
	}

	private void GoToTitleScreen()
	{
		mTitleScreen.StartTitleScreen();
	}
}

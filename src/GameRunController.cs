/*
 * Runs one level at a time on a Scene. Init fetches the scene's shared objects and subscribes to
 * jump, kill, progress, transition, interaction and revive events, while Awake subscribes to
 * popups opening and closing. Update steps the whole scene only when no popup is open, the game
 * isn't paused and no interaction point is pending. Completing a level strips movement, fades
 * non-player sprites, then runs the transition or the end-of-game message. A death waits for its
 * animation, then opens the revive popup or fails the level.
 */
using System.Collections;
using System.Collections.Generic;
using Normerix;
using UnityEngine;

public class GameRunController : MonoBehaviour
{
    [SerializeField] private LevelTransition mLevelTransition;
    
    public event System.Action<LevelMode> OnLevelStarted;
    public event System.Action OnGameOver;
    public event System.Action OnLevelSuccessful;
    public event System.Action OnLevelFailed;
    public event System.Action OnGameCancelled;

    /// <summary>
    /// Revive offers left for the current level. It is set to 1 when a level starts in any mode but
    /// Revive and is decremented after each death, so a revived run keeps the already spent count.
    /// </summary>
    private int mRemainingRevives;

    private LevelColors mLevelColors;
    private LevelProgress mLevelProgress;
    private LevelShape mLevelShape;
    private Narrative mNarrative;
    private InteractionPointNotifier mInteractionPointNotifier;

    private Scene mScene;
    
    /// <summary>
    /// Any of these three flags stops Update from stepping the full scene.
    /// </summary>
    private bool mArePopupsOpen;
    private bool mIsAwaitingUserInteraction;
    private bool mIsPaused;

    public void Pause()
    {
        mIsPaused = true;
    }

    public void Resume()
    {
        mIsPaused = false;
    }
    
    /// <summary>
    /// Must run before OnDestroy, which dereferences the objects and systems fetched here.
    /// </summary>
    public void Init(Scene scene)
    {
        mScene = scene;
        mLevelColors = scene.GetObject<LevelColors>();
        mLevelProgress = scene.GetObject<LevelProgress>();
        mLevelShape = scene.GetObject<LevelShape>();
        mNarrative = scene.GetObject<Narrative>();
        mInteractionPointNotifier = scene.GetObject<InteractionPointNotifier>();

        var jumpSystem = mScene.GetSystem<JumpSystem>();
        jumpSystem.OnJump += OnEntityJumped;
        jumpSystem.OnGrounded += OnEntityGrounded;

        mLevelProgress.OnComplete += OnLevelComplete;

        mLevelTransition.OnTransitionComplete += OnLevelTransitionComplete;

        mInteractionPointNotifier.OnInteractionPointReached += OnInteractionPointReached;
        mInteractionPointNotifier.OnUserInteractionCompleted += OnUserInteractionCompleted;

        RevivePopup.OnReviveResult += OnReviveResult;

        var killSystem = mScene.GetSystem<KillSystem>();
        killSystem.OnPlayerKilled += OnPlayerKilled;
    }

    private void OnDestroy()
    {
        mLevelProgress.OnComplete -= OnLevelComplete;

        mLevelTransition.OnTransitionComplete -= OnLevelTransitionComplete;

        var jumpSystem = mScene.GetSystem<JumpSystem>();
        jumpSystem.OnJump -= OnEntityJumped;
        jumpSystem.OnGrounded -= OnEntityGrounded;

        mInteractionPointNotifier.OnInteractionPointReached -= OnInteractionPointReached;
        mInteractionPointNotifier.OnUserInteractionCompleted -= OnUserInteractionCompleted;

        RevivePopup.OnReviveResult -= OnReviveResult;

        var killSystem = mScene.GetSystem<KillSystem>();
        killSystem.OnPlayerKilled -= OnPlayerKilled;

        PopupManager.Instance.OnPopupOpened -= OnPopupOpened;
        PopupManager.Instance.OnAllPopupsClosed -= OnAllPopupsClosed;
    }

    /// <summary>
    /// New levels first show a pre-level interstitial and start from its callback, while other
    /// modes start at once. The default player position is 1.5π, about 4.712.
    /// </summary>
    public void StartLevel(int levelIndex, LevelMode levelMode, float playerPosition = Mathf.PI * 1.5f)
    {
        InterstitialCallback startLevel = () => StartLevelImpl(levelIndex, levelMode, playerPosition);
        if (levelMode == LevelMode.New)
        {
            InterstitialService.Instance.ShowInterstitial("preLevel", startLevel);
        }
        else
        {
            startLevel();
        }
    }

    /// <summary>
    /// Clears pause and interaction flags left from an earlier run. Only a non-Revive start refills
    /// the single revive and resets entities and progress. A Revive start keeps the progress,
    /// because Revive has already destroyed the entities.
    /// </summary>
    private void StartLevelImpl(int levelIndex, LevelMode levelMode, float playerPosition)
    {
        mIsAwaitingUserInteraction = false;
        mIsPaused = false;
        
        if (levelMode != LevelMode.Revive)
        {
            mRemainingRevives = 1;
            ResetLevel();
        }

        InitializeLevel(levelIndex, playerPosition);
        NotifyLevelStarted(levelMode);
    }

    public void StopLevel()
    {
        // Coroutines are stopped first, so a pending fade, level-complete or death handler cannot
        // act on the entities destroyed below.
        StopAllCoroutines();
        mLevelTransition.StopTransition();
        
        mScene.GetEntityManager().DestroyAllEntities();
        NotifyLevelCancelled();
    }
    
    /// <summary>
    /// Applies the level's colors and shape radius before LevelBuilder creates entities.
    /// </summary>
    private void PrepareLevelShape(int levelIndex)
    {
        var levelInfo = LevelData.Instance.GetLevelInfo(levelIndex);
        SetLevelColors(levelInfo);

        mLevelShape.SetRadius(levelInfo.radius);
    }

    /// <summary>
    /// Popup tracking is hooked here, so it is active as soon as the component exists, before Init.
    /// </summary>
    private void Awake()
    {
        PopupManager.Instance.OnPopupOpened += OnPopupOpened;
        PopupManager.Instance.OnAllPopupsClosed += OnAllPopupsClosed;
    }

    /// <summary>
    /// Waits for a click, then starts the profile's current level as a new level.
    /// </summary>
    private IEnumerator WaitForUserInputAndStartGame()
    {
        yield return StartCoroutine(WaitForUserInput());
        StartLevel(ProfileState.CurrentLevel, LevelMode.New);
    }

    private void InitializeLevel(int levelIndex, float playerPosition)
    {
        // Music comes from the profile's current level definition, cast to an index into the music
        // clip list.
        var music = LevelData.Instance.GetLevelDefinition(ProfileState.CurrentLevel).GetMusic();
        AudioPlayer.Instance.PlayMusic(AudioClips.Instance.Music[(int) music], PlayMode.Looped);
        
        PrepareLevelShape(levelIndex);
        new LevelBuilder(levelIndex, LevelData.Instance, mScene).BuildLevel(playerPosition);
    }

    private void SetLevelColors(LevelInfo levelInfo)
    {
        mLevelColors.SetColors(levelInfo.GetShapeColor(0), levelInfo.GetShapeColor(1), levelInfo.GetShadowColor());
    }

    /// <summary>
    /// Converts degrees to radians and pairs the result with the shape radius, e.g. 90 gives
    /// (1.5708, radius).
    /// </summary>
    private Vector2 PositionFromAngle(float angle)
    {
        return new Vector2(angle * Mathf.Deg2Rad, mLevelShape.Radius);
    }

    /// <summary>
    /// Entities that have a player component get the jump sound and voice, and any other jumping
    /// entity gets the ball jump sound.
    /// </summary>
    private void OnEntityJumped(Entity entity)
    {
        var playerComponent = mScene.GetComponent<PlayerComponent>();
        if (playerComponent.GetComponentIndexOptional(entity).IsValid())
        {
            AudioPlayer.Instance.PlaySound(AudioClips.Instance.Jump);
            AudioPlayer.Instance.PlaySound(AudioClips.Instance.JumpVoice);
        }
        else
        {
            AudioPlayer.Instance.PlaySound(AudioClips.Instance.JumpingBall);
        }
    }

    private void OnEntityGrounded(Entity entity)
    {
        var playerComponent = mScene.GetComponent<PlayerComponent>();
        if (playerComponent.GetComponentIndexOptional(entity).IsValid())
        {
            AudioPlayer.Instance.PlaySound(AudioClips.Instance.Grounding);
        }
    }

    /// <summary>
    /// While a popup is open, the game is paused or an interaction point waits, only the steps
    /// sound system runs. When awaiting interaction, input and the interactive tutorial also run,
    /// so the user can finish the interaction and OnUserInteractionCompleted can clear the flag.
    /// Otherwise the whole scene advances one frame.
    /// </summary>
    private void Update()
    {
        if (mArePopupsOpen || mIsAwaitingUserInteraction || mIsPaused)
        {
            mScene.GetSystem<StepsSoundSystem>().RunFrame();
            if (mIsAwaitingUserInteraction)
            {
                mScene.GetSystem<InputSystem>().RunFrame();
                mScene.GetSystem<InteractiveTutorialSystem>().RunFrame();
            }
        }
        else
        {
            mScene.RunFrame();
        }
    }

    private void OnInteractionPointReached()
    {
        mIsAwaitingUserInteraction = true;
    }

    private void OnUserInteractionCompleted()
    {
        mIsAwaitingUserInteraction = false;
    }

    /// <summary>
    /// Does nothing if there is no player component. Otherwise the first player component's owner
    /// loses its input, movement and hazard components are removed, obstacles fade and the
    /// level-complete sequence starts.
    /// </summary>
    private void OnLevelComplete(int levelIndex)
    {
        var playerComponent = mScene.GetComponent<PlayerComponent>();
        if (playerComponent.GetComponentCount().Id == 0)
        {
            return;
        }

        var playerEntity = playerComponent.GetOwner(new ComponentManager<PlayerComponent>.Index(0));
        var inputComponent = mScene.GetComponent<InputComponent>();
        inputComponent.DestroyComponent(playerEntity);

        StopAllMovement();
        StartCoroutine(FadeObstaclesAway());
        StartCoroutine(HandleLevelComplete());
    }

    private void StopAllMovement()
    {
        DestroyAllComponentsOfType<MovementComponent>();
        DestroyAllComponentsOfType<SpawnerComponent>();
        DestroyAllComponentsOfType<ProjectileSpawnerComponent>();
        DestroyAllComponentsOfType<ProjectileComponent>();
        DestroyAllComponentsOfType<NpcInputComponent>();
        DestroyAllComponentsOfType<EntityLifetimeComponent>();
        DestroyAllComponentsOfType<KillComponent>();
        DestroyAllComponentsOfType<ReappearanceComponent>();
    }

    /// <summary>
    /// Owners are gathered first and destroyed afterwards, so destruction cannot change the count
    /// and indices that the loop reads while it walks the components.
    /// </summary>
    private void DestroyAllComponentsOfType<T>() where T : ComponentManager<T>
    {
        var entitiesToDestroy = new List<Entity>();
        var component = mScene.GetComponent<T>();
        for (var i = new ComponentManager<T>.Index(0); i < component.GetComponentCount(); ++i)
        {
            entitiesToDestroy.Add(component.GetOwner(i));
        }

        foreach (var entity in entitiesToDestroy)
        {
            component.DestroyComponent(entity);
        }
    }

    /// <summary>
    /// Collects, once at the start, every sprite renderer under any positioned entity that is not
    /// the player, child objects included.
    /// </summary>
    private IEnumerator FadeObstaclesAway()
    {
        var spritesToFade = new List<SpriteRenderer>();

        var playerComponent = mScene.GetComponent<PlayerComponent>();
        var positionComponent = mScene.GetComponent<PositionComponent>();
        for (var i = new ComponentManager<PositionComponent>.Index(0); i < positionComponent.GetComponentCount(); ++i)
        {
            var entity = positionComponent.GetOwner(i);
            if (!playerComponent.GetComponentIndexOptional(entity).IsValid())
            {
                var transform = positionComponent.mTransforms[i.Id];
                foreach (var spriteRenderer in transform.GetComponentsInChildren<SpriteRenderer>())
                {
                    spritesToFade.Add(spriteRenderer);
                }
            }
        }

        // Alpha falls by the frame time each frame and is clamped at 0, so the fade lasts about
        // one second. At 60 frames per second it drops about 0.0167 per frame and reaches 0 after
        // about 60 frames.
        var alpha = 1f;
        while (alpha > 0f)
        {
            alpha = Mathf.Max(0f, alpha - Time.deltaTime);
            foreach (var spriteRenderer in spritesToFade)
            {
                var color = spriteRenderer.color;
                color.a = alpha;
                spriteRenderer.color = color;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Waits one second, about as long as the fade, then runs the transition unless this is the
    /// last level. With 20 levels, CurrentLevel 18 transitions and 19 goes to the game-completed
    /// flow.
    /// </summary>
    private IEnumerator HandleLevelComplete()
    {
        yield return new WaitForSeconds(1f);

        if (ProfileState.CurrentLevel < LevelData.Instance.LevelCount - 1)
        {
            mLevelTransition.RunTransition(mScene);
        }
        else
        {
            yield return StartCoroutine(HandleGameCompleted());
        }
    }

    /// <summary>
    /// Fires when the transition started by HandleLevelComplete ends. It advances the current level
    /// with modulo wrapping, e.g. 4 of 20 becomes 5, then raises OnLevelSuccessful.
    /// </summary>
    private void OnLevelTransitionComplete()
    {
        ProfileState.CurrentLevel = (ProfileState.CurrentLevel + 1) % LevelData.Instance.LevelCount;
        NotifyLevelSuccessful();
    }

    /// <summary>
    /// Shows the end message and waits for a click plus one more frame. Then it clears the level,
    /// raises OnGameOver and records the level count as BestLevel.
    /// </summary>
    private IEnumerator HandleGameCompleted()
    {
        mNarrative.SetContents(NarrativeIcon.None, "New Levels Coming Soon!", string.Empty);
        yield return StartCoroutine(WaitForUserInput());
        yield return new WaitForEndOfFrame();
        ResetLevel();
        NotifyGameOver();
        ProfileState.BestLevel = LevelData.Instance.LevelCount;
    }

    /// <summary>
    /// Assumes a player exists and reads the x of the first player's position, the same value
    /// StartLevel accepts as playerPosition.
    /// </summary>
    private float GetLastPlayerPosition()
    {
        var playerComponent = mScene.GetComponent<PlayerComponent>();
        var playerEntity = playerComponent.GetOwner(new ComponentManager<PlayerComponent>.Index(0));
        var positionComponent = mScene.GetComponent<PositionComponent>();
        var playerPositionIndex = positionComponent.GetComponentIndex(playerEntity);
        return positionComponent.mPositions[playerPositionIndex.Id].x;
    }

    /// <summary>
    /// Removes kill, reappearance, spawner and projectile spawner components, so nothing more can
    /// hurt the player or spawn. It also takes input and line filling away from the dead player.
    /// </summary>
    private void OnPlayerKilled(PlayerDeathInfo playerDeathInfo)
    {
        DestroyAllComponentsOfType<KillComponent>();
        DestroyAllComponentsOfType<ReappearanceComponent>();
        DestroyAllComponentsOfType<ProjectileSpawnerComponent>();
        DestroyAllComponentsOfType<SpawnerComponent>();

        var inputComponent = mScene.GetComponent<InputComponent>();
        var lineFillerComponent = mScene.GetComponent<LineFillerComponent>();
        inputComponent.DestroyComponent(playerDeathInfo.playerEntity);
        lineFillerComponent.DestroyComponent(playerDeathInfo.playerEntity);

        var movementComponent = mScene.GetComponent<MovementComponent>();
        var movementIndex = movementComponent.GetComponentIndex(playerDeathInfo.playerEntity);
        movementComponent.mPerimeterVelocities[movementIndex.Id] = 0f;

        var physicsComponent = mScene.GetComponent<PhysicsComponent>();
        var physicsComponentIndex = physicsComponent.GetComponentIndex(playerDeathInfo.playerEntity);
        // Keeps upward speed but cancels a fall, e.g. -3 becomes 0 and 2 stays 2.
        physicsComponent.mVerticalVelocities[physicsComponentIndex.Id] =
            Mathf.Max(physicsComponent.mVerticalVelocities[physicsComponentIndex.Id], 0);

        if (Settings.IsVibrationEnabled)
        {
            Handheld.Vibrate();
        }

        AudioPlayer.Instance.PlayMusic(AudioClips.Instance.DeathMusic, PlayMode.Looped);

        AudioPlayer.Instance.PlaySound(AudioClips.Instance.Death);
        AudioPlayer.Instance.PlaySound(AudioClips.Instance.DeathVoice);
        
        // The rest of the death flow waits for the death animation to report completion.
        AnimationCompletionEvent.OnAnimationComplete += OnAnimationComplete;
    }

    private void OnAnimationComplete()
    {
        // Unsubscribing first makes this handler run once per death.
        AnimationCompletionEvent.OnAnimationComplete -= OnAnimationComplete;
        StartCoroutine(HandlePlayerKilled());
    }

    private IEnumerator HandlePlayerKilled()
    {
        // After a 0.1 s pause, all remaining movement stops before the revive decision.
        yield return new WaitForSeconds(0.1f);
        StopAllMovement();

        // Reports the revive state for this death, then opens the revive popup if a revive is
        // possible or fails the level otherwise.
        ReviveEventDispatcher.NotifyRevivePointReached(DetermineReviveState());
        if (CanRevive())
        {
            PopupManager.Instance.OpenPopup(Popup.Revive);
        }
        else
        {
            NotifyLevelFailed();
        }

        // Decremented after every death, whether or not a revive was offered, so only a new
        // non-Revive start brings the revive back.
        mRemainingRevives--;
    }

    /// <summary>
    /// Handles the static revive popup result. Stop fails the level, Revive restarts it and other
    /// values are ignored.
    /// </summary>
    private void OnReviveResult(ReviveResult reviveResult)
    {
        switch (reviveResult)
        {
            case ReviveResult.Stop:
                NotifyLevelFailed();
                break;

            case ReviveResult.Revive:
                Revive();
                break;
        }
    }

    /// <summary>
    /// The player position must be read before all entities are destroyed.
    /// </summary>
    private void Revive()
    {
        var lastPlayerPosition = GetLastPlayerPosition();
        mScene.GetEntityManager().DestroyAllEntities();

        StartLevel(ProfileState.CurrentLevel, LevelMode.Revive, lastPlayerPosition);
    }

    /// <summary>
    /// Returns the first failing condition in the same order CanRevive checks them: score, revives
    /// left, then RvService availability.
    /// </summary>
    private ReviveState DetermineReviveState()
    {
        if (!HasMinimumScoreForRevive())
        {
            return ReviveState.NotOffered;
        }

        if (mRemainingRevives == 0)
        {
            return ReviveState.AlreadyUsed;
        }
        
        if (!RvService.Instance.IsRvAvailable())
        {
            return ReviveState.RvNotAvailable;
        }

        return ReviveState.Offered;
    }

    private bool CanRevive()
    {
        return HasMinimumScoreForRevive() && mRemainingRevives > 0 && RvService.Instance.IsRvAvailable();
    }

    /// <summary>
    /// Difficult levels lower the required fill by 0.1, e.g. a threshold of 0.5 becomes 0.4, so a
    /// fill of 0.45 then qualifies.
    /// </summary>
    private bool HasMinimumScoreForRevive()
    {
        var minimumScoreForRevive = ReviveConfig.GetMinimumScoreForRevive();
        if (LevelData.Instance.GetDifficultyForLevel(ProfileState.CurrentLevel) == Difficulty.Difficult)
        {
            minimumScoreForRevive -= 0.1f;
        }

        return mLevelProgress.TotalFillPercentage >= minimumScoreForRevive;
    }

    /// <summary>
    /// Polls once per frame until a click is detected.
    /// </summary>
    private IEnumerator WaitForUserInput()
    {
        while (!InputManager.Instance.IsClick())
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Destroys all entities and resets level progress. New starts, failure and game completion all
    /// use it.
    /// </summary>
    private void ResetLevel()
    {
        mScene.GetEntityManager().DestroyAllEntities();
        mScene.GetObject<LevelProgress>().Reset();
    }

    private void OnPopupOpened()
    {
        mArePopupsOpen = true;
    }

    private void OnAllPopupsClosed()
    {
        mArePopupsOpen = false;
    }

    /// <summary>
    /// Events are null when they have no subscribers, hence the checks in these notifiers.
    /// </summary>
    private void NotifyLevelStarted(LevelMode levelMode)
    {
        if (OnLevelStarted != null)
        {
            OnLevelStarted(levelMode);
        }
    }

    private void NotifyGameOver()
    {
        if (OnGameOver != null)
        {
            OnGameOver();
        }
    }

    private void NotifyLevelSuccessful()
    {
        if (OnLevelSuccessful != null)
        {
            OnLevelSuccessful();
        }
    }

    /// <summary>
    /// The level is cleared before listeners hear of the failure.
    /// </summary>
    private void NotifyLevelFailed()
    {
        ResetLevel();
        
        if (OnLevelFailed != null)
        {
            OnLevelFailed();
        }
    }
    
    /// <summary>
    /// Clears the interaction wait so a pending interaction point does not outlive the cancelled
    /// level.
    /// </summary>
    private void NotifyLevelCancelled()
    {
        mIsAwaitingUserInteraction = false;
        
        if (OnGameCancelled != null)
        {
            OnGameCancelled();
        }
    }

    public Scene Scene => mScene;
}

/*
 * Creates the game's objects and components in code and fills their serialized fields by
 * reflection with Set. Each button and toggle it wires is recorded as a Binding that the host can
 * look up and fire. Build fills the public properties and Bindings; prefabs come first because
 * every factory receives them. The popup manager and audio player are created before AppInit, and
 * AppInit's fields are set last, once everything they point at exists. NewObject and NewUi create
 * every object, parent it and set its active state, and UI objects stretch to fill their parent.
 * The tutorial popup repeats a small world, factory, script, level view and cameras for each page.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of loading the game's scene: creates every object the game's serialized
/// fields point at, sets those fields, and wires each button and toggle to its handler.
/// </summary>
public class SceneBuilder
{
    /// <summary>
    /// objectName is the name of the handler's GameObject, not the control's. invoke fires onClick
    /// for a button and ignores its argument; for a toggle it sets isOn.
    /// </summary>
    public class Binding
    {
        public string objectName;
        public string method;
        public Selectable control;
        public Action<bool> invoke;
    }

    /// <summary>
    /// The time passed to the Death parameter event on the player's Animator.
    /// </summary>
    private const float DEATH_CLIP_SECONDS = 1f;
    /// <summary>
    /// Must not exceed the three script types listed in BuildTutorialPopup, which the loop indexes
    /// by page.
    /// </summary>
    private const int TUTORIAL_PAGE_COUNT = 3;
    /// <summary>
    /// The layer given to each tutorial page's world object.
    /// </summary>
    private const int TUTORIAL_LAYER = 8;

    /// <summary>
    /// Bindings are kept in creation order, which is the order Click searches them in.
    /// </summary>
    private List<Binding> mBindings = new List<Binding>();
    private Transform mCanvasTransform;
    private Canvas mCanvas;
    private GameObject mPlayerPrefab;
    private GameObject[] mElementPrefabs;
    private GameObject mIndicatorPrefab;

    public List<Binding> Bindings
    {
        get { return mBindings; }
    }

    public GameRunController GameRunController { get; private set; }
    public TitleScreen TitleScreen { get; private set; }
    public PostGameRunScreen PostGameRunScreen { get; private set; }
    public GameRunView GameRunView { get; private set; }
    public NarrativeView NarrativeView { get; private set; }
    public PopupManager PopupManager { get; private set; }
    public Text TutorialLabel { get; private set; }
    /// <summary>
    /// Order is music, sound, aux, matching the three AudioPlayer fields and the indices PrintState
    /// reads.
    /// </summary>
    public AudioSource[] AudioSources { get; private set; }
    /// <summary>
    /// Kept in the order of the Popup enum, because the host indexes this array with (int)Popup
    /// values and treats the last active entry as the top popup.
    /// </summary>
    public GameObject[] Popups { get; private set; }
    public LevelView LevelView { get; private set; }

    /// <summary>
    /// Objects are created in the order their Awake must run: the popup manager and the audio
    /// player first, then AppInit, which sets up the SDK, services and the game's scene.
    /// </summary>
    public void Build()
    {
        var camera = NewObject("Main Camera", null);
        // The camera is tagged MainCamera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var canvasObject = NewUi("Canvas", null);
        mCanvas = canvasObject.AddComponent<Canvas>();
        mCanvasTransform = canvasObject.transform;
        var canvasRect = (RectTransform)mCanvasTransform;
        // The canvas is sized to the full screen.
        canvasRect.sizeDelta = new Vector2(Screen.width, Screen.height);

        // Must come before BuildFactory, which hands the prefabs to each factory.
        BuildPrefabs();

        PopupManager = NewUi("PopupManager", mCanvasTransform).AddComponent<PopupManager>();
        var audioPlayer = NewObject("AudioPlayer", null).AddComponent<AudioPlayer>();
        // The three sources are children of the AudioPlayer and are assigned to its fields in the
        // same order.
        AudioSources = new[]
        {
            NewObject("MusicSource", audioPlayer.transform).AddComponent<AudioSource>(),
            NewObject("SoundSource", audioPlayer.transform).AddComponent<AudioSource>(),
            NewObject("AuxSoundSource", audioPlayer.transform).AddComponent<AudioSource>(),
        };
        Set(audioPlayer, "mMusicSource", AudioSources[0]);
        Set(audioPlayer, "mSoundSource", AudioSources[1]);
        Set(audioPlayer, "mAuxSoundSource", AudioSources[2]);

        // AppInit is created here, but its fields are set only at the end of Build.
        var appInit = NewObject("AppInit", null).AddComponent<AppInit>();

        var world = NewObject("World", null).transform;
        var middleArea = (RectTransform)NewUi("MiddleArea", mCanvasTransform).transform;
        // The middle area spans the full width and the central 60% of the height, from 0.2 to 0.8.
        middleArea.anchorMin = new Vector2(0f, 0.2f);
        middleArea.anchorMax = new Vector2(1f, 0.8f);

        var levelTransition = NewObject("LevelTransition", null).AddComponent<LevelTransition>();
        GameRunController = NewObject("GameRunController", null).AddComponent<GameRunController>();
        Set(GameRunController, "mLevelTransition", levelTransition);

        // The main factory gets a default Jump; the tutorial pages get a tuned one.
        var factory = BuildFactory(world, new Jump());
        var offscreenTextureManager = NewObject("OffscreenTextureManager", null).AddComponent<OffscreenTextureManager>();
        var levelShapeMesh = NewObject("LevelShapeMesh", world).AddComponent<MeshRenderer>();
        levelShapeMesh.material = new Material();
        Set(offscreenTextureManager, "mLevelShapeMesh", levelShapeMesh);
        LevelView = BuildLevelView(world);

        // The title screen starts inactive. Its play button is bound with TitleScreen as its
        // object name.
        TitleScreen = NewUi("TitleScreen", mCanvasTransform, false).AddComponent<TitleScreen>();
        AddText("Title", TitleScreen.transform, "Tap Play to run");
        Bind(NewUi("PlayButton", TitleScreen.transform), TitleScreen, "OnPlayClicked");

        var hudView = NewUi("HudView", mCanvasTransform).AddComponent<HudView>();
        var menuButton = NewUi("MenuButton", hudView.transform);
        // The menu button's image and its click handler sit on the same object.
        Set(hudView, "mMenuButtonImage", menuButton.AddComponent<Image>());
        Bind(menuButton, hudView, "OnMenuButtonClicked");

        GameRunView = NewUi("GameRunView", mCanvasTransform).AddComponent<GameRunView>();
        var currentLevelImage = NewUi("CurrentLevelImage", GameRunView.transform).AddComponent<Image>();
        Set(GameRunView, "mProgressText", AddText("ProgressText", GameRunView.transform, string.Empty));
        // The helper text is size 60 and reads "100%". PrintState leaves it out of the text list
        // by name.
        var helperText = AddText("ProgressHelperText", GameRunView.transform, "100%");
        helperText.fontSize = 60;
        Set(GameRunView, "mProgressHelperText", helperText);
        Set(GameRunView, "mCanvas", mCanvas);
        Set(GameRunView, "mCurrentLevelImage", currentLevelImage);
        Set(GameRunView, "mCurrentLevelText", AddText("CurrentLevelText", currentLevelImage.transform, string.Empty));
        Set(GameRunView, "mWorld", world);

        NarrativeView = BuildNarrativeView();
        PostGameRunScreen = BuildPostGameRunScreen(factory);

        TutorialLabel = AddText("TutorialLabel", mCanvasTransform, string.Empty);
        var tapAnimation = NewUi("TapAnimation", mCanvasTransform);
        tapAnimation.AddComponent<Animator>();

        var backButtonHandler = NewObject("BackButtonHandler", null).AddComponent<BackButtonHandler>();
        var analyticsController = NewObject("AnalyticsController", null).AddComponent<AnalyticsController>();
        Set(analyticsController, "mBackButtonHandler", backButtonHandler);
        NewObject("FpsReporter", null).AddComponent<FpsReporter>();

        BuildPopups();

        // Every object AppInit points at exists by now, so its fields are filled in one block.
        Set(appInit, "mMiddleArea", middleArea);
        Set(appInit, "mWorld", world);
        Set(appInit, "mAudioClips", BuildAudioClips());
        Set(appInit, "mGameRunController", GameRunController);
        Set(appInit, "mFactory", factory);
        Set(appInit, "mOffscreenTextureManager", offscreenTextureManager);
        Set(appInit, "mTitleScreen", TitleScreen);
        Set(appInit, "mPostGameRunScreen", PostGameRunScreen);
        Set(appInit, "mHudView", hudView);
        Set(appInit, "mGameRunView", GameRunView);
        Set(appInit, "mLevelView", LevelView);
        Set(appInit, "mNarrativeView", NarrativeView);
        Set(appInit, "mLevelTransition", levelTransition);
        Set(appInit, "mTutorialLabel", TutorialLabel);
        Set(appInit, "mTapAnimation", tapAnimation);
        Set(appInit, "mBackButtonHandler", backButtonHandler);
        Set(appInit, "mAnalyticsController", analyticsController);
    }

    private void BuildPrefabs()
    {
        mPlayerPrefab = NewObject("Player", null);
        // The player collides through a circle of radius 0.5.
        mPlayerPrefab.AddComponent<CircleCollider2D>().radius = 0.5f;
        mPlayerPrefab.AddComponent<Collision>();
        // This child carries the Animator, the sprite and the AnimationCompletionNotifier.
        var body = NewObject("AnimationCompletionNotifier", mPlayerPrefab.transform);
        body.AddComponent<SpriteRenderer>();
        var animator = body.AddComponent<Animator>();
        // The death clips end with an event that resumes the run.
        animator.AddParameterEvent("Death", DEATH_CLIP_SECONDS, "OnAnimationComplete");
        // The notifier sits on the same object as the Animator whose Death event names
        // OnAnimationComplete.
        body.AddComponent<AnimationCompletionNotifier>();
        NewObject("DirtTrail", mPlayerPrefab.transform).AddComponent<ParticleSystem>();
        // The player and every other prefab are marked as assets.
        EngineLoop.MarkAsAsset(mPlayerPrefab);

        // Seven element prefabs. This array order is the order the Factory receives as
        // mElementPrefabs.
        string[] elementNames = { "Triangle", "Circle", "Rectangle", "Cannon", "Projectile", "PerimeterCannon", "Rebound" };
        mElementPrefabs = new GameObject[elementNames.Length];
        for (int i = 0; i < elementNames.Length; i++)
        {
            var element = NewObject(elementNames[i], null);
            element.AddComponent<SpriteRenderer>();
            // Rectangle gets a 1×1 box and the others a circle of radius 0.5, so every element
            // spans one unit.
            if (elementNames[i] == "Rectangle")
            {
                element.AddComponent<BoxCollider2D>().size = Vector2.one;
            }
            else
            {
                element.AddComponent<CircleCollider2D>().radius = 0.5f;
            }

            element.AddComponent<Collision>();
            EngineLoop.MarkAsAsset(element);
            mElementPrefabs[i] = element;
        }

        // The indicator prefab has only a sprite and no collider or Collision.
        mIndicatorPrefab = NewObject("Indicator", null);
        mIndicatorPrefab.AddComponent<SpriteRenderer>();
        EngineLoop.MarkAsAsset(mIndicatorPrefab);
    }

    private Factory BuildFactory(Transform world, Jump tutorialJump)
    {
        // The factory is placed under the world's parent. The main World has no parent, so its
        // factory is a root object; a tutorial factory sits under its page.
        var factory = NewObject("Factory", world.parent).AddComponent<Factory>();
        Set(factory, "mWorld", world);
        Set(factory, "mPlayerPrefabs", new[] { mPlayerPrefab });
        Set(factory, "mElementPrefabs", mElementPrefabs);
        Set(factory, "mIndicatorPrefab", mIndicatorPrefab);
        Set(factory, "mTutorialJump", tutorialJump);
        return factory;
    }

    private LevelView BuildLevelView(Transform parent)
    {
        var levelView = NewObject("LevelView", parent).AddComponent<LevelView>();
        Set(levelView, "mCamera", NewObject("LevelShapeCamera", levelView.transform).AddComponent<Camera>());
        Set(levelView, "mShape", NewUi("Shape", levelView.transform).AddComponent<Image>());
        Set(levelView, "mLine", NewUi("Line", levelView.transform).AddComponent<Image>());
        Set(levelView, "mShadow", NewUi("Shadow", levelView.transform).AddComponent<Image>());
        // The arc template starts inactive, so AppendWorld's "Arc" count skips it unless it is
        // activated.
        Set(levelView, "mArcTemplate", NewUi("Arc", levelView.transform, false).AddComponent<Image>());
        return levelView;
    }

    private NarrativeView BuildNarrativeView()
    {
        var narrativeView = NewUi("NarrativeView", mCanvasTransform).AddComponent<NarrativeView>();
        var icons = ScriptableObject.CreateInstance<NarrativeIcons>();
        // The narrative icons hold two empty sprites.
        icons.Sprites = new[] { new Sprite(), new Sprite() };
        // Reads the GameRunController property, so it needs the controller created earlier in
        // Build.
        Set(narrativeView, "mGameController", GameRunController);
        Set(narrativeView, "mNarrativeIcons", icons);
        Set(narrativeView, "mIcon", NewUi("Icon", narrativeView.transform).AddComponent<Image>());
        Set(narrativeView, "mText", AddText("Text", narrativeView.transform, string.Empty));
        Set(narrativeView, "mSubtext", AddText("Subtext", narrativeView.transform, string.Empty));
        // The bubble particles start inactive.
        Set(narrativeView, "mBubbleParticles", NewUi("BubbleParticles", narrativeView.transform, false));
        return narrativeView;
    }

    private PostGameRunScreen BuildPostGameRunScreen(Factory factory)
    {
        // The screen starts inactive, and mPostGameRunObject is set to its own GameObject.
        var screenObject = NewUi("PostGameRunScreen", mCanvasTransform, false);
        var screen = screenObject.AddComponent<PostGameRunScreen>();
        Transform parent = screenObject.transform;
        var circle = NewUi("Circle", parent).AddComponent<Image>();
        var circleRect = (RectTransform)circle.transform;
        // The circle covers the middle half of the width and 30% of the height.
        circleRect.anchorMin = new Vector2(0.25f, 0.35f);
        circleRect.anchorMax = new Vector2(0.75f, 0.65f);
        var startLevelButton = NewUi("StartLevelButton", parent);

        Set(screen, "mPostGameRunObject", screenObject);
        Set(screen, "mCurrentLevel", AddText("CurrentLevel", parent, string.Empty));
        Set(screen, "mLevelNarrative", AddText("LevelNarrative", parent, string.Empty));
        Set(screen, "mLevelMap", NewUi("LevelMap", parent).AddComponent<Image>());
        Set(screen, "mCircle", circle);
        // Next and Retry are children of StartLevelButton; PrintState reads whether Next is
        // enabled.
        Set(screen, "mNext", NewUi("Next", startLevelButton.transform).AddComponent<Image>());
        Set(screen, "mRetry", NewUi("Retry", startLevelButton.transform).AddComponent<Image>());
        // Bind returns the Button component, so the field receives the button itself.
        Set(screen, "mNoAdsButton", Bind(NewUi("NoAdsButton", parent), screen, "OnNoAdsButtonClicked"));
        Set(screen, "mBubbles", NewUi("Bubbles", parent, false));
        Set(screen, "mRays", NewUi("Rays", parent, false));
        Set(screen, "mStartLevelButton", startLevelButton);
        Set(screen, "mDifficultTag", AddText("DifficultTag", parent, "Difficult"));
        Set(screen, "mCanvas", mCanvas);
        // A one-entry array. The name ends in ComingSoon, which is what PrintState's tip line
        // matches.
        Set(screen, "mComingSoon", new[] { NewUi("SkinComingSoon", parent).AddComponent<Image>() });
        Set(screen, "mFactory", factory);

        Bind(startLevelButton, screen, "OnStartLevelClicked");
        Bind(NewUi("ShareButton", parent), screen, "OnShareButtonClicked");
        Bind(NewUi("SocialButton", parent), screen, "OnSocialButtonClicked");
        Bind(NewUi("SkinButton", parent), screen, "OnSkinButtonClicked");
        Bind(NewUi("RateUsButton", parent), screen, "OnRateUsButtonClicked");
        Bind(NewUi("LevelSelectButton", parent), screen, "OnLevelSelectButtonClick");
        return screen;
    }

    /// <summary>
    /// The popups, in the order of the Popup enum.
    /// </summary>
    private void BuildPopups()
    {
        // The mask is created active, before the popups, and is handed to the PopupManager along
        // with them.
        var mask = NewUi("PopupMask", mCanvasTransform).AddComponent<Image>();

        // The menu starts inactive. Its three toggles start on, because BindToggle sets isOn
        // before wiring.
        var menu = NewUi("MenuPopup", mCanvasTransform, false).AddComponent<MenuPopup>();
        Transform menuParent = menu.transform;
        Bind(NewUi("CloseButton", menuParent), menu, "OnCloseButtonClicked");
        Set(menu, "mSoundToggle", BindToggle(NewUi("SoundToggle", menuParent), menu, "OnSoundToggle"));
        Set(menu, "mMusicToggle", BindToggle(NewUi("MusicToggle", menuParent), menu, "OnMusicToggle"));
        Set(menu, "mVibrationToggle", BindToggle(NewUi("VibrationToggle", menuParent), menu, "OnVibrationToggle"));
        Bind(NewUi("TutorialButton", menuParent), menu, "OnTutorialButtonClicked");
        Set(menu, "mNoAdsButton", Bind(NewUi("NoAdsButton", menuParent), menu, "OnNoAdsClicked"));
        Bind(NewUi("RateUsButton", menuParent), menu, "OnRateUsClicked");
        Set(menu, "mRestorePurchasesButton", Bind(NewUi("RestorePurchasesButton", menuParent), menu, "OnRestorePurchasesClicked"));
        Bind(NewUi("CreditsButton", menuParent), menu, "OnCreditsClicked");
        Bind(NewUi("TermsOfUseButton", menuParent), menu, "OnTermsOfUseButtonClicked");
        Bind(NewUi("PrivacyPolicyButton", menuParent), menu, "OnPrivacyPolicyButtonClicked");
        Set(menu, "mGpgsLoginButton", Bind(NewUi("LoginButton", menuParent), menu, "OnGpgsLoginButtonClicked"));
        Set(menu, "mGpgsLogoutButton", Bind(NewUi("LogoutButton", menuParent), menu, "OnGpgsLogoutButtonClicked"));

        const string CLOSE = "OnCloseButtonClicked";
        // Order matters: the host reads Tutorial by its enum index and takes the last active entry
        // as the top popup.
        Popups = new[]
        {
            menu.gameObject, BuildTutorialPopup(),
            BuildPopup<CreditsPopup>("Credits", "CloseButton", CLOSE),
            BuildPopup<NoInternetPopup>("No internet connection", "CloseButton", CLOSE),
            BuildPopup<RateUsPopup>("Enjoying the game? Rate us!", "CloseButton", CLOSE,
                                    "YesButton", "OnYesButtonClicked", "LaterButton", "OnLaterButtonClicked"),
            BuildPopup<RevivePopup>("Watch a video to revive?", "ReviveButton", "OnReviveButtonClicked",
                                    "NoThanksButton", "OnNoThanksButtonClicked"),
            BuildPopup<LevelSelector>("Play this level again", "RestartButton", "RestartLevel"),
            BuildPopup<RestorePopup>("Purchases restored", "CloseButton", CLOSE),
        };
        Set(PopupManager, "mMask", mask);
        Set(PopupManager, "mPopups", Popups);
    }

    /// <summary>
    /// A popup of one text, with its buttons given as pairs of name and handler.
    /// </summary>
    private GameObject BuildPopup<T>(string text, params string[] buttons) where T : MonoBehaviour
    {
        // The popup object is named after its type, for example "RevivePopup", and Click uses that
        // name. It starts inactive.
        var popup = NewUi(typeof(T).Name, mCanvasTransform, false).AddComponent<T>();
        AddText("Text", popup.transform, text);
        // buttons must hold name and handler pairs; an odd count makes buttons[i + 1] go out of
        // range.
        for (int i = 0; i < buttons.Length; i += 2)
        {
            Bind(NewUi(buttons[i], popup.transform), popup, buttons[i + 1]);
        }

        return popup.gameObject;
    }

    /// <summary>
    /// Three pages in a paging scroll, each its own small scene replaying one tutorial script.
    /// </summary>
    private GameObject BuildTutorialPopup()
    {
        var popup = NewUi("TutorialPopup", mCanvasTransform, false);
        // The close button's handler is on PopupManager, so "click PopupManager ClosePopup"
        // reaches it.
        Bind(NewUi("CloseButton", popup.transform), PopupManager, "ClosePopup");

        var scrollObject = NewUi("PagingScroll", popup.transform);
        var scrollTransform = (RectTransform)scrollObject.transform;
        scrollTransform.anchorMin = new Vector2(0.1f, 0.2f);
        scrollTransform.anchorMax = new Vector2(0.9f, 0.8f);
        // A left pivot anchors the scroll at its left edge.
        scrollTransform.pivot = new Vector2(0f, 0.5f);
        var content = (RectTransform)NewUi("Content", scrollObject.transform).transform;
        content.anchorMin = Vector2.zero;
        // The content starts with zero width at the left edge and full height; each page is
        // created under it.
        content.anchorMax = new Vector2(0f, 1f);
        content.pivot = new Vector2(0f, 0.5f);
        scrollObject.AddComponent<ScrollRect>().content = content;

        // One Jump instance is shared by all three tutorial factories.
        var tutorialJump = new Jump
        {
            timeToApex = 0.25f,
            timeToGround = 0.25f,
            maxHeight = 0.25f,
            jumpSpeedIncreaseFactor = 1f,
            jumpDelayInterval = 0.1f,
            terminationVelocity = 10f,
        };
        var scripts = new Type[] { typeof(TutorialScript1), typeof(TutorialScript2), typeof(TutorialScript3) };
        for (int i = 0; i < TUTORIAL_PAGE_COUNT; i++)
        {
            var page = NewUi("TutorialController", content);
            var pageWorld = NewObject("TutorialWorld", page.transform);
            // Each page's world object gets the tutorial layer.
            pageWorld.layer = TUTORIAL_LAYER;
            // Each page gets its own factory over its own world, parented under the page.
            var factory = BuildFactory(pageWorld.transform, tutorialJump);
            // AddComponent(Type) returns a Component, so it is cast to TutorialScript to set its
            // factory.
            var script = (TutorialScript)NewObject(scripts[i].Name, page.transform).AddComponent(scripts[i]);
            Set(script, "mFactory", factory);

            var controller = page.AddComponent<TutorialController>();
            var levelShapeMesh = NewObject("LevelShapeMesh", page.transform).AddComponent<MeshRenderer>();
            levelShapeMesh.material = new Material();
            Set(controller, "mTutorialScript", script);
            Set(controller, "mLevelView", BuildLevelView(page.transform));
            Set(controller, "mLevelShapeCamera", NewObject("LevelShapeCamera", page.transform).AddComponent<Camera>());
            Set(controller, "mElementsCamera", NewObject("ElementsCamera", page.transform).AddComponent<Camera>());
            Set(controller, "mLevelShapeMesh", levelShapeMesh);
            Set(controller, "mTargetImage", NewUi("TargetImage", page.transform).AddComponent<RawImage>());
            Set(controller, "mCanvas", mCanvas);
        }

        // PagingScroll is added after the pages exist under the content.
        scrollObject.AddComponent<PagingScroll>();
        return popup;
    }

    private AudioClips BuildAudioClips()
    {
        var clips = ScriptableObject.CreateInstance<AudioClips>();
        // Music holds three clips, and Steps is a single clip rather than an array.
        clips.Music = new[] { Clip("Music.Standard"), Clip("Music.Slow"), Clip("Music.Fast") };
        clips.WinMusic = new[] { Clip("WinMusic") };
        clips.DeathMusic = new[] { Clip("DeathMusic") };
        clips.Jump = new[] { Clip("Jump") };
        clips.Grounding = new[] { Clip("Grounding") };
        clips.Death = new[] { Clip("Death") };
        clips.JumpVoice = new[] { Clip("JumpVoice") };
        clips.DeathVoice = new[] { Clip("DeathVoice") };
        clips.Steps = Clip("Steps");
        clips.LevelWin = new[] { Clip("LevelWin") };
        clips.JumpingBall = new[] { Clip("JumpingBall") };
        clips.CannonShot = new[] { Clip("CannonShot") };
        clips.LevelUp = new[] { Clip("LevelUp") };
        clips.ButtonPress = new[] { Clip("ButtonPress") };
        return clips;
    }

    private static AudioClip Clip(string name)
    {
        // Each clip is one sample on one channel at 44100 Hz, not streamed.
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    private Button Bind(GameObject buttonObject, MonoBehaviour target, string method)
    {
        var button = buttonObject.AddComponent<Button>();
        // Only public instance methods are looked up. The lookup happens once here, and the call
        // happens when the button fires.
        MethodInfo handler = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
        button.onClick.AddListener(() => handler.Invoke(target, null));
        mBindings.Add(new Binding
        {
            objectName = target.gameObject.name,
            method = method,
            control = button,
            invoke = value => button.onClick.Invoke(),
        });
        return button;
    }

    private Toggle BindToggle(GameObject toggleObject, MonoBehaviour target, string method)
    {
        var toggle = toggleObject.AddComponent<Toggle>();
        // isOn is set before the listener is added, so this first value does not reach the
        // handler.
        toggle.isOn = true;
        MethodInfo handler = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
        // The handler receives the new value as its only argument.
        toggle.onValueChanged.AddListener(value => handler.Invoke(target, new object[] { value }));
        mBindings.Add(new Binding
        {
            objectName = target.gameObject.name,
            method = method,
            control = toggle,
            invoke = value => toggle.isOn = value,
        });
        return toggle;
    }

    private static Text AddText(string name, Transform parent, string text)
    {
        var textComponent = NewUi(name, parent).AddComponent<Text>();
        textComponent.text = text;
        return textComponent;
    }

    private static GameObject NewObject(string name, Transform parent, bool isActive = true)
    {
        return Place(new GameObject(name), parent, isActive);
    }

    private static GameObject NewUi(string name, Transform parent, bool isActive = true)
    {
        // Anchors from 0 to 1 with a zero sizeDelta make the object fill its parent exactly.
        var gameObject = new GameObject(name, typeof(RectTransform));
        var rect = (RectTransform)gameObject.transform;
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
        return Place(gameObject, parent, isActive);
    }

    private static GameObject Place(GameObject gameObject, Transform parent, bool isActive)
    {
        if (parent != null)
        {
            // worldPositionStays false keeps the local anchors and size set in NewUi.
            gameObject.transform.SetParent(parent, false);
        }

        // The active state is applied after parenting; objects built with false stay inactive
        // until game code shows them.
        gameObject.SetActive(isActive);
        return gameObject;
    }

    /// <summary>
    /// Sets a serialized field, as the scene file does, whatever its access.
    /// </summary>
    private static void Set(object target, string fieldName, object value)
    {
        // Walks up the base types because GetField with NonPublic does not return private fields
        // declared in a base class.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
        }

        // An unknown field name throws MissingFieldException with the type and field name,
        // stopping Build.
        throw new MissingFieldException(target.GetType().Name, fieldName);
    }
}

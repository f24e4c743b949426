/*
 * Hosts a self-contained scene that plays a tutorial animation inside a UI RawImage. Awake
 * registers the scene objects and wires two render textures. It also sets the shape and colors,
 * registers components and systems, hands the scene to the serialized TutorialScript and renders
 * one frame. Each Update runs one scene frame and renders the elements camera into the texture the
 * RawImage shows. Enabling restarts the script, disabling destroys all entities, and destruction
 * releases both textures.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    private RenderTexture mLevelShapeOffscreenTexture;
    private RenderTexture mCompleteOffscreenTexture;

    [SerializeField]
    private TutorialScript mTutorialScript;
    [SerializeField]
    private LevelView mLevelView;

    [SerializeField]
    private Camera mLevelShapeCamera;
    [SerializeField]
    private Camera mElementsCamera;
    [SerializeField]
    private MeshRenderer mLevelShapeMesh;

    [SerializeField]
    private RawImage mTargetImage;
    [SerializeField]
    private Canvas mCanvas;

    private Scene mScene = new Scene();
    private LevelColors mLevelColors = new LevelColors();
    private LevelProgress mLevelProgress = new LevelProgress();
    private LevelShape mLevelShape = new LevelShape();

    private void Awake()
    {
        // Registered under the MonoBehaviour type so scene code can fetch it; TutorialSystem
        // starts its coroutines on it.
        mScene.AddObject<MonoBehaviour>(this);
        mScene.AddObject(mLevelColors);
        mScene.AddObject(mLevelProgress);
        mScene.AddObject(mLevelShape);
        mScene.AddObject(mLevelView);

        mLevelView.Init(mScene);

        // Initialize the offscreen textures.
        Vector2 offscreenTextureSize = GetRequiredOffscreenTextureSize();
        // Orthographic size is half the view height, so the shorter side always spans 2 units: a
        // 300x600 target gives size 600/300 = 2, and the half-width is 2 * 300/600 = 1.
        float elementsCameraSize = 1;
        if (offscreenTextureSize.y > offscreenTextureSize.x)
        {
            elementsCameraSize = offscreenTextureSize.y / offscreenTextureSize.x;
        }

        mElementsCamera.orthographicSize = elementsCameraSize;

        // Square texture sized to the shorter side, e.g. 300x300 for a 300x600 target.
        float levelShapeTextureSize = Mathf.Min(offscreenTextureSize.x, offscreenTextureSize.y);
        mLevelShapeOffscreenTexture = CreateOffscreenTexture(new Vector2(levelShapeTextureSize, levelShapeTextureSize));

        // Full-size texture that the elements camera renders into and the RawImage displays.
        mCompleteOffscreenTexture = CreateOffscreenTexture(offscreenTextureSize);
        mTargetImage.texture = mCompleteOffscreenTexture;

        mElementsCamera.targetTexture = mCompleteOffscreenTexture;
        // The shape mesh samples the square texture, and LevelView receives the same texture.
        mLevelShapeMesh.material.mainTexture = mLevelShapeOffscreenTexture;
        mLevelView.SetOffscreenTexture(mLevelShapeOffscreenTexture);

        // Update the level shape.
        mLevelShape.SetRadius(0.95f);

        // Update the level colors.
        Color lineColor = new Color(1f, 0.4f, 0.611f, 1f);
        mLevelColors.SetColors(lineColor, lineColor, new Color(0, 0, 0, 0));
        mLevelColors.SetLineColor(Color.black);
        mLevelColors.SetBackgroundColor(new Color(1, 1, 1, 0));

        // Register components
        mScene.AddComponent(new PositionComponent(mScene));
        mScene.AddComponent(new MovementComponent(mScene));
        mScene.AddComponent(new PhysicsComponent(mScene));
        mScene.AddComponent(new FacingComponent(mScene));
        mScene.AddComponent(new JumpComponent(mScene));
        mScene.AddComponent(new LineFillerComponent(mScene));
        mScene.AddComponent(new TutorialInputComponent(mScene));
        mScene.AddComponent(new TutorialRevolutionComponent(mScene));

        // Add systems
        mScene.AddSystem<JumpSystem>(new JumpSystem(mScene));
        mScene.AddSystem<MovementSystem>(new MovementSystem(mScene));
        mScene.AddSystem<PhysicsSystem>(new PhysicsSystem(mScene));
        mScene.AddSystem<FacingSystem>(new FacingSystem(mScene));
        mScene.AddSystem<LineFillerSystem>(new LineFillerSystem(mScene));
        mScene.AddSystem<PositioningSystem>(new PositioningSystem(mScene));
        // Added after LineFillerSystem, which its constructor fetches from the scene.
        mScene.AddSystem<TutorialSystem>(new TutorialSystem(mScene));

        // The script builds the tutorial entities, and the frame run and render that follow fill
        // the texture before the first Update.
        mTutorialScript.Init(mScene);
        mScene.RunFrame();
        mElementsCamera.Render();
    }

    private void OnEnable()
    {
        // Unity also calls this after Awake on first activation, so the tutorial is rebuilt from
        // scratch every time the object is enabled.
        mTutorialScript.Restart();
        mScene.RunFrame();
        mElementsCamera.Render();
    }

    private void OnDisable()
    {
        // Clearing entities on disable lets the next OnEnable start from a fresh Restart.
        mScene.GetEntityManager().DestroyAllEntities();
    }

    private void OnDestroy()
    {
        // Render textures are not released along with the component, so both are destroyed
        // explicitly.
        Destroy(mLevelShapeOffscreenTexture);
        Destroy(mCompleteOffscreenTexture);
    }

    private Vector2 GetRequiredOffscreenTextureSize()
    {
        Rect rect = GetComponent<RectTransform>().rect;
        // The rect is in canvas units; multiplying by the canvas scale factor gives pixels, e.g.
        // 200x400 at scale 1.5 gives 300x600.
        return new Vector2(rect.width, rect.height) * mCanvas.scaleFactor;
    }

    private RenderTexture CreateOffscreenTexture(Vector2 size)
    {
        // Adding 0.5 before the int cast rounds positive sizes to the nearest pixel, so 299.6
        // becomes 300; the texture has a 24-bit depth buffer and ARGB32 color.
        RenderTexture offscreenTexture = new RenderTexture((int)(size.x + 0.5f), (int)(size.y + 0.5f), 24, RenderTextureFormat.ARGB32);
        offscreenTexture.filterMode = FilterMode.Point;
        return offscreenTexture;
    }

    private void Update()
    {
        mScene.RunFrame();
        mElementsCamera.Render();
    }
}

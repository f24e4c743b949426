/*
 * Creates one level's entities from its definition: a fully equipped player at a given angle, one
 * spawner per game element and, on level 0 only, one tutorial point per element. Each step creates
 * an entity with its component set, then writes the starting values straight into the component
 * arrays at that entity's slot. BuildLevel is the only public entry point. The scene must already
 * hold the components used here and the LevelShape and Factory objects.
 */
using Normerix;
using UnityEngine;

/// <summary>
/// Builds a level's player and a spawner for each game element of its definition.
/// </summary>
public class LevelBuilder
{
    private const int TUTORIAL_LEVEL_INDEX = 0;
    /// <summary>
    /// How far before an element, in radians, the tutorial asks for the jump.
    /// </summary>
    private const float TUTORIAL_POINT_LEAD = 0.3f;

    private int mLevelIndex;
    private LevelData mLevelData;
    private Scene mScene;

    public LevelBuilder(int levelIndex, LevelData levelData, Scene scene)
    {
        mLevelIndex = levelIndex;
        mLevelData = levelData;
        mScene = scene;
    }

    public void BuildLevel(float playerPosition)
    {
        LevelDefinition levelDefinition = mLevelData.GetLevelDefinition(mLevelIndex);
        BuildPlayer(levelDefinition.player, playerPosition);

        for (int i = 0; i < levelDefinition.gameElements.Length; i++)
        {
            BuildSpawner(levelDefinition.gameElements[i], i);
            // Tutorial points are added only for level index 0, each right after its element's
            // spawner.
            if (mLevelIndex == TUTORIAL_LEVEL_INDEX)
            {
                BuildTutorialPoint(levelDefinition.gameElements[i], i);
            }
        }
    }

    private void BuildPlayer(Player player, float playerPosition)
    {
        Entity entity = EntityUtils.CreateEntityWithComponents(mScene,
            typeof(PlayerComponent), typeof(PositionComponent), typeof(MovementComponent),
            typeof(PhysicsComponent), typeof(FacingComponent), typeof(ColliderComponent),
            typeof(JumpComponent), typeof(InputComponent), typeof(PlayerAnimationComponent),
            typeof(LineFillerComponent), typeof(DirtTrailComponent), typeof(StepsSoundComponent));

        var positionComponent = mScene.GetComponent<PositionComponent>();
        // x is the starting angle in radians, and y is the level radius, the height at which
        // JumpSystem treats the entity as grounded.
        positionComponent.mPositions[positionComponent.GetComponentIndex(entity).Id] =
            new Vector2(playerPosition, mScene.GetObject<LevelShape>().Radius);

        var movementComponent = mScene.GetComponent<MovementComponent>();
        // speed must hold at least one entry; with two or more, a random speed between the first
        // two is drawn, so {2, 4} gives a value from 2 to 4.
        movementComponent.mPerimeterVelocities[movementComponent.GetComponentIndex(entity).Id] =
            player.speed.Length > 1 ? Random.Range(player.speed[0], player.speed[1]) : player.speed[0];

        var jumpComponent = mScene.GetComponent<JumpComponent>();
        // The definition's jump settings replace the default Jump that the component set up on
        // creation.
        jumpComponent.mJumps[jumpComponent.GetComponentIndex(entity).Id] = player.jump;

        var lineFillerComponent = mScene.GetComponent<LineFillerComponent>();
        // The filler starts from the spawn angle, so the first Fill covers only real movement and
        // not an arc from angle 0.
        lineFillerComponent.mLastPositions[lineFillerComponent.GetComponentIndex(entity).Id] = playerPosition;

        var stepsSoundComponent = mScene.GetComponent<StepsSoundComponent>();
        stepsSoundComponent.mLastPositions[stepsSoundComponent.GetComponentIndex(entity).Id] = playerPosition;

        // A single scale entry scales both axes, so {1.5} gives (1.5, 1.5); two entries give
        // separate x and y scales.
        Vector2 scale = new Vector2(player.scale[0], player.scale.Length > 1 ? player.scale[1] : player.scale[0]);
        mScene.GetObject<Factory>().AttachPlayerGameObject(entity, scale);
    }

    private void BuildSpawner(GameElement element, int elementIndex)
    {
        // An element reappears only when it has a reappearance setting whose upper count is above
        // zero.
        bool reappears = element.reappearance != null && element.reappearance.count[1] > 0;
        Entity entity = reappears ?
            EntityUtils.CreateEntityWithComponents(mScene, typeof(SpawnerComponent), typeof(ReappearanceComponent)) :
            EntityUtils.CreateEntityWithComponents(mScene, typeof(SpawnerComponent));

        var spawnerComponent = mScene.GetComponent<SpawnerComponent>();
        var spawnerIndex = spawnerComponent.GetComponentIndex(entity);
        spawnerComponent.mElements[spawnerIndex.Id] = element;
        spawnerComponent.mElementIndices[spawnerIndex.Id] = elementIndex;
        spawnerComponent.mStates[spawnerIndex.Id] = SpawnerComponent.State.Waiting;
        // The spawner's timer starts at the indicator's delay, or at 0 when the element has no
        // indicator.
        spawnerComponent.mTimers[spawnerIndex.Id] = element.indicator == null ? 0f : element.indicator.delay;

        if (reappears)
        {
            var reappearanceComponent = mScene.GetComponent<ReappearanceComponent>();
            var reappearanceIndex = reappearanceComponent.GetComponentIndex(entity);
            // The int Random.Range excludes its maximum, hence the + 1.
            reappearanceComponent.mRemainingCounts[reappearanceIndex.Id] =
                Random.Range(element.reappearance.count[0], element.reappearance.count[1] + 1);
            reappearanceComponent.mDelays[reappearanceIndex.Id] =
                new Vector2(element.reappearance.delay[0], element.reappearance.delay[1]);
            reappearanceComponent.mElements[reappearanceIndex.Id] = Entity.Invalid();
        }
    }

    private void BuildTutorialPoint(GameElement element, int elementIndex)
    {
        // A tutorial point is a bare entity that holds only the tutorial component.
        Entity entity = mScene.GetEntityManager().CreateEntity();
        var tutorialComponent = mScene.GetComponent<InteractiveTutorialComponent>();
        var tutorialIndex = tutorialComponent.CreateComponent(entity);
        // The point lies TUTORIAL_POINT_LEAD radians before the element's angle, which is given in
        // degrees; an element at 90° gives π/2 − 0.3 ≈ 1.271.
        tutorialComponent.mAngles[tutorialIndex.Id] =
            Math.Wrap(element.position[0] * Mathf.Deg2Rad - TUTORIAL_POINT_LEAD, Mathf.PI * 2f);
        // Step ids and names count from 1, so element 0 becomes step 1, named jumpOver1.
        tutorialComponent.mStepIds[tutorialIndex.Id] = elementIndex + 1;
        tutorialComponent.mStepNames[tutorialIndex.Id] = string.Format("jumpOver{0}", elementIndex + 1);
    }
}

/*
 * Builds entities in the scene from level data and attaches instantiated prefabs under the world
 * transform. Each create method first adds the components it needs through EntityUtils, then fills
 * their slots, and finally calls AttachObject. AttachObject stores the object's transform in the
 * position component and initializes every Collision under it with the entity. Positions are
 * stored as an angle and a distance on the level circle. Init must be called with the scene before
 * any method that reads components.
 */
using Normerix;
using UnityEngine;

/// <summary>
/// Creates the player, the level's elements and the tutorial's entities with their prefab objects.
/// </summary>
public class Factory : MonoBehaviour
{
    /// <summary>
    /// A uniform width and height given to every indicator object.
    /// </summary>
    private const float INDICATOR_SCALE = 0.1f;

    [SerializeField]
    private Transform mWorld;
    /// <summary>
    /// Indexed by skin.
    /// </summary>
    [SerializeField]
    private GameObject[] mPlayerPrefabs;
    /// <summary>
    /// Indexed by EntityType.
    /// </summary>
    [SerializeField]
    private GameObject[] mElementPrefabs;
    [SerializeField]
    private GameObject mIndicatorPrefab;
    [SerializeField]
    private Jump mTutorialJump;

    private Scene mScene;

    public void Init(Scene scene)
    {
        mScene = scene;
    }

    public GameObject CreatePlayerGameObject(Vector3 position, Transform parent, int skin)
    {
        // skin indexes mPlayerPrefabs directly, so a skin outside the array throws.
        GameObject player = Instantiate(mPlayerPrefabs[skin], parent);
        player.transform.localPosition = position;
        return player;
    }

    /// <summary>
    /// Gives the player entity its object, with the animator, dirt trail and colliders it carries.
    /// The world is still hidden after a won or lost level, so inactive parts are looked up too.
    /// </summary>
    public void AttachPlayerGameObject(Entity player, Vector2 scale)
    {
        // The player entity must already have position, player animation and dirt trail
        // components, since GetComponentIndex throws otherwise.
        GameObject playerObject = CreatePlayerGameObject(Vector3.zero, mWorld, SkinState.CurrentSkin);
        playerObject.transform.localScale = new Vector3(scale.x, scale.y, 1f);
        AttachObject(player, playerObject);

        var animationComponent = mScene.GetComponent<PlayerAnimationComponent>();
        animationComponent.mAnimators[animationComponent.GetComponentIndex(player).Id] =
            playerObject.GetComponentInChildren<Animator>(true);

        var dirtTrailComponent = mScene.GetComponent<DirtTrailComponent>();
        dirtTrailComponent.mParticleSystems[dirtTrailComponent.GetComponentIndex(player).Id] =
            playerObject.GetComponentInChildren<ParticleSystem>(true);
    }

    public Entity CreateGameElement(GameElement element, int elementIndex, float angle)
    {
        // The type parsed from the element's item string also picks the prefab from
        // mElementPrefabs at the end.
        EntityType entityType = EntityUtils.GetEntityTypeFromString(element.item);
        // Every level element gets definition, index, position, facing and collider components;
        // the rest below depend on its type and data.
        Entity entity = EntityUtils.CreateEntityWithComponents(mScene,
            typeof(EntityDefinitionComponent), typeof(IndexComponent), typeof(PositionComponent),
            typeof(FacingComponent), typeof(ColliderComponent));

        // elementIndex is stored so that projectiles fired by this element can copy it in
        // CreateProjectile.
        SetDefinition(entity, entityType, elementIndex);
        // The element stands on the circle's edge at the given angle.
        SetPosition(entity, angle, mScene.GetObject<LevelShape>().Radius);

        // A rebound gets a rebound velocity from its own jump, or from a new Jump when it has
        // none, instead of a kill component. Every other type gets a kill component.
        if (entityType == EntityType.Rebound)
        {
            var reboundComponent = mScene.GetComponent<ReboundComponent>();
            var reboundIndex = reboundComponent.CreateComponent(entity);
            reboundComponent.mReboundVelocities[reboundIndex.Id] = (element.jump ?? new Jump()).GetJumpVelocity();
        }
        else
        {
            mScene.GetComponent<KillComponent>().CreateComponent(entity);
        }

        // A speed range of 0 to 0 adds no movement. Otherwise a perimeter velocity is drawn once
        // from the range, so for [0.5, 1.5] the element keeps one speed somewhere between those
        // values.
        if (element.movementSpeed[0] != 0f || element.movementSpeed[1] != 0f)
        {
            var movementComponent = mScene.GetComponent<MovementComponent>();
            var movementIndex = movementComponent.CreateComponent(entity);
            movementComponent.mPerimeterVelocities[movementIndex.Id] =
                Random.Range(element.movementSpeed[0], element.movementSpeed[1]);
        }

        // An upper bound above 0 gives the element a lifetime drawn from lifespan[0] to
        // lifespan[1], after which the lifetime system destroys it. A bound of 0 or less adds no
        // lifetime component.
        if (element.lifespan[1] > 0f)
        {
            var lifetimeComponent = mScene.GetComponent<EntityLifetimeComponent>();
            var lifetimeIndex = lifetimeComponent.CreateComponent(entity);
            lifetimeComponent.mLifetimeRemaining[lifetimeIndex.Id] = Random.Range(element.lifespan[0],
                                                                                  element.lifespan[1]);
        }

        // Jumping elements other than rebounds get physics, NPC input and their jump settings. A
        // rebound's jump was used above only for its velocity.
        if (element.jump != null && entityType != EntityType.Rebound)
        {
            mScene.GetComponent<PhysicsComponent>().CreateComponent(entity);
            mScene.GetComponent<NpcInputComponent>().CreateComponent(entity);
            var jumpComponent = mScene.GetComponent<JumpComponent>();
            jumpComponent.mJumps[jumpComponent.CreateComponent(entity).Id] = element.jump;
        }

        // Only cannon types with projectile data become spawners, and each spawner's first timer
        // is drawn from its shooting interval range.
        if (element.projectile != null && (entityType == EntityType.Cannon || entityType == EntityType.PerimeterCannon))
        {
            var spawnerComponent = mScene.GetComponent<ProjectileSpawnerComponent>();
            var spawnerIndex = spawnerComponent.CreateComponent(entity);
            spawnerComponent.mProjectiles[spawnerIndex.Id] = element.projectile;
            spawnerComponent.mIsPerimeter[spawnerIndex.Id] = entityType == EntityType.PerimeterCannon;
            spawnerComponent.mTimers[spawnerIndex.Id] =
                Random.Range(element.projectile.shootingInterval[0], element.projectile.shootingInterval[1]);
        }

        // A missing scale falls back to a new Scale before a random size is drawn.
        AttachObject(entity, CreateObject(mElementPrefabs[(int)entityType], GetScale(element.scale ?? new Scale())));
        return entity;
    }

    public Entity CreateIndicator(GameElement element, float angle, float lifespan)
    {
        // Indicators get only position, facing, blink and lifetime components. They blink at the
        // element's indicator rates and are destroyed by the lifetime system after lifespan
        // seconds.
        Entity entity = EntityUtils.CreateEntityWithComponents(mScene, typeof(PositionComponent),
                                                               typeof(FacingComponent), typeof(BlinkComponent),
                                                               typeof(EntityLifetimeComponent));
        SetPosition(entity, angle, mScene.GetObject<LevelShape>().Radius);

        var blinkComponent = mScene.GetComponent<BlinkComponent>();
        // blinkSpeed[0] is the shown time and blinkSpeed[1] the hidden time of each cycle.
        blinkComponent.mBlinkIntervals[blinkComponent.GetComponentIndex(entity).Id] = new BlinkInterval
        {
            on = element.indicator.blinkSpeed[0],
            off = element.indicator.blinkSpeed[1],
        };

        var lifetimeComponent = mScene.GetComponent<EntityLifetimeComponent>();
        lifetimeComponent.mLifetimeRemaining[lifetimeComponent.GetComponentIndex(entity).Id] = lifespan;

        AttachObject(entity, CreateObject(mIndicatorPrefab, new Vector2(INDICATOR_SCALE, INDICATOR_SCALE)));
        return entity;
    }

    /// <summary>
    /// A perimeter cannon fires round the circle against the player's run; any other fires across
    /// the circle, through its centre, to the opposite side.
    /// </summary>
    public Entity CreateProjectile(Entity cannon, Projectile projectile, bool isPerimeter)
    {
        Entity entity = EntityUtils.CreateEntityWithComponents(mScene,
            typeof(EntityDefinitionComponent), typeof(IndexComponent), typeof(PositionComponent),
            typeof(FacingComponent), typeof(ColliderComponent), typeof(KillComponent), typeof(ProjectileComponent));
        // An invalid entity ends creation early, and the caller receives it unchanged.
        if (!entity.IsValid())
        {
            return entity;
        }

        var indexComponent = mScene.GetComponent<IndexComponent>();
        // The projectile carries its cannon's element index rather than one of its own.
        SetDefinition(entity, EntityType.Projectile,
                      indexComponent.mIndices[indexComponent.GetComponentIndex(cannon).Id]);

        var positionComponent = mScene.GetComponent<PositionComponent>();
        Vector2 cannonPosition = positionComponent.mPositions[positionComponent.GetComponentIndex(cannon).Id];
        float radius = mScene.GetObject<LevelShape>().Radius;
        // The projectile starts at the cannon's angle on the circle's edge.
        SetPosition(entity, cannonPosition.x, radius);

        float speed = Random.Range(projectile.velocity[0], projectile.velocity[1]);
        var projectileComponent = mScene.GetComponent<ProjectileComponent>();
        var projectileIndex = projectileComponent.GetComponentIndex(entity);
        // The velocity uses the same (angle, distance) layout as positions. A perimeter shot turns
        // at -speed/radius radians a second, which is speed units a second along the edge; for
        // speed 3 on radius 1.5 this gives -2. A cross shot moves by speed along the distance.
        projectileComponent.mVelocities[projectileIndex.Id] = isPerimeter ? new Vector2(-speed / radius, 0f)
                                                                          : new Vector2(0f, speed);
        // The distance left is a full lap, 2πr, for perimeter shots and the diameter, 2r,
        // otherwise. For radius 1.5 these are about 9.42 and 3.
        projectileComponent.mDistancesLeft[projectileIndex.Id] = isPerimeter ? Mathf.PI * 2f * radius : radius * 2f;

        AttachObject(entity, CreateObject(mElementPrefabs[(int)EntityType.Projectile], GetScale(projectile.scale)));
        return entity;
    }

    /// <summary>
    /// A player that runs one lap from the given angle at one radian a second, filling the line.
    /// </summary>
    public Entity CreateTutorialPlayer(float angle, Vector2 scale)
    {
        Entity entity = EntityUtils.CreateEntityWithComponents(mScene,
            typeof(PositionComponent), typeof(MovementComponent), typeof(PhysicsComponent), typeof(FacingComponent),
            typeof(JumpComponent), typeof(LineFillerComponent), typeof(TutorialRevolutionComponent));
        SetPosition(entity, angle, mScene.GetObject<LevelShape>().Radius);

        var movementComponent = mScene.GetComponent<MovementComponent>();
        // A perimeter velocity of 1 is one radian a second, so a full lap takes about 6.28
        // seconds.
        movementComponent.mPerimeterVelocities[movementComponent.GetComponentIndex(entity).Id] = 1f;

        var jumpComponent = mScene.GetComponent<JumpComponent>();
        jumpComponent.mJumps[jumpComponent.GetComponentIndex(entity).Id] = mTutorialJump;

        var lineFillerComponent = mScene.GetComponent<LineFillerComponent>();
        // Both trackers start at the spawn angle, and the revolution's ending position is that
        // same angle.
        lineFillerComponent.mLastPositions[lineFillerComponent.GetComponentIndex(entity).Id] = angle;

        var revolutionComponent = mScene.GetComponent<TutorialRevolutionComponent>();
        var revolutionIndex = revolutionComponent.GetComponentIndex(entity);
        revolutionComponent.mLastPositions[revolutionIndex.Id] = angle;
        revolutionComponent.mEndingPositions[revolutionIndex.Id] = angle;

        GameObject playerObject = CreatePlayerGameObject(Vector3.zero, mWorld, SkinState.CurrentSkin);
        playerObject.transform.localScale = new Vector3(scale.x, scale.y, 1f);
        // The tutorial's objects live on its world's layer, which only its own cameras draw.
        TutorialUtils.MoveGameObjectsToLayer(playerObject.transform, mWorld.gameObject.layer);
        AttachObject(entity, playerObject);
        return entity;
    }

    /// <summary>
    /// Places a tutorial triangle with only position and facing components, on the tutorial world's
    /// layer.
    /// </summary>
    public void CreateTutorialObstacle(float angle, Vector2 scale)
    {
        Entity entity = EntityUtils.CreateEntityWithComponents(mScene, typeof(PositionComponent),
                                                               typeof(FacingComponent));
        SetPosition(entity, angle, mScene.GetObject<LevelShape>().Radius);
        GameObject obstacle = CreateObject(mElementPrefabs[(int)EntityType.Triangle], scale);
        TutorialUtils.MoveGameObjectsToLayer(obstacle.transform, mWorld.gameObject.layer);
        AttachObject(entity, obstacle);
    }

    private GameObject CreateObject(GameObject prefab, Vector2 scale)
    {
        // Prefabs are instantiated under mWorld, and the z scale is always set to 1.
        GameObject gameObject = Instantiate(prefab, mWorld);
        gameObject.transform.localScale = new Vector3(scale.x, scale.y, 1f);
        return gameObject;
    }

    private void AttachObject(Entity entity, GameObject gameObject)
    {
        var positionComponent = mScene.GetComponent<PositionComponent>();
        positionComponent.mTransforms[positionComponent.GetComponentIndex(entity).Id] = gameObject.transform;
        // Inactive children are included, so every Collision on the object is given the entity and
        // the scene.
        foreach (Collision collision in gameObject.GetComponentsInChildren<Collision>(true))
        {
            collision.Init(entity, mScene);
        }
    }

    private void SetPosition(Entity entity, float angle, float distance)
    {
        var positionComponent = mScene.GetComponent<PositionComponent>();
        // x holds the angle in radians and y the distance from the centre.
        positionComponent.mPositions[positionComponent.GetComponentIndex(entity).Id] = new Vector2(angle, distance);
    }

    private void SetDefinition(Entity entity, EntityType entityType, int elementIndex)
    {
        var definitionComponent = mScene.GetComponent<EntityDefinitionComponent>();
        definitionComponent.mEntityDefinitions[definitionComponent.GetComponentIndex(entity).Id] =
            new EntityDefinition { entityType = entityType };

        var indexComponent = mScene.GetComponent<IndexComponent>();
        indexComponent.mIndices[indexComponent.GetComponentIndex(entity).Id] = elementIndex;
    }

    /// <summary>
    /// A scale without heights is uniform.
    /// </summary>
    private static Vector2 GetScale(Scale scale)
    {
        float width = Random.Range(scale.width[0], scale.width[1]);
        // A height array with fewer than two values copies the width. For example, width [1, 2]
        // with an empty height gives (w, w) for one random w.
        float height = scale.height.Length > 1 ? Random.Range(scale.height[0], scale.height[1]) : width;
        return new Vector2(width, height);
    }
}

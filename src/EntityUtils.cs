/*
 * Converts between EntityType values and their string names, and builds entities from a list of
 * component types. The name table is positional: a string's array index is cast to EntityType, so
 * the enum order must match the array order. CreateEntityWithComponents creates an entity and
 * then, for each requested type, runs a factory from a map the static constructor fills once. If
 * any factory fails, the entity is destroyed and an invalid entity is returned.
 */
using System;
using System.Collections.Generic;

public static class EntityUtils
{
    //============================================
    // Entity type conversions
    //============================================

    private static readonly string[] ENTITY_TYPES = new string[]
    {
        "triangle",
        "circle",
        "rectangle",
        "cannon",
        "projectile",
        "perimeterCannon",
        "rebound",
    };

    public static EntityType GetEntityTypeFromString(string entityTypeString)
    {
        // Array.IndexOf returns the position, e.g. "circle" gives 1; an unknown name gives -1,
        // which is cast to EntityType as is.
        return (EntityType)Array.IndexOf(ENTITY_TYPES,
                                         entityTypeString);
    }

    public static string GetEntityTypeString(EntityType entityType)
    {
        // Indexes the table by the enum's integer value; any value outside 0 to 6 throws
        // IndexOutOfRangeException.
        return ENTITY_TYPES[(int)entityType];
    }

    //============================================
    // Entity creation
    //============================================

    private delegate bool ComponentFactory(Scene scene,
                                           Entity entity);

    /// <summary>
    /// Filled once by the static constructor before any member of this class runs, and only read
    /// after that.
    /// </summary>
    private static Dictionary<Type, ComponentFactory> smComponentFactoryMap;

    /// <summary>
    /// If the entity manager returns an invalid entity, it comes back untouched. Factories run in
    /// argument order and stop at the first failure, which destroys the partly built entity. A type
    /// not in the map throws KeyNotFoundException, and passing no types yields an entity with no
    /// components.
    /// </summary>
    public static Entity CreateEntityWithComponents(Scene scene,
                                                    params Type[] componentTypes)
    {
        Entity entity = scene.GetEntityManager().CreateEntity();
        if (!entity.IsValid())
        {
            return entity;
        }

        foreach (Type componentType in componentTypes)
        {
            if (!smComponentFactoryMap[componentType](scene,
                                                      entity))
            {
                scene.GetEntityManager().DestroyEntity(entity);
                return Entity.Invalid();
            }
        }

        return entity;
    }

    /// <summary>
    /// Shared factory behind every map entry: asks the scene's manager for T to add a component to
    /// the entity and reports whether the returned index is valid.
    /// </summary>
    private static bool CreateComponent<T>(Scene scene,
                                           Entity entity)
        where T : ComponentManager<T>
    {
        ComponentManager<T>.Index index = scene.GetComponent<T>().CreateComponent(entity);
        return index.IsValid();
    }

    /// <summary>
    /// A component type must be registered here before CreateEntityWithComponents will accept it;
    /// Dictionary.Add throws if the same type is added twice.
    /// </summary>
    static EntityUtils()
    {
        Dictionary<Type, ComponentFactory> map = new Dictionary<Type, ComponentFactory>();
        map.Add(typeof(BlinkComponent),
                CreateComponent<BlinkComponent>);
        map.Add(typeof(ColliderComponent),
                CreateComponent<ColliderComponent>);
        map.Add(typeof(EntityDefinitionComponent),
                CreateComponent<EntityDefinitionComponent>);
        map.Add(typeof(EntityLifetimeComponent),
                CreateComponent<EntityLifetimeComponent>);
        map.Add(typeof(FacingComponent),
                CreateComponent<FacingComponent>);
        map.Add(typeof(InputComponent),
                CreateComponent<InputComponent>);
        map.Add(typeof(JumpComponent),
                CreateComponent<JumpComponent>);
        map.Add(typeof(KillComponent),
                CreateComponent<KillComponent>);
        map.Add(typeof(LineFillerComponent),
                CreateComponent<LineFillerComponent>);
        map.Add(typeof(MovementComponent),
                CreateComponent<MovementComponent>);
        map.Add(typeof(NpcInputComponent),
                CreateComponent<NpcInputComponent>);
        map.Add(typeof(PhysicsComponent),
                CreateComponent<PhysicsComponent>);
        map.Add(typeof(PlayerAnimationComponent),
                CreateComponent<PlayerAnimationComponent>);
        map.Add(typeof(PlayerComponent),
                CreateComponent<PlayerComponent>);
        map.Add(typeof(PositionComponent),
                CreateComponent<PositionComponent>);
        map.Add(typeof(ProjectileComponent),
                CreateComponent<ProjectileComponent>);
        map.Add(typeof(ProjectileSpawnerComponent),
                CreateComponent<ProjectileSpawnerComponent>);
        map.Add(typeof(ReappearanceComponent),
                CreateComponent<ReappearanceComponent>);
        map.Add(typeof(SpawnerComponent),
                CreateComponent<SpawnerComponent>);
        map.Add(typeof(DirtTrailComponent),
                CreateComponent<DirtTrailComponent>);
        map.Add(typeof(TutorialInputComponent),
                CreateComponent<TutorialInputComponent>);
        map.Add(typeof(TutorialRevolutionComponent),
                CreateComponent<TutorialRevolutionComponent>);
        map.Add(typeof(StepsSoundComponent),
                CreateComponent<StepsSoundComponent>);
        map.Add(typeof(IndexComponent),
                CreateComponent<IndexComponent>);
        map.Add(typeof(ReboundComponent),
                CreateComponent<ReboundComponent>);
        smComponentFactoryMap = map;
    }
}

/*
 * Holds one game world: shared objects and component managers looked up by type, systems stepped
 * in the order added, and the entity manager created with the scene. Adding a second object,
 * manager or system of the same type replaces the one found by lookup, but managers and systems
 * are also kept in lists, so both copies still run. RunFrame steps each listed system once, and
 * DestroyComponents asks each added manager to drop an entity's component.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A world of entities: its objects, component managers, and systems run in the order added.
/// </summary>
public class Scene
{
    /// <summary>
    /// Keyed by the type argument T, not the runtime type, so an object added as a base type is
    /// found only by that base type.
    /// </summary>
    private Dictionary<Type, object> mObjects = new Dictionary<Type, object>();
    private Dictionary<Type, object> mComponents = new Dictionary<Type, object>();
    private List<Action<Entity>> mComponentDestroyers = new List<Action<Entity>>();
    private Dictionary<Type, Processor> mSystems = new Dictionary<Type, Processor>();
    private List<Processor> mSystemOrder = new List<Processor>();
    private EntityManager mEntityManager;

    public Scene()
    {
        mEntityManager = new EntityManager(this);
    }

    public void AddObject<T>(T sceneObject)
    {
        mObjects[typeof(T)] = sceneObject;
    }

    public T GetObject<T>()
    {
        object sceneObject;
        mObjects.TryGetValue(typeof(T), out sceneObject);
        // An unknown type gives null for a reference type; for a value type T, casting that null
        // throws.
        return (T)sceneObject;
    }

    public void AddComponent<T>(T componentManager) where T : ComponentManager<T>
    {
        mComponents[typeof(T)] = componentManager;
        mComponentDestroyers.Add(componentManager.DestroyComponent);
    }

    /// <summary>
    /// Null when the scene has no manager of that type.
    /// </summary>
    public T GetComponent<T>() where T : ComponentManager<T>
    {
        object componentManager;
        mComponents.TryGetValue(typeof(T), out componentManager);
        return (T)componentManager;
    }

    public void AddSystem<T>(T system) where T : Processor
    {
        mSystems[typeof(T)] = system;
        mSystemOrder.Add(system);
    }

    public T GetSystem<T>() where T : Processor
    {
        Processor system;
        mSystems.TryGetValue(typeof(T), out system);
        return (T)system;
    }

    public EntityManager GetEntityManager()
    {
        return mEntityManager;
    }

    public void RunFrame()
    {
        foreach (Processor system in mSystemOrder)
        {
            system.RunFrame();
        }
    }

    public void DestroyComponents(Entity entity)
    {
        foreach (Action<Entity> destroyComponent in mComponentDestroyers)
        {
            destroyComponent(entity);
        }
    }
}

/*
 * Each frame, for each live player with a collider, scans the entities it touches for one that
 * owns a KillComponent. The first one found marks the player dead and raises OnPlayerKilled. The
 * death info is built from that obstacle's definition and, if it has one, its IndexComponent
 * value.
 */
using System;

/// <summary>
/// Kills a live player that touches an entity with a KillComponent.
/// </summary>
public class KillSystem : Processor
{
    public event Action<PlayerDeathInfo> OnPlayerKilled;

    private PlayerComponent mPlayerComponent;
    private ColliderComponent mColliderComponent;
    private KillComponent mKillComponent;
    private EntityDefinitionComponent mEntityDefinitionComponent;
    private IndexComponent mIndexComponent;

    public KillSystem(Scene scene)
    {
        mPlayerComponent = scene.GetComponent<PlayerComponent>();
        mColliderComponent = scene.GetComponent<ColliderComponent>();
        mKillComponent = scene.GetComponent<KillComponent>();
        mEntityDefinitionComponent = scene.GetComponent<EntityDefinitionComponent>();
        mIndexComponent = scene.GetComponent<IndexComponent>();
    }

    public override void RunFrame()
    {
        for (var i = new PlayerComponent.Index(0); i < mPlayerComponent.GetComponentCount(); ++i)
        {
            Entity player = mPlayerComponent.GetOwner(i);
            var colliderIndex = mColliderComponent.GetComponentIndexOptional(player);
            // Dead players are skipped, so each death is reported only once.
            if (!mPlayerComponent.mIsAlive[i.Id] || !colliderIndex.IsValid())
            {
                continue;
            }

            // The contacts are keyed by the touching entity, and only the keys are read.
            foreach (Entity obstacle in mColliderComponent.mContacts[colliderIndex.Id].Keys)
            {
                if (mKillComponent.GetComponentIndexOptional(obstacle).IsValid())
                {
                    mPlayerComponent.mIsAlive[i.Id] = false;
                    NotifyPlayerKilled(CreateDeathInfo(player, obstacle));
                    // Stops at the first deadly contact, so touching several deadly entities still
                    // gives one event.
                    break;
                }
            }
        }
    }

    private PlayerDeathInfo CreateDeathInfo(Entity player, Entity obstacle)
    {
        // This lookup is not optional, so every deadly obstacle must own an
        // EntityDefinitionComponent.
        var definitionIndex = mEntityDefinitionComponent.GetComponentIndex(obstacle);
        // An obstacle without an IndexComponent reports -1 as its index.
        var indexIndex = mIndexComponent.GetComponentIndexOptional(obstacle);
        return new PlayerDeathInfo
        {
            playerEntity = player,
            obstacleType = mEntityDefinitionComponent.mEntityDefinitions[definitionIndex.Id].entityType,
            obstacleIndex = indexIndex.IsValid() ? mIndexComponent.mIndices[indexIndex.Id] : -1,
        };
    }

    private void NotifyPlayerKilled(PlayerDeathInfo playerDeathInfo)
    {
        if (OnPlayerKilled != null)
        {
            OnPlayerKilled(playerDeathInfo);
        }
    }
}

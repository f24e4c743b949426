/*
 * Holds one particle-system slot; MoveComponent is empty, so relocating an entry copies nothing.
 */
using UnityEngine;

public class DirtTrailComponent : ComponentManager<DirtTrailComponent>
{
    public DirtTrailComponent(Scene scene)
        : base(scene, 1)
    {
    }

    public ParticleSystem[] mParticleSystems = new ParticleSystem[1];

    protected override void MoveComponent(Index source, Index target)
    {
    }
}

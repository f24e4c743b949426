using UnityEngine;

public class PositionComponent : ComponentManager<PositionComponent>
{
    public PositionComponent(Scene scene) : base(scene, 64)
    { }

    /// <summary>
    /// x is the angle in radians, y the distance from the circle's centre.
    /// </summary>
    public Vector2[] mPositions = new Vector2[64];
    public Transform[] mTransforms = new Transform[64];

    protected override void OnComponentDestroyed(Index index)
    {
        // The entity's object goes with its position.
        if (mTransforms[index.Id] != null)
        {
            Object.Destroy(mTransforms[index.Id].gameObject);
            mTransforms[index.Id] = null;
        }
    }

    protected override void MoveComponent(Index source, Index target)
    {
        mPositions[target.Id] = mPositions[source.Id];
        mTransforms[target.Id] = mTransforms[source.Id];
    }
}

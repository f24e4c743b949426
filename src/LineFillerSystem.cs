/// <summary>
/// Each frame passes every filler entity's movement into LevelProgress.Fill, from its stored angle
/// to its current x. It then stores the current angle as the start of the next fill. Snap resets
/// that start after the position jumps, and does nothing for an entity without a filler.
/// </summary>
public class LineFillerSystem : Processor
{
    private LineFillerComponent mLineFillerComponent;
    private PositionComponent mPositionComponent;
    private LevelProgress mLevelProgress;

    public LineFillerSystem(Scene scene)
    {
        mLineFillerComponent = scene.GetComponent<LineFillerComponent>();
        mPositionComponent = scene.GetComponent<PositionComponent>();
        mLevelProgress = scene.GetObject<LevelProgress>();
    }

    public override void RunFrame()
    {
        for (var i = new LineFillerComponent.Index(0); i < mLineFillerComponent.GetComponentCount(); ++i)
        {
            // This lookup is not optional, so every filler entity must own a position component.
            var positionIndex = mPositionComponent.GetComponentIndex(mLineFillerComponent.GetOwner(i));
            float position = mPositionComponent.mPositions[positionIndex.Id].x;
            float lastPosition = mLineFillerComponent.mLastPositions[i.Id];
            mLineFillerComponent.mLastPositions[i.Id] = position;
            // When the angle has not changed, Fill gets equal angles and adds nothing.
            mLevelProgress.Fill(lastPosition, position);
        }
    }

    /// <summary>
    /// Starts the next fill from the entity's present position, so a jump in position fills
    /// nothing.
    /// </summary>
    public void Snap(Entity entity)
    {
        var fillerIndex = mLineFillerComponent.GetComponentIndexOptional(entity);
        if (!fillerIndex.IsValid())
        {
            return;
        }

        var positionIndex = mPositionComponent.GetComponentIndex(entity);
        mLineFillerComponent.mLastPositions[fillerIndex.Id] = mPositionComponent.mPositions[positionIndex.Id].x;
    }
}

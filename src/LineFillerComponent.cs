public class LineFillerComponent : ComponentManager<LineFillerComponent>
{
    public LineFillerComponent(Scene scene) : base(scene, 1)
    { }

    /// <summary>
    /// The angle up to which the line is filled; the next frame fills from here.
    /// </summary>
    public float[] mLastPositions = new float[1];

    protected override void MoveComponent(Index source, Index target)
    {
    }
}

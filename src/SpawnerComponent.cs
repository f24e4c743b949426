/*
 * Stores each spawner's element, element index, state, timer and angle in parallel arrays of 64
 * slots, which the spawner system reads. MoveComponent copies every array from one slot to
 * another, so an array added here must be copied there as well, or its values stay behind when a
 * component moves.
 */
using Normerix;

public class SpawnerComponent : ComponentManager<SpawnerComponent>
{
    public SpawnerComponent(Scene scene) : base(scene, 64)
    { }

    public enum State
    {
        Waiting,
        Indicating,
        Idle,
    }

    public GameElement[] mElements = new GameElement[64];
    public int[] mElementIndices = new int[64];
    public State[] mStates = new State[64];
    public float[] mTimers = new float[64];
    /// <summary>
    /// Radians; chosen when the indicator shows, so the element appears where it blinked.
    /// </summary>
    public float[] mAngles = new float[64];

    protected override void MoveComponent(Index source, Index target)
    {
        mElements[target.Id] = mElements[source.Id];
        mElementIndices[target.Id] = mElementIndices[source.Id];
        mStates[target.Id] = mStates[source.Id];
        mTimers[target.Id] = mTimers[source.Id];
        mAngles[target.Id] = mAngles[source.Id];
    }
}

/// <summary>
/// A plain enum of four level modes, valued 0 to 3 in declared order.
/// </summary>
public enum LevelMode
{
    New,
    Revive,
    Retry,
    NextLevel,
}

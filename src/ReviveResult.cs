/// <summary>
/// The two outcomes of a revive offer; Stop is the default zero value.
/// </summary>
public enum ReviveResult
{
    Stop,
    Revive,
}

/// <summary>
/// Four states at a revive point, with NotOffered as the default zero value.
/// </summary>
public enum ReviveState
{
    NotOffered,
    AlreadyUsed,
    RvNotAvailable,
    Offered,
}

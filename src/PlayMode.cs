/// <summary>
/// Two play modes, with Looped as the default zero value.
/// </summary>
public enum PlayMode
{
    Looped,
    Once,
}

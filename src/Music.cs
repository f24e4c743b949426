/// <summary>
/// Indexes AudioClips.Music, so the order must follow that array.
/// </summary>
public enum Music
{
    Standard,
    Slow,
    Fast,
}

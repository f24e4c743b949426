/// <summary>
/// Seconds shown and seconds hidden in one blink.
/// </summary>
public struct BlinkInterval
{
    public float on;
    public float off;
}

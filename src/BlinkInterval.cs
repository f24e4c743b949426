/// <summary>
/// Seconds a blinking element stays shown, then hidden, in each cycle.
/// </summary>
public struct BlinkInterval
{
    public float on;
    public float off;
}

/// <summary>
/// Difficulty levels, with Normal as the enum's default value.
/// </summary>
public enum Difficulty
{
    Normal,
    Difficult,
}

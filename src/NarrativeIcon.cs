/// <summary>
/// Icon choices, with None as the default zero value.
/// </summary>
public enum NarrativeIcon
{
    None,
    Next,
}

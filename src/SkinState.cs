/// <summary>
/// Skins are not sold yet (the skin button says coming soon), so every player wears the first.
/// </summary>
public static class SkinState
{
    public static int CurrentSkin
    {
        get { return 0; }
    }
}

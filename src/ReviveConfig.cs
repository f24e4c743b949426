/// <summary>
/// The revive option in use, chosen from the settings file by the A/B engagement answer.
/// </summary>
public static class ReviveConfig
{
    private const float DEFAULT_MINIMUM_SCORE_FOR_REVIVE = 0.5f;

    private static ReviveSettings smReviveSettings;
    private static ReviveOption smSelectedOption;

    public static void SetReviveSettings(ReviveSettings reviveSettings)
    {
        smReviveSettings = reviveSettings;
        UseDefaultOption();
    }

    /// <summary>
    /// An unknown or null id selects the default option.
    /// </summary>
    public static void UseOptionId(string id)
    {
        ReviveOption option = FindOption(id);
        if (option == null)
        {
            UseDefaultOption();
            return;
        }

        smSelectedOption = option;
    }

    public static void UseDefaultOption()
    {
        smSelectedOption = smReviveSettings != null ? FindOption(smReviveSettings.defaultOptionId) : null;
    }

    /// <summary>
    /// Falls back to 0.5 when no settings were set or their default option does not exist.
    /// </summary>
    public static float GetMinimumScoreForRevive()
    {
        if (smSelectedOption == null)
        {
            return DEFAULT_MINIMUM_SCORE_FOR_REVIVE;
        }

        return smSelectedOption.minimumScoreForRevive;
    }

    private static ReviveOption FindOption(string id)
    {
        if (id == null || smReviveSettings == null || smReviveSettings.options == null)
        {
            return null;
        }

        foreach (ReviveOption option in smReviveSettings.options)
        {
            if (option != null && option.id == id)
            {
                return option;
            }
        }

        return null;
    }
}

using System;

/// <summary>
/// Filled by JsonUtility, which matches these public field names with the keys in
/// revive_settings.json.
/// </summary>
[Serializable]
public class ReviveSettings
{
    public string defaultOptionId;
    public ReviveOption[] options;
}

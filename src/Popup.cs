/// <summary>
/// Indexes PopupManager's popups, so the order must follow that array.
/// </summary>
public enum Popup
{
    Menu,
    Tutorial,
    Credits,
    NoInternet,
    RateUs,
    Revive,
    LevelSelector,
    RestoreSuccessful,
}

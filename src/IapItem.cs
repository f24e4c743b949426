/// <summary>
/// Purchasable items known to IapService, of which there is one.
/// </summary>
public enum IapItem
{
    NoAds,
}

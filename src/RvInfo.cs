/// <summary>
/// Plain data sent with rewarded-video events: location, origin, type and availability.
/// </summary>
public struct RvInfo
{
    public string location;
    public string origin;
    public string type;
    public bool isRvAvailable;
}

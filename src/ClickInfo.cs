/// <summary>
/// A click's location and the name of the clicked button.
/// </summary>
public struct ClickInfo
{
    public string location;
    public string buttonName;
}

/// <summary>
/// Holds the level circle's radius, which is 1 until SetRadius changes it.
/// </summary>
public class LevelShape
{
    private float mRadius = 1f;

    public float Radius
    {
        get { return mRadius; }
    }

    public void SetRadius(float radius)
    {
        mRadius = radius;
    }
}

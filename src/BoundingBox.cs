/*
 * Axis-aligned 2D box grown one point at a time; center and half-size are derived from its
 * corners.
 */
using UnityEngine;

public struct BoundingBox
{
    public Vector2 min;
    public Vector2 max;

    /// <summary>
    /// Starts inverted, with min at float.MaxValue and max at float.MinValue, so the first
    /// Encapsulate sets both corners to that point; until then Center and Extents are not
    /// meaningful.
    /// </summary>
    public static BoundingBox Create()
    {
        return new BoundingBox { min = new Vector2(float.MaxValue,
                                                   float.MaxValue),
                                 max = new Vector2(float.MinValue,
                                                   float.MinValue) };
    }

    public void Encapsulate(Vector2 vector)
    {
        min.x = Mathf.Min(min.x,
                          vector.x);
        min.y = Mathf.Min(min.y,
                          vector.y);
        max.x = Mathf.Max(max.x,
                          vector.x);
        max.y = Mathf.Max(max.y,
                          vector.y);
    }

    public Vector2 Center
    {
        get
        {
            return (min + max) * 0.5f;
        }
    }

    public Vector2 Extents
    {
        get
        {
            // Half-size per axis, e.g. min (0,0) and max (4,2) give (2,1).
            return (max - min) * 0.5f;
        }
    }
}

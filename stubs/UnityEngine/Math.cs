// Part of the Unity engine stand-in: float math, vectors, rotations, colours and rectangles.
using System;

namespace UnityEngine;

public static class Mathf
{
    public const float PI = (float)Math.PI;
    public const float Deg2Rad = PI * 2f / 360f;
    public const float Rad2Deg = 1f / Deg2Rad;

    public static float Min(float a, float b) => a < b ? a : b;

    public static int Min(int a, int b) => a < b ? a : b;

    public static float Max(float a, float b) => a > b ? a : b;

    public static int Max(int a, int b) => a > b ? a : b;

    public static float Abs(float f) => Math.Abs(f);

    public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

    public static float Sin(float f) => (float)Math.Sin(f);

    public static float Cos(float f) => (float)Math.Cos(f);

    public static float Pow(float f, float p) => (float)Math.Pow(f, p);
}

[Serializable]
public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new(0f, 0f);

    public static Vector2 one => new(1f, 1f);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);

    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);

    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
}

[Serializable]
public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new(0f, 0f, 0f);

    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

[Serializable]
public struct Quaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new(0f, 0f, 0f, 1f);

    // Degrees; z is applied first, then x, then y, as in Unity.
    public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, 0f, 1f, 0f) * AngleAxis(x, 1f, 0f, 0f) * AngleAxis(z, 0f, 0f, 1f);

    private static Quaternion AngleAxis(float angle, float axisX, float axisY, float axisZ)
    {
        double halfAngle = angle * Mathf.Deg2Rad * 0.5;
        float sine = (float)Math.Sin(halfAngle);
        return new Quaternion(axisX * sine, axisY * sine, axisZ * sine, (float)Math.Cos(halfAngle));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) =>
        new(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    // v + 2w(q x v) + 2 q x (q x v), with q the vector part.
    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        Vector3 axis = new(rotation.x, rotation.y, rotation.z);
        Vector3 first = Vector3.Cross(axis, point) * 2f;
        return point + first * rotation.w + Vector3.Cross(axis, first);
    }
}

[Serializable]
public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white => new(1f, 1f, 1f, 1f);

    public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");

    public static Color black => new(0f, 0f, 0f, 1f);

    public static Color clear => new(0f, 0f, 0f, 0f);
}

public struct Rect
{
    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// These are read-only here, whereas Unity's Rect lets x, y, width and height be set.
    /// </summary>
    public float x { get; }

    public float y { get; }

    public float width { get; }

    public float height { get; }

    public Vector2 size => new(width, height);

    /// <summary>
    /// Unity's xMin is always x and its xMax is x + width, even for a negative width; here they are
    /// ordered, so x 5 with width -2 gives xMin 3 and xMax 5, where Unity gives 5 and 3.
    /// </summary>
    public float xMin => Math.Min(x, x + width);

    public float yMin => Math.Min(y, y + height);

    public float xMax => Math.Max(x, x + width);

    public float yMax => Math.Max(y, y + height);
}

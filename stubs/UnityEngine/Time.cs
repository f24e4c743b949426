// Part of the Unity engine stand-in: frame time, advanced by EngineLoop.RunFrame, and seeded random numbers.
namespace UnityEngine;

public static class Time
{
    // A double, so long runs stay exact.
    internal static double smTime;
    internal static int smFrameCount;

    public static float time => (float)smTime;

    public static float deltaTime { get; private set; }

    public static float realtimeSinceStartup => (float)smTime;

    internal static void Advance(float delta)
    {
        smFrameCount++;
        deltaTime = delta;
        smTime += delta;
    }
}

public static class Random
{
    private static readonly System.Random smGenerator = new(12345);

    public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : smGenerator.Next(minInclusive, maxExclusive);

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)smGenerator.NextDouble() * (maxInclusive - minInclusive);
}

// Part of the Unity engine stand-in: a UI canvas, and text layout results.
namespace UnityEngine;

public sealed class Canvas : Behaviour
{
    public float scaleFactor { get; set; } = 1f;
}

public sealed class TextGenerator
{
    public int fontSizeUsedForBestFit { get; internal set; }
}

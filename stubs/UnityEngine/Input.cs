// Part of the Unity engine stand-in: pointer and key state, fed by the host between frames.
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    private static readonly HashSet<KeyCode> smHeld = new();
    private static readonly HashSet<KeyCode> smDown = new();

    public static bool multiTouchEnabled { get; set; } = true;

    /// <summary>
    /// Only button 0 is tracked here, whereas Unity also reads buttons 1 and 2.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);

    public static bool GetMouseButton(int button) => button == 0 && smHeld.Contains(KeyCode.Mouse0);

    public static bool GetKeyDown(KeyCode key) => smDown.Contains(key);

    internal static void SetKey(KeyCode key, bool isDown)
    {
        if (!isDown)
        {
            smHeld.Remove(key);
        }
        else if (smHeld.Add(key))
        {
            smDown.Add(key);
        }
    }

    internal static void ClearFrameFlags()
    {
        smDown.Clear();
    }
}

public enum KeyCode
{
    Escape = 27,
    Mouse0 = 323,
}

// Part of the Unity engine stand-in: pointer and key state, fed by the host between frames.
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    private static readonly HashSet<KeyCode> smHeld = new();
    private static readonly HashSet<KeyCode> smDown = new();
    private static readonly HashSet<KeyCode> smUp = new();

    public static bool multiTouchEnabled { get; set; } = true;

    public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);

    public static bool GetMouseButton(int button) => button == 0 && smHeld.Contains(KeyCode.Mouse0);

    public static bool GetMouseButtonUp(int button) => button == 0 && GetKeyUp(KeyCode.Mouse0);

    public static bool GetKeyDown(KeyCode key) => smDown.Contains(key);

    public static bool GetKeyUp(KeyCode key) => smUp.Contains(key);

    internal static void SetKey(KeyCode key, bool isDown)
    {
        if (isDown ? smHeld.Add(key) : smHeld.Remove(key))
        {
            (isDown ? smDown : smUp).Add(key);
        }
    }

    internal static void ClearFrameFlags()
    {
        smDown.Clear();
        smUp.Clear();
    }
}

public enum KeyCode
{
    Escape = 27,
    Mouse0 = 323,
}

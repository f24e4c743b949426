using UnityEngine;

public class InputManager
{
    private static InputManager smInstance = new InputManager();

    public static InputManager Instance
    {
        get { return smInstance; }
    }

    /// <summary>
    /// True in the frame the finger touches down.
    /// </summary>
    public bool IsClick()
    {
        return Input.GetMouseButtonDown(0);
    }

    public bool IsPressed()
    {
        return Input.GetMouseButton(0);
    }
}

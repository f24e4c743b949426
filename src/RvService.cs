using System;

public abstract class RvService
{
    private static RvService smInstance;

    public static RvService Instance
    {
        get { return smInstance; }
    }

    public static void SetServiceImplementation(RvService implementation)
    {
        smInstance = implementation;
    }

    public abstract bool IsRvAvailable();

    /// <summary>
    /// onComplete gets true once the video was watched to the end and closed, and false when it
    /// could not show.
    /// </summary>
    public abstract void ShowRv(Action<bool> onComplete);
}

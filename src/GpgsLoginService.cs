/*
 * Holds the process-wide login implementation and static events for logging in and out.
 * Implementations call the Notify methods, and each of them raises its event only when it has
 * subscribers. Instance is null until an implementation is set.
 */
using System;

public abstract class GpgsLoginService
{
    private static GpgsLoginService smInstance;

    public static event Action OnLoggedIn;
    public static event Action OnLoggedOut;

    public static GpgsLoginService Instance
    {
        get { return smInstance; }
    }

    public static void SetServiceImplementation(GpgsLoginService implementation)
    {
        smInstance = implementation;
    }

    public static void NotifyLoggedIn()
    {
        if (OnLoggedIn != null)
        {
            OnLoggedIn();
        }
    }

    public static void NotifyLoggedOut()
    {
        if (OnLoggedOut != null)
        {
            OnLoggedOut();
        }
    }

    public abstract void Login();

    public abstract void Logout();

    public abstract bool IsLoggedIn();
}

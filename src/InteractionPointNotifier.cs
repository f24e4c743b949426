using System;

/// <summary>
/// Tells the run that the interactive tutorial waits for the user, and that the user answered.
/// </summary>
public class InteractionPointNotifier
{
    public event Action OnInteractionPointReached;
    public event Action OnUserInteractionCompleted;

    public void NotifyInteractionPointReached()
    {
        if (OnInteractionPointReached != null)
        {
            OnInteractionPointReached();
        }
    }

    public void NotifyUserInteractionCompleted()
    {
        if (OnUserInteractionCompleted != null)
        {
            OnUserInteractionCompleted();
        }
    }
}

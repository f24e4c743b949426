/*
 * Raises two parameterless events, one for reaching an interaction point and one for completing
 * the user interaction; with no subscribers, notifying does nothing.
 */
using System;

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

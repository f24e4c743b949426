/*
 * Static event hub that passes the state at each revive point to the current subscribers and does
 * nothing when there are none.
 */
using System;

public static class ReviveEventDispatcher
{
    public static event Action<ReviveState> OnRevivePointReached;

    public static void NotifyRevivePointReached(ReviveState reviveState)
    {
        if (OnRevivePointReached != null)
        {
            OnRevivePointReached(reviveState);
        }
    }
}

/*
 * Static event hub for rewarded-video impressions and watches. Each Notify passes the info to the
 * current subscribers and does nothing when there are none.
 */
using System;

public static class RvEventDispatcher
{
    public static event Action<RvInfo> OnRvImpression;
    public static event Action<RvInfo> OnRvWatch;

    public static void NotifyRvImpression(RvInfo rvInfo)
    {
        if (OnRvImpression != null)
        {
            OnRvImpression(rvInfo);
        }
    }

    public static void NotifyRvWatch(RvInfo rvInfo)
    {
        if (OnRvWatch != null)
        {
            OnRvWatch(rvInfo);
        }
    }
}

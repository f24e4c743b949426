/*
 * Forwards each analytics event name and its parameters unchanged to the PSDK manager's analytics
 * service.
 */
using System.Collections.Generic;
using TabTale.Plugins.PSDK;

public class PsdkAnalyticsService : AnalyticsService
{
    public override void LogEvent(string eventName, Dictionary<string, object> parameters)
    {
        PSDKMgr.Instance.GetAnalyticsService().LogEvent(eventName, parameters);
    }
}

/*
 * Holds one process-wide analytics implementation, which callers reach through Instance to log
 * named events with parameters. Instance is null until SetServiceImplementation is called.
 */
using System.Collections.Generic;

public abstract class AnalyticsService
{
    private static AnalyticsService smInstance;

    public static AnalyticsService Instance
    {
        get { return smInstance; }
    }

    public static void SetServiceImplementation(AnalyticsService implementation)
    {
        smInstance = implementation;
    }

    public abstract void LogEvent(string eventName, Dictionary<string, object> parameters);
}

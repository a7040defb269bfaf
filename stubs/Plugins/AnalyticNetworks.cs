// Stand-in for the analytics service: an event is written to the log (Debug.Log); nothing is sent.
using UnityEngine;

public static class AnalyticNetworks
{
    public static void LogEvent(string category, string action, string label, int value)
    {
        Debug.Log("Analytics: " + category + ", " + action + ", " + label + ", " + value);
    }
}

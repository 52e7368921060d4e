// Stand-in for the analytics service (Fabric / Firebase custom events): logs each event.
using System;

namespace Services
{
    public static class AnalyticsService
    {
        public static void LogEvent(string eventName)
        {
            Console.WriteLine("Analytics: " + eventName);
        }
    }
}

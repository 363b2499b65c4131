// Stand-in for the GameAnalytics SDK's GameAnalytics class: design events are printed and kept in
// DesignEvents ("name" or "name:value") for the tests to read.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static readonly List<string> DesignEvents = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            DesignEvents.Add(eventName);
            Console.WriteLine("[GameAnalytics] design event " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            string value = eventValue.ToString(CultureInfo.InvariantCulture);
            DesignEvents.Add(eventName + ":" + value);
            Console.WriteLine("[GameAnalytics] design event " + eventName + " = " + value);
        }
    }
}

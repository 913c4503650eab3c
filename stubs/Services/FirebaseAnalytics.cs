// Stand-in for Firebase's Firebase.Analytics.FirebaseAnalytics: LogEvent records each event as "name parameter value" in Events.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Events.Add(name + " " + parameterName + " " + parameterValue);
        }
    }
}

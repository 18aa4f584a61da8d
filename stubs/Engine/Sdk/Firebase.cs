// Stand-in for the Firebase Analytics SDK: records nothing the game reads.
namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue) { }
        public Parameter(string parameterName, long parameterValue) { }
        public Parameter(string parameterName, double parameterValue) { }
    }

    /// <summary>
    /// Calls do nothing here; Firebase Analytics records these events and user properties.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { }
        public static void LogEvent(string name, string parameterName, string parameterValue) { }
        public static void LogEvent(string name, string parameterName, int parameterValue) { }
        public static void LogEvent(string name, params Parameter[] parameters) { }
        public static void SetUserProperty(string name, string property) { }
    }
}

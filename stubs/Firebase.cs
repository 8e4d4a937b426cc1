// Stand-in for Firebase Analytics, which can't be had here: it prints each event it is given.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameter) => Console.WriteLine("analytics: " + name + " / " + parameter);
    }
}

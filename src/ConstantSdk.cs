using Firebase.Analytics;

public class ConstantSdk
{
    public static ConstantSdk sdkControl = new ConstantSdk();
    public void LogEventFirebase(string eventName, string eventParam)
    {
        FirebaseAnalytics.LogEvent(eventName, eventParam);
    }
}

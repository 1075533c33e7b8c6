// Stand-in for the Prime31 Twitter plugin (TwitterAndroid, TwitterManager): a status update prints
// the tweet and reports success at once through TwitterManager.requestDidFinishEvent.
using System;

public class TwitterManager
{
    public static Action<object> requestDidFinishEvent;
}

public class TwitterAndroid
{
    public static void init(string consumerKey, string consumerSecret)
    {
        Console.WriteLine("twitter: init");
    }

    public static void postStatusUpdate(string status)
    {
        Console.WriteLine("tweet: " + status);
        if (TwitterManager.requestDidFinishEvent != null) TwitterManager.requestDidFinishEvent(status);
    }
}

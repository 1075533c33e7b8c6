// Stand-in for the Prime31 Google Cloud Messaging plugin (GoogleCloudMessaging, GoogleCloudMessagingManager):
// register succeeds at once with a push token for this device; there are never notifications.
using System;
using UnityEngine;

public class GoogleCloudMessagingManager
{
    public static Action<string> registrationSucceededEvent;
    public static Action<string> registrationFailedEvent;
}

public class GoogleCloudMessaging
{
    public static void register(string senderId)
    {
        string token = "push-" + SystemInfo.deviceUniqueIdentifier;
        Console.WriteLine("push: registered, token " + token);
        if (GoogleCloudMessagingManager.registrationSucceededEvent != null) GoogleCloudMessagingManager.registrationSucceededEvent(token);
    }

    public static void checkForNotifications()
    {
        Console.WriteLine("push: no notifications");
    }
}

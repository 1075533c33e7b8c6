// Stand-in for the Prime31 Play Game Services plugin (PlayGameServices, GPGManager): authenticate
// succeeds at once; achievement progress is kept in memory and printed.
using System;
using System.Collections.Generic;

public class GPGManager
{
    public static Action<string> authenticationSucceededEvent;
    public static Action<string> authenticationFailedEvent;
}

public class PlayGameServices
{
    static bool signedIn;
    static Dictionary<string, string> achievements = new Dictionary<string, string>();

    public static void authenticate()
    {
        signedIn = true;
        Console.WriteLine("play games: signed in");
        if (GPGManager.authenticationSucceededEvent != null) GPGManager.authenticationSucceededEvent("player");
    }

    public static bool isSignedIn()
    {
        return signedIn;
    }

    public static void incrementAchievement(string achievementId, int numSteps)
    {
        string progress;
        achievements.TryGetValue(achievementId, out progress);
        // Increments only add to a stored count and never turn an achievement into "unlocked".
        // Play Games, by contrast, unlocks an incremental achievement once its total steps are
        // reached.
        if (progress != "unlocked") achievements[achievementId] = (int.Parse(progress ?? "0") + numSteps).ToString();
        Console.WriteLine("achievement: " + achievementId + " progress " + achievements[achievementId]);
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        achievements[achievementId] = "unlocked";
        Console.WriteLine("achievement: " + achievementId + " progress unlocked");
    }

    public static void showAchievements()
    {
        Console.WriteLine("achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
    }
}

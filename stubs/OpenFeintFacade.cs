/*
 * Stand-in for the leaderboard and sign-in service's facade: it notes the sign-in and prints the
 * dashboard being opened and each score submitted. Nothing is sent anywhere.
 */
using System;

public class OpenFeintFacade
{
    bool initialized;

    public void Init(string name, string productKey, string productSecret, string appId)
    {
        initialized = true;
        Console.WriteLine("[OpenFeint] signed in to " + name);
    }

    public bool isInitialized() { return initialized; }

    public void OpenDashboard() { Console.WriteLine("[OpenFeint] dashboard opened"); }

    public void SubmitScore(string leaderboardId, int score)
    {
        Console.WriteLine("[OpenFeint] score " + score + " submitted to leaderboard " + leaderboardId);
    }
}

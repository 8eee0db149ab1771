/*
 * Boots the game for tests on a new temporary data folder, first closing open sockets, pointing
 * the game at a lazily started shared server through an environment variable, and clearing static
 * state in the billing, platform, ad, notification, toast and analytics classes. Do and Find pass
 * text to Commands, and Logged captures standard error while an action runs.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the example does, on a fresh data folder, with one stand-in server for the
/// whole test run, and resets the stand-ins' static state.
/// </summary>
public static class TestGame
{
    static GameServer.Server server;

    public static string ServerUrl
    {
        get
        {
            // The server starts on the first read and is reused for the rest of the run.
            if (server == null)
            {
                server = GameServer.Server.Start();
            }
            return server.BaseUrl;
        }
    }

    public static string Boot(bool toMenu = true, string serverUrl = null)
    {
        // The frame loop holds a pool thread; sockets need others at once.
        System.Threading.ThreadPool.SetMinThreads(16, 16);
        foreach (WebSocketController socket in UnityEngine.Object.FindObjectsOfType<WebSocketController>())
        {
            socket.closeSocket();
        }
        // A given serverUrl overrides the shared server; null falls back to it and may start it.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl ?? ServerUrl);
        // A new GUID per call gives each boot an empty folder, and the path is returned to the
        // caller.
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Debug.Quiet = true;
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            Facebook.Unity.FB.LogOut();
        }
        Unibill.Unibiller.ResetForTest();
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        GooglePlayGames.PlayGamesPlatform.Instance.ReportedScores.Clear();
        GooglePlayGames.PlayGamesPlatform.Instance.ReportedProgress.Clear();
        GooglePlayGames.PlayGamesPlatform.Instance.ShownScreens.Clear();
        RGAdSupportManager.VideoAdLoaded = true;
        RGAdSupportManager.Free_Spin_cap_value = 3;
        NotificationServices.NotificationManager.Scheduled.Clear();
        RGPlugins.Utilities.AndroidUtil.Toasts.Clear();
        lock (Firebase.Analytics.FirebaseAnalytics.Events)
        {
            Firebase.Analytics.FirebaseAnalytics.Events.Clear();
        }
        Program.Boot(data);
        if (toMenu)
        {
            // Waits up to 10 seconds for MainMenu, then runs half a second more.
            Host.RunUntil(() => Host.ActiveSceneName == "MainMenu", 10f);
            Host.Run(0.5f);
        }
        return data;
    }

    public static string Do(string line) { return Commands.Execute(line); }

    // What the game logs while the action runs.
    public static string Logged(Action action)
    {
        TextWriter error = Console.Error;
        StringWriter seen = new StringWriter();
        Console.SetError(seen);
        Debug.Quiet = false;
        try
        {
            action();
        }
        finally
        {
            // The finally block restores the writer and quiet mode even if the action throws, so
            // later tests keep their output.
            Console.SetError(error);
            Debug.Quiet = true;
        }
        return seen.ToString();
    }

    public static GameObject Find(string path) { return Commands.Object(path); }
}

using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host: starts the stand-in game server (unless GAME_SERVER_URL names one), registers the
/// scenes, loads Splash, runs the frames and reads typed lines from standard input.
/// </summary>
public static class Program
{
    public static GameServer.Server StartServer()
    {
        if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
        {
            return null;
        }
        GameServer.Server server = GameServer.Server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
        Console.WriteLine("server " + server.BaseUrl);
        return server;
    }

    /// <summary>
    /// Fresh engine state with the three scenes registered; the tests start here too.
    /// </summary>
    public static void Boot(string dataPath)
    {
        Host.Reset(dataPath);
        Host.RegisterScene("Splash", SplashScene.Build);
        Host.RegisterScene("MainMenu", MainMenuScene.Build);
        Host.RegisterScene("OnLineMultiplayer", MatchScene.Build);
        Host.LoadScene("Splash");
    }

    public static void Main(string[] args)
    {
        GameServer.Server server = StartServer();
        string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-example-data");
        Boot(dataPath);
        Host.RunUntil(() => Host.ActiveSceneName == "MainMenu", 10f);
        Host.Run(1f);
        Console.WriteLine("scene " + Host.ActiveSceneName);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Console.Write(Commands.Execute(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Console.WriteLine("ok");
        }
        server?.Stop();
    }
}

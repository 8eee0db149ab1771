/*
 * Runs the whole program as a player would, with commands fed through standard input, and checks
 * what it prints: the first scene, a name change from typed text, and one error for an unknown
 * method.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests
{
    [Fact]
    public void TypedLinesDriveTheGameFromItsStart()
    {
        TestGame.Boot(false);
        // A fresh temp folder gives the run empty saved data. It is unset again in finally, along
        // with the restored console streams.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-host-" + Guid.NewGuid().ToString("N")));
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter screen = new StringWriter();
        try
        {
            Console.SetIn(new StringReader("tap Canvas/MainMenu closeAgreement\ntap Canvas/MainMenu playAsGuest\n"
                + "type Canvas/MainMenu/ProfileScreen/FirstPopup/NameInput Alice\ntap Canvas/MainMenu continueClick\nwait 1\n"
                + "show Canvas/MainMenu/TopBar\ntap Canvas/MainMenu noSuchMethod\n"));
            Console.SetOut(screen);
            Program.Main(new string[0]);
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        }
        string text = screen.ToString();
        Assert.StartsWith("scene MainMenu", text);
        Assert.Contains("+ PlayerName \"Alice\"", text);
        Assert.Contains("error: no method noSuchMethod on Canvas/MainMenu", text);
        // Splitting on error: gives two parts only when exactly one error line was printed.
        Assert.Equal(2, text.Split("error:").Length);
        Assert.Empty(Host.Errors);
    }
}

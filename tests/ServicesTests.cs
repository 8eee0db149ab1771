/*
 * Tests the game's wrappers for Google Play Games, Firebase Analytics, Android social sharing and
 * the Zapr video ad plugin by reading what reached the platform classes. These are the reported
 * achievements, scores and screens, the logged analytics events, and the call strings kept in
 * AndroidJavaObject.Log. Each test boots the game and clears or counts the list it reads before
 * the step it checks. Listener records ad callbacks as strings, so their order can be checked in
 * one assert.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    static PlayGamesPlatform Play { get { return PlayGamesPlatform.Instance; } }

    /// <summary>
    /// Returns the keys of reported progress, in report order.
    /// </summary>
    static List<string> Unlocked() { return Play.ReportedProgress.Select(p => p.Key).ToList(); }

    [Fact]
    public void AchievementsUnlockOnlyAtExactThresholdsAndScoresReachThePlatform()
    {
        TestGame.Boot();
        Assert.Equal(IronSource.pluginVersion(), GameObject.Find("PluginVersionText").GetComponent<Text>().text);
        AchievementScript achievements = Object.FindObjectOfType<AchievementScript>();
        GooglePlayIntegration play = GooglePlayIntegration.SharedInstance;
        Assert.True(Social.localUser.authenticated);

        // With 4 multiplayer wins and 6 computer wins, only the ten-total-wins achievement is
        // reported.
        PlayerPrefs.SetInt("WinMatchCount", 4);
        PlayerPrefs.SetInt("WinComputerMatchCount", 6);
        achievements.totalWinVsMultiplayer();
        Assert.Equal(new[] { "ACHIEVEMENT_ID_TOTAL_WINS_10" }, Unlocked());

        // Cleared so each assert sees only the reports from the step before it.
        Play.ReportedProgress.Clear();
        PlayerPrefs.SetInt("WinMatchCount", 5);
        // Five multiplayer wins and a streak of three each hit a threshold.
        GameControler.SharedInstance.consecutuiveMultiPlayerWin = 3;
        achievements.totalWinVsMultiplayer();
        Assert.Equal(new[] { "ACHIEVEMENT_ID_MULTIPLAYER_WINS_5", "ACHIEVEMENT_ID_MULTIPLAYER_STREAK_3" }, Unlocked());

        Play.ReportedProgress.Clear();
        PlayerPrefs.SetInt("WinMatchCount", 6);
        // Twenty-five computer wins and a streak of ten do the same for the computer achievements.
        PlayerPrefs.SetInt("WinComputerMatchCount", 25);
        GameControler.SharedInstance.consecutuiveComputerWin = 10;
        achievements.totalWinVsComputer();
        Assert.Equal(new[] { "ACHIEVEMENT_ID_COMPUTER_WINS_25", "ACHIEVEMENT_ID_COMPUTER_STREAK_10" }, Unlocked());

        play.submitScoreMultiplayer(42);
        play.submitScoreComputer(7);
        play.showLeaderboardMultiplayer();
        play.showAchievements();
        // Scores reach their two leaderboards in call order.
        Assert.Equal(new[] { new KeyValuePair<string, long>("CgkIhdah2-cZEAIQGw", 42), new KeyValuePair<string, long>("CgkIhdah2-cZEAIQGg", 7) }, Play.ReportedScores);
        Assert.Equal(new[] { "leaderboard CgkIhdah2-cZEAIQGw", "achievements" }, Play.ShownScreens);

        // Logging out sets forcecancel to 1 and shows one toast; logging in after that leaves the
        // user unauthenticated.
        play.logout();
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("forcecancel"));
        Assert.Single(RGPlugins.Utilities.AndroidUtil.Toasts);
        play.login();
        Assert.False(Social.localUser.authenticated);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnalyticsEventsReachTheStandInOnlyAfterTheDependencyCheck()
    {
        TestGame.Boot();
        // Logs from a new component before the dependency check ends; the missing login event
        // below shows that this call was not sent.
        FireBaseAnalyticsIntegration early = new GameObject("Early").AddComponent<FireBaseAnalyticsIntegration>();
        early.LogEvent();
        Object.Destroy(early.gameObject);
        FireBaseAnalyticsIntegration analytics = FireBaseAnalyticsIntegration.SharedInstance;
        Assert.True(Host.RunUntil(() => Names().Contains("gameLaunch"), 5f));
        Assert.DoesNotContain("login", Names());

        GameControler.SharedInstance.currentWiningPrice = 300;
        // Counts the events so far, so only the five calls below are compared.
        int before = Names().Count;
        analytics.LogEvent();
        // The parameterless, float and int overloads send login, progress and post_score.
        analytics.LogEvent(0.5f);
        analytics.LogEvent(3);
        analytics.LogEvent("Share", "Platform", "mail");
        analytics.LogEvent("Online_Multiplayer_Start", "Room", "100", "2", Currency_Value: -100, Account_Balance: 900);
        Assert.Equal(new[] { "login", "progress", "post_score", "Share", "Online_Multiplayer_Start" }, Names().Skip(before));
        LoggedEvent[] sent;
        // Read under the same lock that Names uses.
        lock (FirebaseAnalytics.Events)
        {
            sent = FirebaseAnalytics.Events.Skip(before).ToArray();
        }
        // Each overload sends the values it is given.
        Assert.Equal((0.5, 3L), ((double)sent[1].Parameters.Single().Value, System.Convert.ToInt64(sent[2].Parameters.Single().Value)));
        // The value after Room is sent as Param_1, together with the named values.
        Assert.Equal(new[] { "100", "-100", "900" }, new[] { "Param_1", "Currency_Value", "Account_Balance" }.Select(n => sent[4].Parameters.Single(p => p.Name == n).Value.ToString()));
    }

    static List<string> Names()
    {
        lock (FirebaseAnalytics.Events)
        {
            return FirebaseAnalytics.Events.Select(e => e.Name).ToList();
        }
    }

    [Fact]
    public void SocialShareHandsTheDeviceTheComputedArgumentsAndCallsBack()
    {
        TestGame.Boot();
        // Cleared so the asserts see only this test's calls.
        AndroidJavaObject.Log.Clear();
        RGSocialShare.ShareTextToAll("Play with me", "Invite");
        Assert.Contains("com.welvinorgames.plugins.socialshare.SocialClass.OnSocialShareText(com.unity3d.player.UnityPlayer.currentActivity, Play with me, Invite, " + RGSocialShare.bundlesCsv + ")", AndroidJavaObject.Log);
        // bundlesCsv joins several values with commas and no spaces.
        Assert.DoesNotContain(" ", RGSocialShare.bundlesCsv);
        Assert.Contains(",", RGSocialShare.bundlesCsv);

        RGSocialShare.ShareImageToAll(new byte[] { 1, 2, 3 }, "Look", "Pic");
        Assert.Contains(AndroidJavaObject.Log, l => l.EndsWith("OnSocialShareImageText(com.unity3d.player.UnityPlayer.currentActivity.getApplicationContext, Look, Pic, AQID, " + RGSocialShare.bundlesCsv + ")"));
        RGSocialShare.ShareVideoToAll("clip.mp4", "Watch", "Video");
        Assert.Contains(AndroidJavaObject.Log, l => l.Contains("OnSocialShareVideoText(") && l.Contains("Watch, Video, clip.mp4"));
        // Without the config file, shares still reach the device.
        string resources = Resources.RootPath;
        // Pointing Resources at the temp directory hides the config file; the finally restores it
        // for later tests.
        Resources.RootPath = System.IO.Path.GetTempPath();
        try
        {
            RGSocialShare.ShareTextToAll("Hi", "T");
            RGSocialShare.ShareImageToAll(new byte[] { 1 }, "Hi", "I");
            RGSocialShare.ShareVideoToAll("v.mp4", "Hi", "V");
        }
        finally
        {
            Resources.RootPath = resources;
        }
        // All three shares made without the config still reached the device.
        Assert.Equal(3, AndroidJavaObject.Log.Count(l => l.Contains(", Hi, ")));
        RGSocialShare.CopyTextToClipboard("code 42");
        Assert.Contains(AndroidJavaObject.Log, l => l.EndsWith("newPlainText(simple text, code 42)"));
        Assert.Contains(AndroidJavaObject.Log, l => l.EndsWith(".setPrimaryClip(android.content.ClipData.newPlainText)"));

        AndroidJavaObject.Log.Clear();
        RGSocialShare share = Object.FindObjectOfType<RGSocialShare>();
        // One frame is enough for the coroutine to capture and share the screenshot.
        share.StartCoroutine(RGSocialShare.CaptureScreenShot("Score", "Shot"));
        Host.Frame();
        Assert.Contains(AndroidJavaObject.Log, l => l.Contains("OnSocialShareImageText(") && l.Contains("Score, Shot, iVBOR"));

        // The device's answers reach the menu scene's handlers.
        System.IO.TextWriter output = System.Console.Out;
        System.IO.StringWriter seen = new System.IO.StringWriter();
        // Console output is captured so the handlers' lines can be compared; the finally restores
        // it even if a tap fails.
        System.Console.SetOut(seen);
        try
        {
            TestGame.Do("tap RGSocialShare SendMessage OnSocialShareComplete com.example.mail");
            TestGame.Do("tap RGSocialShare SendMessage OnSocialShareDismiss back");
        }
        finally
        {
            System.Console.SetOut(output);
        }
        // Carriage returns are removed so the comparison holds with any line ending.
        Assert.Equal("share: sent with com.example.mail\nshare: closed back\n", seen.ToString().Replace("\r", string.Empty));
        Assert.Empty(Host.Errors);
    }

    class Listener : IZaprVideoAdListener, IZaprAdStatusListener
    {
        public readonly List<string> Calls = new List<string>();
        public void onResponseReceived(string vastXml) { Calls.Add("response " + vastXml); }
        public void onVideoAdReady(string vastXml) { Calls.Add("ready " + vastXml); }
        public void onVideoAdStarted() { Calls.Add("started"); }
        public void onVideoAdClicked() { Calls.Add("clicked"); }
        public void onVideoAdFinished() { Calls.Add("finished"); }
        public void onVideoPlayerClosed() { Calls.Add("closed"); }
        public void onVideoAdError(string error) { Calls.Add("error " + error); }
        public void onAdAlreadyLoaded(string adUnitId) { Calls.Add("loaded " + adUnitId); }
        public void onAdRequestBlocked(int seconds, string adUnitId) { Calls.Add("blocked " + seconds + " " + adUnitId); }
    }

    [Fact]
    public void ZaprAdsPushOnlyChangedSettingsAndDeliverNativeEvents()
    {
        TestGame.Boot();
        ZaprVideoAdPlugin ads = new GameObject("ZaprAds").AddComponent<ZaprVideoAdPlugin>();
        Listener listener = new Listener();
        AndroidJavaObject.Log.Clear();
        ads.setTestModeEnabled(true);
        ads.setUserInfo(150, null);
        ads.loadVideoAd("unit1", listener);
        // Keeps each call from the last dot before its parenthesis, so "a.b.Plugin.loadVideoAd(x)"
        // becomes "loadVideoAd(x)".
        string[] calls = AndroidJavaObject.Log.Select(l => l.Substring(l.LastIndexOf('.', l.IndexOf('(')) + 1)).ToArray();
        // The user info of 150 with a null second value was not sent; only test mode, the close
        // button and the load reached the plugin.
        Assert.Equal(new[] { "setTestModeEnabled(True)", "enableVideoAdCloseButton(False)", "loadVideoAd(com.unity3d.player.UnityPlayer.currentActivity, unit1, ZaprAds)" }, calls);

        AndroidJavaObject.Log.Clear();
        ads.setUserInfo(30, "female");
        ads.setLogLevel("WARN");
        ads.setLogLevel("loud");
        ads.loadVideoAd("unit2", listener);
        Assert.Contains(AndroidJavaObject.Log, l => l.EndsWith("setUserInfo(30, female)"));
        // WARN is sent once, lowercased, and the unknown level loud is never sent.
        Assert.Single(AndroidJavaObject.Log, l => l.Contains("setLogLevel(warn)"));
        Assert.DoesNotContain(AndroidJavaObject.Log, l => l.Contains("loud"));

        // A null unit id reports an error to the listener instead of loading.
        ads.loadVideoAd(null, listener);
        ads.setAdStatusListener(listener);
        foreach (string e in new[] { "onZaprVideoAdReady", "onZaprVideoAdStarted", "onZaprVideoAdFinished", "onZaprVideoPlayerClosed" })
        {
            ads.gameObject.SendMessage(e, "x");
        }
        ads.gameObject.SendMessage("onZaprVideoAdAlreadyLoaded", "unit2");
        // The blocked event's argument carries the seconds and the unit id, split at the bar.
        ads.gameObject.SendMessage("onZaprVideoAdRequestBlocked", "30|unit1");
        Assert.Equal(new[] { "error AdUnitId is invalid", "ready x", "started", "finished", "closed", "loaded unit2", "blocked 30 unit1" }, listener.Calls);
        Assert.Empty(Host.Errors);
    }
}

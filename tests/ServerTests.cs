/*
 * Boots the game and compares what the client builds or stores with what the server holds.
 * Expected values come from server-config.json, which Config reads from beside the server's
 * assembly. Popup texts come from the game's own textData through Text. The failure test writes a
 * copy of the config with empty room lists to a temp file and starts its own server on it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Server addresses, guest registration (the server's half), betting rooms.
public class ServerTests
{
    static GameControler Game { get { return GameControler.SharedInstance; } }

    static JsonNode Config()
    {
        // Parsed fresh on each call with JSON comments skipped, so a test can change the returned
        // node without affecting other tests.
        return JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer.Server).Assembly.Location), "server-config.json")), null, new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip });
    }

    /// <summary>
    /// Takes the first entry of a key in textData's resultObject, the same text the game shows.
    /// </summary>
    static string Text(string key) { return Game.textData["resultObject"][key][0].ToString(); }

    static string Label(Transform room, string name) { return room.Find(name).GetComponent<Text>().text; }

    [Fact]
    public void AddressesAreBuiltFromTheSetting()
    {
        TestGame.Boot();
        string http = TestGame.ServerUrl, ws = http.Replace("http://", "ws://");
        Assert.StartsWith("http://127.0.0.1:", http);
        WebServicesConstants urls = WebServicesConstants.instance;
        // Every public string field must start with the ws base when its name starts with SOCKET
        // or is socketBaseUrl, and with the http base otherwise.
        foreach (FieldInfo f in typeof(WebServicesConstants).GetFields().Where(f => f.FieldType == typeof(string)))
        {
            Assert.StartsWith(f.Name.StartsWith("SOCKET") || f.Name == "socketBaseUrl" ? ws : http, (string)f.GetValue(urls));
        }
        Assert.Equal(ws + "ludogame", urls.SOCKET_ADDRESS);
        Assert.Equal(ws + "ludogameWithFriends", urls.SOCKET_PLAY_WITH_FRIENDS_ADDRESS);
        Assert.Equal(http + "users/registerUser", urls.SIGN_UP_LINK);
        // Without the setting, the built-in address is reached over TLS only.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        // Awake rebuilds the addresses while the variable is unset. The variable is restored
        // before the asserts, so the second Awake points the instance back at the test server.
        urls.SendMessage("Awake");
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", http);
        Assert.StartsWith("https://", urls.SIGN_UP_LINK);
        Assert.StartsWith("wss://", urls.SOCKET_ADDRESS);
        urls.SendMessage("Awake");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GuestRegistrationTakesTheUserIdWheelPrizesAndDailyReward()
    {
        TestGame.Boot();
        TestGame.Do("tap Canvas/MainMenu closeAgreement");
        TestGame.Do("tap Canvas/MainMenu playAsGuest");
        TestGame.Do("tap Canvas/MainMenu continueClick");
        // spin7, the last of the eight prize keys, shows that the registration answer has been
        // stored.
        Assert.True(Host.RunUntil(() => PlayerPrefs.HasKey("spin7"), 5f));
        Assert.True(Game.USER_ID > 0);
        Assert.Equal(Game.USER_ID, PlayerPrefs.GetInt("USER_ID"));
        // The config must list exactly eight prizes, matched in order to keys spin0 to spin7.
        Assert.Equal(Config()["spinWheelPrizes"].AsArray().Select(p => (int)p), Enumerable.Range(0, 8).Select(i => PlayerPrefs.GetInt("spin" + i)));
        Assert.Equal(1, Game.day);
        Assert.Equal((int)Config()["dailyRewards"][0], Game.dailyBonus);
        GameObject daily = EventManage.SharedInstance.dailyRewardPanel;
        Assert.False(daily.activeSelf);
        // The panel is shut at first and opens within three seconds.
        Assert.True(Host.RunUntil(() => daily.activeSelf, 3f));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DailyRewardWaitsForClosedScreensAndIsDueOncePerDay()
    {
        TestGame.Boot();
        GameObject daily = EventManage.SharedInstance.dailyRewardPanel;
        FBholder.SharedInstance.playAsGuest();
        // Registers without continueClick; with day 1 set and three seconds run, the panel still
        // stays closed.
        WebServices.SharedInstance.CallRegister(false);
        Assert.True(Host.RunUntil(() => Game.day == 1, 5f));
        Host.Run(3f);
        Assert.False(daily.activeSelf);
        int id = Game.USER_ID;
        // Continuing afterwards keeps the same user id and still shows no panel.
        FBholder.SharedInstance.continueClick();
        Host.Run(3f);
        Assert.Equal(id, Game.USER_ID);
        Assert.False(daily.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RoomsAreListedWithPricesAndATapStartsTheSearchWhenCoinsCoverTheFee()
    {
        TestGame.Boot();
        EventManage menu = EventManage.SharedInstance;
        Transform list = menu.roomListScreen.transform;
        JsonArray two = Config()["twoPlayerRooms"].AsArray(), four = Config()["fourPlayerRooms"].AsArray();
        menu.SelectMode("online2");
        // Expects one list child per configured room, with the loading screen closed.
        Assert.True(Host.RunUntil(() => list.childCount == two.Count && !menu.loadingScreen.activeSelf, 5f));
        for (int i = 0; i < two.Count; i++)
        {
            Assert.Equal("Room" + two[i]["id"], list.GetChild(i).name);
            Assert.Equal(two[i]["winningPrize"].ToString(), Label(list.GetChild(i), "WinPrice"));
            Assert.Equal(two[i]["bettingPrize"].ToString(), Label(list.GetChild(i), "EntryFee"));
            // Prices are also stored in PlayerPrefs under keys indexed by the room's position in
            // the list.
            Assert.Equal((int)two[i]["bettingPrize"], PlayerPrefs.GetInt("twoPlayerBating" + i));
            Assert.Equal((int)two[i]["winningPrize"], PlayerPrefs.GetInt("twoPlayerWinning" + i));
        }
        Transform room = list.GetChild(0);
        GameObject search = OnlinePlayerDataManager.instance.onlineMultiplyerPanel;
        // With no coins added yet, tapping the room shows the not-enough-coins popup and opens no
        // search.
        room.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Text("txtnotenoughcoins"), MessageScript.SharedInstance.txtMessage.text);
        Assert.True(MessageScript.SharedInstance.popup.activeSelf);
        Assert.False(search.activeSelf);
        // After UpdateCoin with the first room's fee, the room's Button opens the search and sets
        // the winning prize.
        Game.UpdateCoin((int)two[0]["bettingPrize"]);
        room.Find("Button").GetComponent<Button>().onClick.Invoke();
        Assert.True(search.activeSelf);
        Assert.Equal((int)two[0]["winningPrize"], Game.currentWiningPrice);
        Assert.True(Host.RunUntil(() => search.transform.Find("Two_Player/Time_Background").gameObject.activeSelf, 5f));
        menu.BackClick();
        Assert.False(search.activeSelf);
        menu.SelectMode("online4");
        Assert.True(Host.RunUntil(() => !menu.loadingScreen.activeSelf, 5f));
        // The four-player rooms replace the two-player children, in config order.
        Assert.Equal(four.Select(r => "Room" + r["id"]), list.Cast<Transform>().Select(t => t.name));
        for (int i = 0; i < four.Count; i++)
        {
            Assert.Equal(new[] { "bettingPrize", "winningPrize", "secondPlace", "thirdPlace" }.Select(k => (int)four[i][k]),
                new[] { "multiplayerBatingPrice", "multiplayerWinningPrice", "multiPlayerSecondWin", "multiPlayerThirdWin" }.Select(k => PlayerPrefs.GetInt(k + i)));
        }
        Transform last = list.GetChild(four.Count - 1);
        Assert.Equal(four[four.Count - 1]["secondPlace"].ToString(), Label(last, "SecondWinPrice"));
        Assert.Equal(four[four.Count - 1]["thirdPlace"].ToString(), Label(last, "ThirdWinPrice"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AFailedRoomAnswerShowsTheMessage()
    {
        JsonNode config = Config();
        config["twoPlayerRooms"] = new JsonArray();
        config["fourPlayerRooms"] = new JsonArray();
        string path = Path.Combine(Path.GetTempPath(), "no-rooms-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, config.ToJsonString());
        GameServer.Server server = GameServer.Server.Start(path);
        try
        {
            TestGame.Boot(serverUrl: server.BaseUrl);
            EventManage menu = EventManage.SharedInstance;
            MessageScript message = MessageScript.SharedInstance;
            // Runs two passes with empty room lists, then one with the server stopped; each must
            // show the same not-found popup and leave the list empty.
            foreach (string mode in new[] { "online2", "online4", "stopped" })
            {
                if (mode == "stopped")
                {
                    server.Stop();
                }
                // Closing the popup first means the check sees this pass's message and not the
                // previous one.
                message.closeMessage();
                menu.SelectMode(mode == "stopped" ? "online2" : mode);
                // The mode string names the failing pass.
                Assert.True(Host.RunUntil(() => message.popup.activeSelf && !menu.loadingScreen.activeSelf, 5f), mode);
                Assert.Equal(Text("txtroomdatanotfound"), message.txtMessage.text);
                Assert.Equal(Text("txtroomdataheading"), message.txtHeading.text);
                Assert.Equal(0, menu.roomListScreen.transform.childCount);
            }
            Assert.Empty(Host.Errors);
        }
        finally
        {
            // Runs after a failed assert too; on the normal path this is a second Stop.
            server.Stop();
        }
    }
}

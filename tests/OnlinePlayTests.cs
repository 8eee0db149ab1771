/*
 * Drives the online search, match, chat and gift flows against the game server, with other users
 * joining through their own WebSockets. Search registers those users over HTTP, logs the game in
 * as a guest and taps a room; TwoPlayerMatch then joins one Player and waits for the match scene.
 * Tests compare labels, GameControler state and the frames each Player received. Every
 * Host.RunUntil wait is asserted, and each test ends by asserting that Host.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlinePlayTests
{
    /// <summary>
    /// Root of the search panel; the Two_Player and Four_Player cards and the lblTimeOut notice sit
    /// under it.
    /// </summary>
    const string Panel = "Canvas/MainMenu/OnlinePlayerDataManager/onlineMultiplyerPanel";

    // The frame loop keeps the test's pool thread busy; the in-process server and sockets need others.

    /// <summary>
    /// The other player: a registered user on its own socket, keeping every frame the server sends.
    /// </summary>
    sealed class Player : IDisposable
    {
        public readonly int Id;
        readonly ClientWebSocket ws = new ClientWebSocket();
        /// <summary>
        /// Receive writes it on a pool thread while Of reads it on the test thread, so both take
        /// lock(frames).
        /// </summary>
        readonly List<JsonElement> frames = new List<JsonElement>();

        /// <summary>
        /// Blocks until the socket is connected and the join frame is sent, then starts Receive
        /// without awaiting it, so frames collect in the background. imageId 2 is why the joined
        /// player's photo is later checked for a sprite named "2".
        /// </summary>
        public Player(int id, string name, int players, int bet)
        {
            Id = id;
            ws.ConnectAsync(new Uri("ws" + TestGame.ServerUrl.Substring(4) + "ludogame"), CancellationToken.None).Wait();
            Send(new { type = "join", userId = id, userName = name, imageId = 2, players, bet, create = false });
            Task.Run(Receive);
        }

        public void Say(string text) { Send(new { type = "message", text }); }

        void Send(object message)
        {
            // Waiting keeps sends one at a time, as a ClientWebSocket allows only one pending
            // send.
            ws.SendAsync(new ArraySegment<byte>(JsonSerializer.SerializeToUtf8Bytes(message)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }

        async Task Receive()
        {
            // A message longer than the buffer arrives in pieces, which are appended until
            // EndOfMessage.
            byte[] buffer = new byte[8192];
            StringBuilder text = new StringBuilder();
            while (ws.State == WebSocketState.Open)
            {
                WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                text.Append(Encoding.UTF8.GetString(buffer, 0, r.Count));
                if (r.EndOfMessage && r.MessageType == WebSocketMessageType.Text)
                {
                    // Clone copies the root out of its JsonDocument, so the kept element stays
                    // valid after the parse.
                    lock (frames) frames.Add(JsonDocument.Parse(text.ToString()).RootElement.Clone());
                    text.Clear();
                }
            }
        }

        /// <summary>
        /// Returns a snapshot in arrival order, so callers can enumerate it while frames keep
        /// arriving; GetProperty throws if a kept frame has no method.
        /// </summary>
        public List<JsonElement> Of(string method)
        {
            lock (frames) return frames.Where(f => f.GetProperty("method").GetString() == method).ToList();
        }

        public string[] Texts(string method) { return Of(method).Select(f => f.GetProperty("text").GetString()).ToArray(); }

        /// <summary>
        /// Abort drops the connection without a close handshake; the four-player test uses this to
        /// make a player leave mid-match.
        /// </summary>
        public void Dispose() { ws.Abort(); ws.Dispose(); }
    }

    static GameControler Game { get { return GameControler.SharedInstance; } }

    static string Label(string path) { return Host.Find(path).GetComponent<Text>().text; }

    /// <summary>
    /// Asserting the parse makes a malformed colour string fail the test rather than compare
    /// against a default Color.
    /// </summary>
    static Color Hex(string hex)
    {
        Color c;
        Assert.True(ColorUtility.TryParseHtmlString(hex, out c));
        return c;
    }

    static int Register(string name)
    {
        using (HttpClient http = new HttpClient())
        {
            // Uses a fresh deviceId on every call. The name is spliced into the JSON unescaped, so
            // it must not contain quotes or backslashes.
            string body = "{\"deviceId\":\"" + Guid.NewGuid().ToString("N") + "\",\"userName\":\"" + name + "\"}";
            string answer = http.PostAsync(TestGame.ServerUrl + "users/registerUser", new StringContent(body)).Result.Content.ReadAsStringAsync().Result;
            return JsonDocument.Parse(answer).RootElement.GetProperty("resultObject").GetProperty("userId").GetInt32();
        }
    }

    // Registers the others first (lower ids), logs in as a guest, opens the mode's rooms and taps one.
    static int[] Search(string mode, string room, params string[] others)
    {
        int[] ids = others.Select(Register).ToArray();
        // Sets 1000 coins before login, so the tapped room's entry fee is covered.
        PlayerPrefs.SetInt("TotalCoin", 1000);
        TestGame.Do("tap Canvas/MainMenu playAsGuest");
        TestGame.Do("tap Canvas/MainMenu continueClick");
        // USER_ID stays 0 until the guest registration answer is stored.
        Assert.True(Host.RunUntil(() => Game.USER_ID != 0, 5f));
        TestGame.Do("tap Canvas/MainMenu SelectMode " + mode);
        // The room list is built from the server's answer, so rooms appear only after it arrives.
        Assert.True(Host.RunUntil(() => Host.Find("Canvas/MainMenu/RoomList/" + room) != null, 5f));
        TestGame.Do("tap Canvas/MainMenu handleBatings Canvas/MainMenu/RoomList/" + room);
        return ids;
    }

    static Player TwoPlayerMatch()
    {
        TestGame.Boot();
        Player bob = new Player(Search("online2", "Room2", "Bob")[0], "Bob", 2, 500);
        // Allows ten seconds for the match scene, then runs 0.2 seconds more before returning; the
        // caller owns and disposes the Player.
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "OnLineMultiplayer", 10f));
        Host.Run(0.2f);
        return bob;
    }

    [Fact]
    public void RoomTapSearchesFillsTheCardAndAFullRoomStartsTheMatchWithColoursById()
    {
        TestGame.Boot();
        int bobId = Search("online2", "Room2", "Bob")[0];
        string two = Panel + "/Two_Player/";
        Assert.True(Host.RunUntil(() => Label(two + "Time_Background/lblTime") == "00:59", 3f));
        Assert.StartsWith("Players Online : ", Label(two + "Treaser_Box/PlayersOnline"));
        Assert.Equal("Searching...", Label(two + "PlayerData2/lblName"));
        using (Player bob = new Player(bobId, "Bob", 2, 500))
        {
            // Waits for both sides: two player details in the game and exactly one
            // SHOW_PLAYERS_IN_ROOM frame at the joined socket.
            Assert.True(Host.RunUntil(() => Game.onlinePlayersDetails.Count == 2 && bob.Of("SHOW_PLAYERS_IN_ROOM").Count == 1, 10f));
            Assert.Equal("Bob", Label(two + "PlayerData2/lblName"));
            Assert.Equal("2", Host.Find(two + "PlayerData2/Photo").GetComponent<Image>().sprite.name);
            Assert.Equal("Players Online : " + bob.Of("SHOW_PLAYERS_IN_ROOM").Last().GetProperty("normalOnlinePlayers"), Label(two + "Treaser_Box/PlayersOnline"));
            int me = Game.USER_ID;
            // The other user registered first, so its id is lower. Colours follow id order, giving
            // blue to the lower id and green to the game's player.
            Assert.True(bobId < me);
            Assert.Equal(new[] { bobId + " blue", me + " green" }, Game.onlinePlayersDetails.Select(p => p.id + " " + p.colorName));
            Assert.Equal("green", Game.serverGivenColor);
            Assert.Equal("Bob", Game.name2);
            Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "OnLineMultiplayer", 3f));
            Host.Run(0.1f);
            Assert.Equal("" + bobId, Label("Board/PlayerContainer/BlueGroup/user_id"));
            Assert.Equal("" + me, Label("Board/PlayerContainer/GreenGroup/user_id"));
            // The red seat stays hidden in a two-player match.
            Assert.False(Host.Find("Board/PlayerContainer/RedGroup").activeSelf);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FriendSearchWithNobodyTimesOutAndALostSocketSaysSoAndBothGoBack()
    {
        // The test runs its own server so it can stop it mid-search.
        GameServer.Server own = GameServer.Server.Start();
        try
        {
            TestGame.Boot(serverUrl: own.BaseUrl);
            // With friends no bots are asked for, so nobody comes.
            Search("friends2", "Room1");
            GameObject panel = Host.Find(Panel);
            Text notice = Host.Find(Panel + "/lblTimeOut").GetComponent<Text>();
            // 65 seconds covers the whole 59-second countdown plus the time until the notice
            // shows.
            Assert.True(Host.RunUntil(() => notice.gameObject.activeSelf, 65f));
            Assert.Equal("No players found, time out!", notice.text);
            Assert.True(Host.RunUntil(() => !panel.activeSelf, 2f));
            Assert.True(Host.Find("Canvas/MainMenu/RoomList").activeSelf);

            // Another room (so the closed socket's room cannot take the join), then the server goes.
            TestGame.Do("tap Canvas/MainMenu handleBatings Canvas/MainMenu/RoomList/Room2");
            Assert.True(Host.RunUntil(() => Label(Panel + "/Two_Player/Time_Background/lblTime") == "00:59", 3f));
            // Stopping the server during the second search drops the game's socket, which shows a
            // different notice on the same label.
            own.Stop();
            Assert.True(Host.RunUntil(() => notice.gameObject.activeSelf, 10f));
            Assert.Equal("Connection lost!", notice.text);
            Assert.True(Host.RunUntil(() => !panel.activeSelf, 2f));
            Assert.Empty(Host.Errors);
        }
        finally
        {
            // Runs even after a failed assert; on the normal path this is a second Stop.
            own.Stop();
        }
    }

    [Fact]
    public void FirstUserGetsBotsAtThirtySecondsAndTheChatHasPrivateRoomsAndLeavers()
    {
        TestGame.Boot();
        int[] ids = Search("online4", "Room6", "Ann", "Ben");
        string four = Panel + "/Four_Player/";
        Assert.True(Host.RunUntil(() => Label(four + "Time_Background/lblTime") == "00:59", 3f));
        // The game searched before anyone joined, so it is the room's first user.
        Assert.True(GameControler.isFirstUser);
        using (Player ann = new Player(ids[0], "Ann", 4, 500))
        {
            Assert.True(Host.RunUntil(() => Label(four + "PlayerData2/lblName") == "Ann", 3f));
            using Player ben = new Player(ids[1], "Ben", 4, 500);
            Assert.True(Host.RunUntil(() => Label(four + "PlayerData3/lblName") == "Ben", 3f));
            // Counting down from 00:59, the clock reaches 00:31 about 28 seconds later, inside the
            // 30-second limit.
            Assert.True(Host.RunUntil(() => Label(four + "Time_Background/lblTime") == "00:31", 30f));
            Assert.Empty(ann.Of("GET_OPPONENTS_DETAILS"));
            // The fourth seat fills within 2 more seconds without a fourth socket joining.
            Assert.True(Host.RunUntil(() => Game.onlinePlayersDetails.Count == 4, 2f));
            // The real users keep id order and take blue, yellow and green; the added seat comes
            // last, with red and an id of at least 900000.
            Assert.Equal(new[] { ann.Id + " blue", ben.Id + " yellow", Game.USER_ID + " green" }, Game.onlinePlayersDetails.Take(3).Select(p => p.id + " " + p.colorName));
            Assert.True(Game.onlinePlayersDetails[3].id >= 900000 && Game.onlinePlayersDetails[3].colorName == "red");
            Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "OnLineMultiplayer", 3f));
            Host.Run(0.2f);
            Assert.Equal(new[] { "Ann", "Ben", Game.onlinePlayersDetails[3].userName }, new[] { 1, 2, 3 }.Select(i => Label("Canvas/Chat/Chat_Rooms/Player" + i + "/Name")));

            // A private message to Ann, then Ann's to Ben (not shown here) and to this player.
            TestGame.Do("tap Canvas/Chat setChatRoom Canvas/Chat/Chat_Rooms/Player1");
            TestGame.Do("type Canvas/Chat/InputField hi Ann");
            TestGame.Do("tap Canvas/Chat sendInputFieldData");
            Assert.True(Host.RunUntil(() => ann.Texts("SHOW_MESSAGE").Length == 1, 5f));
            string sent = ann.Texts("SHOW_MESSAGE")[0];
            Assert.EndsWith("_" + ann.Id, sent);
            // The typed greeting is 6 characters and the text ends with "_" plus the id. With id
            // 12 and a one-character separator s, the text is 10 long and Substring(6, 2) yields s
            // followed by "_".
            string separator = sent.Substring(6, sent.Length - 6 - ("" + ann.Id).Length);
            Transform room1 = Host.Find("Canvas/Chat/Background/Rooms/Player1/Content").transform;
            Transform all = Host.Find("Canvas/Chat/Background/Rooms/All/Content").transform;
            ann.Say("for Ben" + separator + ben.Id);
            ann.Say("for you" + separator + Game.USER_ID);
            // Only the message addressed to the game's player lands in this private room, after
            // the game's own greeting at index 0; neither message reaches All.
            Assert.True(Host.RunUntil(() => room1.childCount == 2, 5f));
            Assert.Equal("for you", room1.GetChild(1).Find("Background/Text").GetComponent<Text>().text);
            Assert.Equal(0, all.childCount);

            // Aborts the second joiner mid-match; the using declaration disposes it again when the
            // block ends.
            ben.Dispose();
            Button benTab = Host.Find("Canvas/Chat/Chat_Rooms/Player2").GetComponent<Button>();
            // The leaver's tab is disabled and emptied, while the remaining tab stays usable.
            Assert.True(Host.RunUntil(() => !benTab.interactable, 5f));
            Assert.Equal(string.Empty, Label("Canvas/Chat/Chat_Rooms/Player2/Name"));
            Assert.True(Host.Find("Canvas/Chat/Chat_Rooms/Player1").GetComponent<Button>().interactable);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ChatRelaysMessagesBothWaysWithColoursSkipsEmptyTextAndMasksBadWords()
    {
        using (Player bob = TwoPlayerMatch())
        {
            ChatingHandller chat = ChatingHandller.instane;
            InputField input = chat.inputField;
            Transform all = Host.Find("Canvas/Chat/Background/Rooms/All/Content").transform;
            TestGame.Do("tap Canvas/Chat showPanel");
            TestGame.Do("type Canvas/Chat/InputField Hello Bob");
            TestGame.Do("tap Canvas/Chat sendInputFieldData");
            Assert.True(Host.RunUntil(() => bob.Texts("SHOW_MESSAGE").Length == 1, 5f));
            string sent = bob.Texts("SHOW_MESSAGE")[0];
            Assert.StartsWith("Hello Bob", sent);
            // A recipient of -1 addresses everyone.
            Assert.EndsWith("_-1", sent);
            Assert.Equal(Game.USER_ID, bob.Of("SHOW_MESSAGE")[0].GetProperty("from").GetInt32());
            // The greeting is 9 characters and "-1" is 2, so cutting both off leaves the separator
            // with its trailing underscore.
            string separator = sent.Substring(9, sent.Length - 11);
            Assert.Equal(string.Empty, input.text);
            Assert.Equal(Hex(chat.greenColor), all.GetChild(0).Find("Background").GetComponent<Image>().color);

            // An empty send adds no bubble and sends no frame, as the count of two below shows.
            TestGame.Do("tap Canvas/Chat sendInputFieldData");
            TestGame.Do("type Canvas/Chat/InputField BADWORD and nasty! or nasty");
            // Masking happens as text is typed: standalone listed words become ***, while nasty!
            // with its punctuation is kept.
            Assert.Equal("*** and nasty! or ***", input.text);
            TestGame.Do("tap Canvas/Chat sendInputFieldData");
            Assert.True(Host.RunUntil(() => bob.Texts("SHOW_MESSAGE").Length == 2, 5f));
            Assert.Equal("*** and nasty! or ***" + separator + "-1", bob.Texts("SHOW_MESSAGE")[1]);
            Assert.Equal(2, all.childCount);

            bob.Say("Hi from Bob" + separator + "-1");
            Assert.True(Host.RunUntil(() => all.childCount == 3, 5f));
            Transform bubble = all.GetChild(2);
            Assert.Equal("Hi from Bob", bubble.Find("Background/Text").GetComponent<Text>().text);
            // The other player's bubble is blue, with the photo sprite taken from its join's
            // imageId.
            Assert.Equal(Hex(chat.blueColor), bubble.Find("Background").GetComponent<Image>().color);
            Assert.Equal("2", bubble.Find("Photo_BG/Photo_Mask/Photo").GetComponent<Image>().sprite.name);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GiftCostsItsPriceOnlyBelowTheBalanceIsRelayedAndFliesOnEveryClient()
    {
        using (Player bob = TwoPlayerMatch())
        {
            string gifts = "Board/Gift_Screen/Panel/Image/Scroll_Rect/Content/";
            Transform container = Host.Find("Board/GiftContainer").transform;
            PlayerPrefs.SetInt("TotalCoin", 10);
            TestGame.Do("tap Canvas/Chat handleGifts Board/PlayerContainer/BlueGroup/Panel/GiftButton");
            // With 10 coins, the Rose tap changes nothing.
            TestGame.Do("tap Canvas/Chat OnClickGift " + gifts + "Rose");
            Assert.Equal(10, PlayerPrefs.GetInt("TotalCoin"));
            PlayerPrefs.SetInt("TotalCoin", 60);
            TestGame.Do("tap Canvas/Chat handleGifts Board/PlayerContainer/BlueGroup/Panel/GiftButton");
            TestGame.Do("tap Canvas/Chat OnClickGift " + gifts + "Cake");
            // 60 minus the Cake's price leaves 10, so the Cake costs 50.
            Assert.Equal(10, PlayerPrefs.GetInt("TotalCoin"));
            Assert.Equal(10, GameControler.TotalCoins);

            // Sent after a second; the game shows its own gift from the relay, gone after its flight.
            Assert.True(Host.RunUntil(() => container.childCount == 1, 5f));
            Assert.Equal("Cake", container.GetChild(0).GetComponent<Image>().sprite.name);
            // Half a second later the gift is still shown; it is gone within the following second.
            Host.Run(0.5f);
            Assert.Equal(1, container.childCount);
            Assert.True(Host.RunUntil(() => container.childCount == 0, 1f));
            Assert.True(Host.RunUntil(() => bob.Texts("SHOW_GIFT").Length == 1, 5f));
            string sent = bob.Texts("SHOW_GIFT")[0];
            Assert.StartsWith("GIFT-", sent);
            // The relayed text is GIFT-, then a part up to _Cake_, then the sender's id and the
            // receiver's id.
            Assert.EndsWith("_Cake_" + Game.USER_ID + "_" + bob.Id, sent);

            // Keeps the part before _Cake_ and reverses sender and receiver, so the other player
            // sends a Trophy to the game's player.
            bob.Say(sent.Substring(0, sent.IndexOf("_Cake_")) + "_Trophy_" + bob.Id + "_" + Game.USER_ID);
            Assert.True(Host.RunUntil(() => container.childCount == 1, 5f));
            Transform gift = container.GetChild(0);
            Assert.Equal("Trophy", gift.GetComponent<Image>().sprite.name);
            Vector3 from = Host.Find("Board/PlayerContainer/BlueGroup/Panel/TimerBar").transform.position;
            Vector3 to = Host.Find("Board/PlayerContainer/GreenGroup/Panel/TimerBar").transform.position;
            Assert.True(Host.RunUntil(() => gift.localScale.x >= 0.9f, 1f));
            // Once the gift is near full size, it is closer to the receiver's timer bar than to
            // the sender's, so it flies toward the receiver.
            Assert.True(Vector3.Distance(gift.position, to) < Vector3.Distance(gift.position, from));
            Assert.True(Host.RunUntil(() => container.childCount == 0, 1f));
        }
        Assert.Empty(Host.Errors);
    }
}

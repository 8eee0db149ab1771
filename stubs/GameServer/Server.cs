// Stand-in for the game's server: the HTTP calls (users, daily reward, betting rooms, wheel prizes,
// online counts) and the room sockets (ludogame / ludogameWithFriends) on 127.0.0.1, state in memory,
// settings from server-config.json. Started in-process by the example and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

#pragma warning disable CS0649 // config fields are filled by the deserializer
namespace GameServer
{
    public class Server
    {
        class RoomSetting { public int id, bettingPrize, winningPrize, secondPlace, thirdPlace; }
        class BotSetting { public string userName = ""; public int imageId; }
        class Config
        {
            public List<RoomSetting> twoPlayerRooms = new List<RoomSetting>(), fourPlayerRooms = new List<RoomSetting>();
            public List<int> spinWheelPrizes = new List<int>(), dailyRewards = new List<int>();
            public List<BotSetting> bots = new List<BotSetting>();
        }
        class User
        {
            public int userId, day;
            public string userName = "", countryName = "", emailId = "", phoneNumber = "", userProfile = "", deviceId = "", facebookId = "";
            public DateTime? lastReward;
        }
        class Player { public int id; public string userName = ""; public int imageId; public string path; public WebSocket socket; public Room room; public Task sending = Task.CompletedTask; }
        class Room { public string path; public int size, bet; public bool open = true; public List<Player> members = new List<Player>(); }

        const string NormalPath = "ludogame", FriendsPath = "ludogameWithFriends";
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip };

        readonly object gate = new object();
        readonly HttpListener listener = new HttpListener();
        Config config;
        readonly List<User> users = new List<User>();
        readonly List<Player> connected = new List<Player>();
        readonly List<Room> rooms = new List<Room>();
        int nextUserId = 1, nextBotId = 900000;
        bool stopped;

        public string BaseUrl { get; private set; }
        /// <summary>The server's clock for the daily reward (tests may move it).</summary>
        public Func<DateTime> Clock { get; set; } = () => DateTime.Now;

        public static Server Start(string configPath = null)
        {
            configPath = configPath ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "server-config.json");
            Server server = new Server();
            server.config = JsonSerializer.Deserialize<Config>(File.ReadAllText(configPath), Json);
            // A free port: let the system pick one, then hand it to the listener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server.BaseUrl = "http://127.0.0.1:" + port + "/ludo/";
            server.listener.Prefixes.Add(server.BaseUrl);
            server.listener.Start();
            Task.Run(() => server.AcceptLoop());
            return server;
        }

        public void Stop()
        {
            List<Player> open;
            lock (gate)
            {
                stopped = true;
                open = connected.ToList();
                connected.Clear();
                rooms.Clear();
            }
            try { listener.Close(); } catch (Exception) { }
            foreach (Player p in open) p.socket.Abort();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        async Task Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.Substring("/ludo/".Length);
            if ((path == NormalPath || path == FriendsPath) && ctx.Request.IsWebSocketRequest)
            {
                await RunSocket(ctx, path);
                return;
            }
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string answer;
            lock (gate) answer = Answer(path, Parse(body));
            ctx.Response.StatusCode = answer == null ? 404 : 200;
            ctx.Response.ContentType = "application/json";
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "{\"status\":false,\"resultObject\":\"not found\"}");
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static JsonElement Parse(string text)
        {
            try { return JsonDocument.Parse(text).RootElement; }
            catch (JsonException) { return JsonDocument.Parse("{}").RootElement; }
        }

        static string Str(JsonElement e, string name)
        {
            if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(name, out JsonElement v)) return null;
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetRawText() : null;
        }

        static int Int(JsonElement e, string name)
        {
            int.TryParse(Str(e, name), out int n);
            return n;
        }

        static string Reply(bool status, object result) => JsonSerializer.Serialize(new { status, resultObject = result }, Json);

        static object UserJson(User u) => new { u.userId, u.userName, u.countryName, u.emailId, u.phoneNumber, u.userProfile };

        // One HTTP call; null = unknown path. Runs under the lock.
        string Answer(string path, JsonElement body)
        {
            User user = users.Find(u => u.userId.ToString() == Str(body, "userId"));
            switch (path)
            {
                case "users/registerUser":
                    string facebookId = Str(body, "facebookId"), deviceId = Str(body, "deviceId");
                    User known = !string.IsNullOrEmpty(facebookId) ? users.Find(u => u.facebookId == facebookId)
                        : !string.IsNullOrEmpty(deviceId) ? users.Find(u => u.deviceId == deviceId) : null;
                    if (known == null)
                    {
                        known = new User { userId = nextUserId++, userName = Str(body, "userName") ?? "", countryName = Str(body, "countryName") ?? "",
                            emailId = Str(body, "emailId") ?? "", phoneNumber = Str(body, "phoneNumber") ?? "", deviceId = deviceId ?? "", facebookId = facebookId ?? "" };
                        users.Add(known);
                    }
                    return Reply(true, UserJson(known));
                case "users/updateUserDetails":
                    if (user == null) return Reply(false, "user not found");
                    user.userName = Str(body, "userName") ?? user.userName;
                    user.countryName = Str(body, "countryName") ?? user.countryName;
                    user.emailId = Str(body, "emailId") ?? user.emailId;
                    user.phoneNumber = Str(body, "phoneNumber") ?? user.phoneNumber;
                    user.userProfile = Str(body, "userProfile") ?? user.userProfile;
                    return Reply(true, UserJson(user));
                case "users/getuserdetails":
                    return user == null ? Reply(false, "user not found") : Reply(true, UserJson(user));
                case "users/getDailyReward":
                    if (user == null) return Reply(false, "user not found");
                    DateTime today = Clock().Date;
                    bool due = user.lastReward != today;
                    if (due)
                    {
                        // Consecutive days count up; a gap starts again at day 1.
                        user.day = user.lastReward == today.AddDays(-1) ? user.day + 1 : 1;
                        user.lastReward = today;
                    }
                    int amount = config.dailyRewards.Count == 0 ? 0 : config.dailyRewards[Math.Min(user.day, config.dailyRewards.Count) - 1];
                    return Reply(true, new { user.day, dailyBonus = amount, isRewardAvailable = due });
                case "gameSetting/getMultiplayerBettingTwoPlayer":
                    return Reply(config.twoPlayerRooms.Count > 0, config.twoPlayerRooms);
                case "gameSetting/getMultiplayerBettingFourPlayer":
                    return Reply(config.fourPlayerRooms.Count > 0, config.fourPlayerRooms);
                case "gameSetting/getSpinWheelPrize":
                    return Reply(true, config.spinWheelPrizes);
                case "users/getTotalNumberOfOnlinePlayers":
                    int normal = Online(NormalPath), friends = Online(FriendsPath);
                    return Reply(true, new { normalOnlinePlayers = normal, playWithFriendsOnlinePlayers = friends, totalOnlinePlayerInGame = normal + friends });
                default:
                    return null;
            }
        }

        int Online(string path) => connected.Count(p => p.path == path);

        async Task RunSocket(HttpListenerContext ctx, string path)
        {
            WebSocket ws;
            try { ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket; }
            catch (Exception) { return; }
            Player player = new Player { socket = ws, path = path };
            lock (gate)
            {
                if (stopped) { ws.Abort(); return; }
                connected.Add(player);
            }
            byte[] buffer = new byte[4096];
            MemoryStream message = new MemoryStream();
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    message.Write(buffer, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    string text = Encoding.UTF8.GetString(message.ToArray());
                    message.SetLength(0);
                    lock (gate) OnMessage(player, Parse(text));
                }
            }
            catch (Exception) { }
            lock (gate)
            {
                connected.Remove(player);
                Leave(player);
            }
            try
            {
                if (ws.State == WebSocketState.CloseReceived)
                    await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch (Exception) { }
            ws.Dispose();
        }

        // Handles one client message; runs under the lock.
        void OnMessage(Player player, JsonElement msg)
        {
            switch (Str(msg, "type"))
            {
                case "join":
                    Leave(player);
                    player.id = Int(msg, "userId");
                    player.userName = Str(msg, "userName") ?? "";
                    player.imageId = Int(msg, "imageId");
                    int size = Int(msg, "players"), bet = Int(msg, "bet");
                    Room room = rooms.Find(r => r.open && r.path == player.path && r.size == size && r.bet == bet);
                    if (room == null)
                    {
                        room = new Room { path = player.path, size = size, bet = bet };
                        rooms.Add(room);
                    }
                    room.members.Add(player);
                    player.room = room;
                    ShowRoom(room);
                    break;
                case "bot":
                    room = player.room;
                    if (room == null || !room.open) return;
                    while (room.members.Count < room.size)
                    {
                        BotSetting bot = config.bots.Count == 0 ? new BotSetting() : config.bots[(nextBotId - 900000) % config.bots.Count];
                        room.members.Add(new Player { id = nextBotId++, userName = bot.userName, imageId = bot.imageId, room = room });
                    }
                    ShowRoom(room);
                    break;
                case "message":
                    if (player.room == null) return;
                    string text = Str(msg, "text") ?? "";
                    Send(player.room, new { method = text.StartsWith("GIFT-") ? "SHOW_GIFT" : "SHOW_MESSAGE", from = player.id, text });
                    break;
            }
        }

        // Everyone gets the room's players; a full room starts and takes no more joins.
        void ShowRoom(Room room)
        {
            object players = room.members.Select(p => new { p.id, p.userName, p.imageId }).ToList();
            Send(room, new { method = "SHOW_PLAYERS_IN_ROOM", firstUserId = room.members[0].id, players,
                normalOnlinePlayers = Online(NormalPath), playWithFriendsOnlinePlayers = Online(FriendsPath) });
            if (room.members.Count >= room.size)
            {
                room.open = false;
                Send(room, new { method = "GET_OPPONENTS_DETAILS", players });
            }
        }

        void Leave(Player player)
        {
            Room room = player.room;
            if (room == null || stopped) return;
            player.room = null;
            room.members.Remove(player);
            if (!room.members.Any(p => p.socket != null)) rooms.Remove(room);
            else Send(room, new { method = "PLAYER_LEFT", userId = player.id });
        }

        // Queued per socket under the lock: one send at a time, order kept, no thread waits (a failed send is dropped).
        void Send(Room room, object message)
        {
            ArraySegment<byte> bytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(message, Json)));
            foreach (Player p in room.members.Where(p => p.socket != null))
            {
                WebSocket ws = p.socket;
                p.sending = p.sending.ContinueWith(_ => ws.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap();
            }
        }
    }
}

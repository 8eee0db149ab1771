/*
 * Keeps one System.Net.WebSockets client per room: init connects and queues a join, and every send
 * is chained after the connect so texts go out in call order. A pool-thread loop gathers frames
 * into whole texts and queues each with its socket, ending with a null close marker. Update works
 * through that queue on the main thread, skipping items from any socket that is no longer current,
 * and handleMessage passes each text by its method name to GameControler, OnlinePlayerDataManager,
 * ChatingHandller or GameManager.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

/// <summary>
/// The room socket: joins a room on the game server, sends chat, gift and bot requests, and hands
/// what the server sends to the scripts on the main thread. The socket runs on background tasks;
/// every received text is queued and handled in Update, by its MethodToCall.
/// </summary>
public class WebSocketController : MonoBehaviour
{
    private static WebSocketController _instance;

    /// <summary>
    /// Unlike the other shared instances, this one is created on a new GameObject when none is
    /// found, and Awake registers it during AddComponent, so callers get an instance even with none
    /// in the scene.
    /// </summary>
    public static WebSocketController SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(WebSocketController)) as WebSocketController;
            }
            if (_instance == null)
            {
                _instance = new GameObject("WebSocketController").AddComponent<WebSocketController>();
            }
            return _instance;
        }
    }

    public bool isCallingSecondTime;

    // A received text, or null when that socket has closed.
    private struct Received
    {
        public ClientWebSocket source;
        public string text;
    }

    private ClientWebSocket socket;
    /// <summary>
    /// Set once opponent details arrive and cleared by init; while set, a dropped socket does not
    /// report connectionLost.
    /// </summary>
    private bool isMatchStarted;
    private readonly ConcurrentQueue<Received> receivedQueue = new ConcurrentQueue<Received>();
    // Sends (and the close) run one after another, after the connect.
    private Task sendChain = Task.CompletedTask;
    /// <summary>
    /// Makes each read-and-replace of sendChain one step, so a task appended by one call is not
    /// lost to another.
    /// </summary>
    private readonly object sendLock = new object();

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Opens a new socket (closing the old one) and joins a room of the current size and bet. The
    /// server puts the player in an open room of that kind or makes one, so create is only traced.
    /// </summary>
    public void init(bool create)
    {
        // Closing first clears socket, so texts and the close marker of the previous room are
        // skipped in Update.
        closeSocket();
        isMatchStarted = false;
        string address = GameControler.SharedInstance.gameMode == GameMode.ONLINE_MULTIPLAYER_PLAY_WITH_FRIEND
            ? WebServicesConstants.instance.SOCKET_PLAY_WITH_FRIENDS_ADDRESS
            : WebServicesConstants.instance.SOCKET_ADDRESS;

        JsonData join = new JsonData();
        join["type"] = "join";
        join["userId"] = GameControler.SharedInstance.USER_ID;
        join["userName"] = PlayerPrefs.GetString("fbname", string.Empty);
        join["imageId"] = PlayerPrefs.GetInt("PlayerImageId", 0);
        join["players"] = GameControler.SharedInstance.totalPlayersCount;
        join["bet"] = GameControler.SharedInstance.currentBettingPrice;
        join["create"] = create;
        Debug.Log("WebSocketController connecting to " + address + " create = " + create + " join = " + join.ToJson());

        ClientWebSocket ws = new ClientWebSocket();
        socket = ws;
        Task connecting = ws.ConnectAsync(new Uri(address), CancellationToken.None);
        lock (sendLock)
        {
            // The chain restarts from the connect; the empty continuation finishes even when the
            // connect fails, so queued sends still run and sendNow skips them because the socket
            // is not open. The old chain, with the old socket's close, goes on by itself.
            sendChain = connecting.ContinueWith(t => { });
        }
        // The join is the first text on the new chain, so it goes out right after the connect and
        // before anything sent later.
        queueSend(ws, join.ToJson());
        // The receive loop awaits the same connect task on a pool thread.
        Task.Run(() => receiveLoop(ws, connecting));
    }

    /// <summary>
    /// Sends a chat or gift text to the room. The recipient travels inside the text (see
    /// ChatingHandller), so to is only traced.
    /// </summary>
    public void sendMessage(string text, int to)
    {
        // The text goes on the current socket; after closeSocket or a drop it is only logged.
        Debug.Log("WebSocketController send message to " + to + " : " + text);
        JsonData message = new JsonData();
        message["type"] = "message";
        message["text"] = text;
        queueSend(socket, message.ToJson());
    }

    /// <summary>
    /// Asks the server to fill the rest of the room with bots.
    /// </summary>
    public void sendBotRequest()
    {
        Debug.Log("WebSocketController bot request");
        JsonData message = new JsonData();
        message["type"] = "bot";
        queueSend(socket, message.ToJson());
    }

    /// <summary>
    /// Leaves the room: the socket is closed after the sends already queued. Anything it still
    /// receives is ignored.
    /// </summary>
    public void closeSocket()
    {
        // Clearing socket at once makes Update ignore anything this socket still delivers,
        // including its close marker, so a close asked for here never reaches socketDropped.
        ClientWebSocket ws = socket;
        socket = null;
        if (ws == null)
        {
            return;
        }
        Debug.Log("WebSocketController closing socket");
        lock (sendLock)
        {
            // The close is appended after the pending sends, and Unwrap makes the chain finish
            // only when closeNow has finished, not when it has started.
            sendChain = sendChain.ContinueWith(t => closeNow(ws)).Unwrap();
        }
    }

    private void Update()
    {
        Received item;
        while (receivedQueue.TryDequeue(out item))
        {
            if (item.source != socket || socket == null)
            {
                continue;
            }
            if (item.text == null)
            {
                socketDropped();
            }
            else
            {
                handleMessage(item.text);
            }
        }
    }

    /// <summary>
    /// Only the live instance closes the socket; a duplicate destroyed in Awake leaves it open.
    /// </summary>
    private void OnDestroy()
    {
        if (_instance == this)
        {
            closeSocket();
        }
    }

    private void socketDropped()
    {
        Debug.Log("WebSocketController socket closed by the server");
        socket = null;
        OnlinePlayerDataManager manager = OnlinePlayerDataManager.instance;
        // Only before the match and while the online panel is shown does a drop call
        // connectionLost; during a match nothing else happens here.
        if (!isMatchStarted && manager != null && manager.gameObject.activeInHierarchy
            && manager.onlineMultiplyerPanel.activeInHierarchy)
        {
            manager.connectionLost();
        }
    }

    private void handleMessage(string text)
    {
        Debug.Log("WebSocketController received " + text);
        JsonData data = JsonMapper.ToObject(text);
        // A method name that is not in MethodToCall makes Enum.Parse throw, which ends this
        // Update; texts still queued are handled next frame.
        MethodToCall method = (MethodToCall)Enum.Parse(typeof(MethodToCall), data["method"].ToString());
        switch (method)
        {
            case MethodToCall.SHOW_PLAYERS_IN_ROOM:
                // The JsonData casts need JSON integers; the player is first in the room when the
                // server's firstUserId equals USER_ID.
                GameControler.isFirstUser = (int)data["firstUserId"] == GameControler.SharedInstance.USER_ID;
                GameControler.SharedInstance.normalOnlinePlayers = (int)data["normalOnlinePlayers"];
                GameControler.SharedInstance.playWithFriendsOnlinePlayers = (int)data["playWithFriendsOnlinePlayers"];
                GameControler.SharedInstance.totalOnlinePlayerInGame = GameControler.SharedInstance.normalOnlinePlayers + GameControler.SharedInstance.playWithFriendsOnlinePlayers;
                if (OnlinePlayerDataManager.instance != null)
                {
                    OnlinePlayerDataManager.instance.updateNumberOnlinePlayers();
                    OnlinePlayerDataManager.instance.ShowOppoentRecords(readPlayers(data["players"]));
                }
                break;
            case MethodToCall.GET_OPPONENTS_DETAILS:
                // Set before startMatch so that a later drop of the socket no longer counts as
                // losing the lobby.
                isMatchStarted = true;
                if (OnlinePlayerDataManager.instance != null)
                {
                    OnlinePlayerDataManager.instance.startMatch(readPlayers(data["players"]));
                }
                break;
            case MethodToCall.SHOW_MESSAGE:
                if (ChatingHandller.instane != null)
                {
                    int from = (int)data["from"];
                    // A sender not in onlinePlayersDetails gets a PlayerDetails that has only its
                    // id.
                    ChatingHandller.instane.receiveMessage(data["text"].ToString(), findPlayer(from), from);
                }
                break;
            case MethodToCall.SHOW_GIFT:
                if (ChatingHandller.instane != null)
                {
                    ChatingHandller.instane.showGift(data["text"].ToString());
                }
                break;
            case MethodToCall.PLAYER_LEFT:
                int userId = (int)data["userId"];
                if (GameManager.SharedInstance != null)
                {
                    // Every group holding that user id is flagged; groups without userDetails are
                    // skipped.
                    foreach (PlayersGroup group in GameManager.SharedInstance.playerGroupScript)
                    {
                        if (group.userDetails != null && group.userDetails.id == userId)
                        {
                            group.isConnectionLost = true;
                        }
                    }
                }
                if (ChatingHandller.instane != null)
                {
                    ChatingHandller.instane.UpdateChatRoom();
                }
                break;
            default:
                Debug.Log("WebSocketController: nothing to do for " + method);
                break;
        }
    }

    /// <summary>
    /// Each player's sprite comes from avatar: imageId 2 with five playersImg gives playersImg[2],
    /// while imageId 7 or no FBholder gives null.
    /// </summary>
    private List<PlayerDetails> readPlayers(JsonData players)
    {
        List<PlayerDetails> list = new List<PlayerDetails>();
        for (int i = 0; i < players.Count; i++)
        {
            PlayerDetails details = new PlayerDetails();
            details.id = (int)players[i]["id"];
            details.userName = players[i]["userName"].ToString();
            details.imageId = (int)players[i]["imageId"];
            details.profilePicture = avatar(details.imageId);
            list.Add(details);
        }
        return list;
    }

    // The built-in avatar for an image id, when the menu's FBholder is there.
    private Sprite avatar(int imageId)
    {
        FBholder holder = FBholder.SharedInstance;
        if (holder != null && imageId >= 0 && imageId < holder.playersImg.Count)
        {
            return holder.playersImg[imageId];
        }
        return null;
    }

    private PlayerDetails findPlayer(int id)
    {
        foreach (PlayerDetails details in GameControler.SharedInstance.onlinePlayersDetails)
        {
            if (details.id == id)
            {
                return details;
            }
        }
        PlayerDetails unknown = new PlayerDetails();
        unknown.id = id;
        return unknown;
    }

    /// <summary>
    /// The socket is taken at call time, so each text goes to the socket that was current when it
    /// was queued.
    /// </summary>
    private void queueSend(ClientWebSocket ws, string text)
    {
        if (ws == null)
        {
            Debug.Log("WebSocketController: no socket, not sent: " + text);
            return;
        }
        lock (sendLock)
        {
            sendChain = sendChain.ContinueWith(t => sendNow(ws, text)).Unwrap();
        }
    }

    /// <summary>
    /// Skips sockets that are not open and swallows errors, so one failed send never faults the
    /// chain for the texts after it.
    /// </summary>
    private static async Task sendNow(ClientWebSocket ws, string text)
    {
        try
        {
            if (ws.State == WebSocketState.Open)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                await ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
            }
        }
        catch (Exception)
        {
            // A failed send means the socket is gone; the receive loop reports that.
        }
    }

    private static async Task closeNow(ClientWebSocket ws)
    {
        try
        {
            // CloseOutputAsync sends our close without waiting for the server's; the receive loop
            // keeps reading in CloseSent until the server answers. A socket not open, or a failing
            // close, is aborted.
            if (ws.State == WebSocketState.Open)
            {
                await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
            }
            else
            {
                ws.Abort();
            }
        }
        catch (Exception)
        {
            ws.Abort();
        }
    }

    private async Task receiveLoop(ClientWebSocket ws, Task connecting)
    {
        // A text longer than the buffer arrives in pieces gathered in message: a 10000-byte text
        // could be read as 4096, 4096 and 1808 bytes.
        byte[] buffer = new byte[4096];
        MemoryStream message = new MemoryStream();
        try
        {
            await connecting;
            while (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseSent)
            {
                WebSocketReceiveResult result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                // A close frame ends the loop; bytes of an unfinished text are dropped.
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    break;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    receivedQueue.Enqueue(new Received { source = ws, text = Encoding.UTF8.GetString(message.ToArray()) });
                    message.SetLength(0);
                }
            }
        }
        catch (Exception)
        {
            // Connect failed or the connection broke: reported below like a close.
        }
        // The close marker is queued however the loop ended, after a close, an error or a failed
        // connect, and only then is the socket disposed.
        receivedQueue.Enqueue(new Received { source = ws, text = null });
        ws.Dispose();
    }
}

/*
 * Runs the opponent-search screen for online matches: it connects the socket, counts down the
 * wait, fills the player slots and loads the match scene once the roster arrives.
 * startSearchingPlayers starts connectToSocket and picks the layout; connectToSocket calls
 * startTimer once the network check passes; connectWithFriends starts the timer directly. Update
 * ticks the countdown and, when it reaches zero, calls timeOver, which shows the timeout or
 * connection-lost message and backs out through timeisOver. startMatch sorts the roster by id,
 * assigns colours, fills the name slots and loads the "OnLineMultiplayer" scene. Most methods pick
 * the Two_Player, Three_Player or Four_Player child of onlineMultiplyerPanel from GameControler's
 * totalPlayersCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;
using System;
using Firebase.Analytics;

public class OnlinePlayerDataManager : MonoBehaviour
{
    public Sprite defaultSprite;
    public GameObject initializingPanel;
    /// <summary>
    /// Set in Awake to the component that woke last. connectToSocket checks it for null before
    /// touching the timer label.
    /// </summary>
    public static OnlinePlayerDataManager instance;
    public GameObject onlineMultiplyerPanel;
    public int samePLayerCount = 0;
    /// <summary>
    /// Seconds left on the visible countdown. startTimer sets it to WAITING_TIME, Update lowers it
    /// by one per elapsed second, and it is held at 0 after the timeout.
    /// </summary>
    private int currentTime;
    /// <summary>
    /// The last whole second of currentFrameCount that already produced a tick. This is not Unity's
    /// Time.deltaTime.
    /// </summary>
    private int deltaTime;
    /// <summary>
    /// Gates the countdown in Update. startTimer sets it; timeOver, closeSocket and pauseTimer
    /// clear it.
    /// </summary>
    private bool isStartTimer;
    /// <summary>
    /// Real seconds accumulated since startTimer, summed from Time.deltaTime in Update.
    /// </summary>
    private float currentFrameCount = 0;
    /// <summary>
    /// Set by startMatch. Once it is true, timeOver stops the countdown but shows no timeout
    /// message.
    /// </summary>
    private bool isAllPlayersFound;
    private int playerCount = 0;
    private int playerCurrentIndex = 0;
    private int TOTAL_WAITING_TIME_FOR_TOURNAMENT = 600;
    /// <summary>
    /// Marks a search in progress. closeSocket does its teardown only while this is true, so a
    /// second closeSocket call does nothing.
    /// </summary>
    bool isWatingForOpponent = false;
    private int WAITING_TIME = 60;
    public int showOnlinePlayer;
    public Text txtconnection;
    /// <summary>
    /// Set by connectionLost so the next timeOver shows the connection-lost text instead of the
    /// timeout text. timeOver resets it when it shows that text.
    /// </summary>
    private bool isConnectionLost = false;

    private Text timerText;
    /// <summary>
    /// Starts as the Four_Player timer found in Start. startTimer swaps it for the timer of the
    /// active layout.
    /// </summary>
    private GameObject timerObj;
    /// <summary>
    /// The PlayersOnline label written last by startTimer or updateNumberOnlinePlayers. It is kept
    /// so it can be passed to TextUnicodeInHindi.
    /// </summary>
    private Text txtplayer;
    private bool isDeclareWiner = false;
    private bool isReadyToShowSearchingScreen;

    private void Awake()
    {
        instance = this;
        Input.multiTouchEnabled = false;
        // Resetting this means the bot request in Update can fire only after other code marks this
        // client as the first user again.
        GameControler.isFirstUser = false;
    }

    void Start()
    {
        // Starts with the Four_Player timer so that connectToSocket and closeSocket have a label
        // to write before startTimer picks the real layout.
        timerObj = onlineMultiplyerPanel.transform.Find("Four_Player/Time_Background").gameObject;
        timerText = onlineMultiplyerPanel.transform.Find("Four_Player/Time_Background/lblTime").gameObject.GetComponent<Text>();
        
        txtconnection.gameObject.SetActive(true);
        timerObj.SetActive(false);
        txtconnection.text = GameControler.SharedInstance.textData["resultObject"]["Initializing"][0] + "...";
        WebSocketController.SharedInstance.isCallingSecondTime = false;
        // A snapshot taken once. TotalOnlinePlayers shows this value, while startTimer and
        // updateNumberOnlinePlayers read the live per-mode counts.
        showOnlinePlayer = GameControler.SharedInstance.totalOnlinePlayerInGame;

        GameControler.SharedInstance.TextUnicodeInHindi(txtconnection);
    }

    private void Update()
    {
        if (isStartTimer)
        {
            // A tick happens when the whole part of the elapsed time passes the last ticked
            // second. For example, at 0.98 s nothing happens; at 1.01 s (int)1 > 0, so currentTime
            // goes from 60 to 59, "00:59" is shown and deltaTime becomes 1. There is at most one
            // tick per frame.
            currentFrameCount += Time.deltaTime;
			if (((int)currentFrameCount) > deltaTime)
			{
				currentTime--;
                timerText.text= "00:" + currentTime.ToString("00");
				deltaTime = ((int)currentFrameCount);

                float height = currentTime / (float)WAITING_TIME;

				// The timeout fires once the count reaches 0, which is 60 ticks after starting
				// from 60. The count is then pinned at 0. timeOver clears isStartTimer, so this
				// fires only once per search.
				if (currentTime <= 0)
				{
					timeOver();
					currentTime = 0;
				}

                // currentTime equals 30 on only one tick of each countdown, so the bot request is
                // sent at most once per startTimer call, halfway through the 60-second wait.
                if (GameControler.isFirstUser && currentTime == 30
                    && GameControler.SharedInstance.gameMode == GameMode.ONLINE_MULTIPLAYER)
                {
                    WebSocketController.SharedInstance.sendBotRequest();
                }
			}
        }
    }

    /// <summary>
    /// Picks the timer of the active layout, resets every countdown field and starts the countdown
    /// that Update drives. It also writes the players-online label. For counts other than 2, 3 or
    /// 4, the earlier timerObj and txtplayer stay in use.
    /// </summary>
    public void startTimer()
    {
        LogHandller.printNormalText("timer is started ");

		if (GameControler.SharedInstance.totalPlayersCount == 2)
        {
			timerObj = onlineMultiplyerPanel.transform.Find("Two_Player/Time_Background").gameObject;
            timerText = onlineMultiplyerPanel.transform.Find("Two_Player/Time_Background/lblTime").gameObject.GetComponent<Text>();
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 3)
        {
			timerObj = onlineMultiplyerPanel.transform.Find("Three_Player/Time_Background").gameObject;
			timerText = onlineMultiplyerPanel.transform.Find("Three_Player/Time_Background/lblTime").gameObject.GetComponent<Text>();
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 4)
        {
			timerObj = onlineMultiplyerPanel.transform.Find("Four_Player/Time_Background").gameObject;
			timerText = onlineMultiplyerPanel.transform.Find("Four_Player/Time_Background/lblTime").gameObject.GetComponent<Text>();
		}
		// Every counter is reset here, so calling startTimer again restarts the wait from a full
		// 60 seconds, not from the remaining time.
		isDeclareWiner = false;
		WAITING_TIME = 60;
		timerObj.SetActive(true);
        isWatingForOpponent = true;
		currentTime = WAITING_TIME;
		currentFrameCount = 0; deltaTime = 0;
		playerCount = 0; playerCurrentIndex = 0;
		// This flag is set after the counters are reset, so Update never ticks against stale
		// values.
		isStartTimer = true;

        // Play-with-friends mode uses playWithFriendsOnlinePlayers; every other mode uses
        // normalOnlinePlayers.
        int playersOnline = (GameControler.SharedInstance.gameMode == GameMode.ONLINE_MULTIPLAYER_PLAY_WITH_FRIEND) ? GameControler.SharedInstance.playWithFriendsOnlinePlayers : GameControler.SharedInstance.normalOnlinePlayers;
        if (GameControler.SharedInstance.totalPlayersCount == 2)
        {
            onlineMultiplyerPanel.transform.Find("Two_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + " : " + playersOnline;
            txtplayer = onlineMultiplyerPanel.transform.Find("Two_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>();
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 3)
        {
            onlineMultiplyerPanel.transform.Find("Three_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + " : " + playersOnline;
            txtplayer = onlineMultiplyerPanel.transform.Find("Three_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>();
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 4)
        {
            onlineMultiplyerPanel.transform.Find("Four_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + " : " + playersOnline;
            txtplayer = onlineMultiplyerPanel.transform.Find("Four_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>();
        }

        // Called after the label text is set, so it works on the text just written.
        GameControler.SharedInstance.TextUnicodeInHindi(txtplayer);
    }


    /// <summary>
    /// Stops the countdown and, unless a match was already found, stops the opponent scrollers and
    /// shows lblTimeOut. One second later, timeisOver leaves the screen through BackClick. The
    /// isLose argument is not read.
    /// </summary>
    public void timeOver(bool isLose = false)
    {
        // Cleared first so that Update does not fire the timeout a second time on a later tick.
        isStartTimer = false;

        // After startMatch the scene load is already pending, so no timeout message or back
        // navigation is wanted.
        if (isAllPlayersFound) 
        {
        }
        else
        {
            StopImageScroller();
            onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.SetActive(true);

            if(isConnectionLost)
            {
                // The flag is consumed here, so a later plain timeout in the same session shows
                // the timeout text again.
                isConnectionLost = false;
                Debug.Log("Connection lost......");
                onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["connectionlostOnSearching"][0] + "!";
            }
            else
            {
                Debug.Log("call lblTimeOut");
                onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["timeoutOnSearching"][0] + "!";
            }
			GameControler.SharedInstance.TextUnicodeInHindi(onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.GetComponent<Text>());
            // Started by name, which lets StopCoroutine("timeisOver") cancel it.
            StartCoroutine("timeisOver");
        }
    }

    /// <summary>
    /// Waits five seconds, then shows lblTimeOut with whatever text it already holds and starts the
    /// same delayed back navigation as timeOver. It does not change isStartTimer.
    /// </summary>
    private IEnumerator waitAndCloseConnection()
    {
        yield return new WaitForSeconds(5f); 
        StopImageScroller();
        onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.SetActive(true);
        StartCoroutine("timeisOver");
    }

    /// <summary>
    /// Stops the scrolling placeholder pictures in the opponent slots: PlayerData2 for two players,
    /// PlayerData2 and 3 for three, and PlayerData2 to 4 for any other count. PlayerData1 is the
    /// local player and is never scrolled.
    /// </summary>
    public void StopImageScroller()
    {
        // Clears EventManage's back-button flag. connectToSocket and connectWithFriends set it to
        // true again when a search starts.
        EventManage.SharedInstance.ishandleBackButton = false;
		if (GameControler.SharedInstance.totalPlayersCount == 2)
		{
            onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.transform.Find("PlayerData2")
                                               .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().stopScrolling();
		}
		else if (GameControler.SharedInstance.totalPlayersCount == 3)
		{
            onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.transform.Find("PlayerData2")
											   .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().stopScrolling();
            onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.transform.Find("PlayerData3")
											   .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().stopScrolling();
		}
		else
		{
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData2")
                                               .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().stopScrolling();
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData3")
                                               .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().stopScrolling();
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData4")
                                               .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().stopScrolling();
		}
	}

    /// <summary>
    /// Rebuilds GameControler.onlinePlayersDetails in ascending id order, sets each player's life
    /// to 3, assigns board colours by position and records the local user's colour. The list must
    /// hold at least totalPlayersCount entries, or the colour indexing fails.
    /// </summary>
    public void re_ArrangePlayersList(List<PlayerDetails> playersDetailsList)
    {
		Debug.Log("Enter in re_ArrangePlayersList count = " + playersDetailsList.Count());

		for (int i = 0; i < playersDetailsList.Count(); i++)
		{
			Debug.Log("i =   id = " + playersDetailsList[i].id);
		}

		// Sorting by id makes the colours depend only on the ids, not on the order the server sent
		// them. For example, ids [7, 3] with two players become [3, 7], so 3 is blue and 7 is
		// green.
		List<PlayerDetails> updatedPlayerDetailsList = new List<PlayerDetails>(
                playersDetailsList
                .OrderBy(x => x.id)
                                      .ToList()
                                  );

		Debug.Log("updated  = " + updatedPlayerDetailsList.Count());

		for (int i = 0; i < updatedPlayerDetailsList.Count(); i++)
		{
			Debug.Log("i =   id = " + updatedPlayerDetailsList[i].id);
		}


        // The shared list is emptied first, so players from an earlier search don't remain ahead
        // of the new roster.
        if (GameControler.SharedInstance.onlinePlayersDetails.Count > 0)
            GameControler.SharedInstance.onlinePlayersDetails.Clear();

        for (int i = 0; i < updatedPlayerDetailsList.Count; i++)
        {
            updatedPlayerDetailsList[i].life = 3;
            GameControler.SharedInstance.onlinePlayersDetails.Add(updatedPlayerDetailsList[i]);
        }

		Debug.Log("online player details   = " + GameControler.SharedInstance.onlinePlayersDetails.Count());

		for (int i = 0; i < GameControler.SharedInstance.onlinePlayersDetails.Count(); i++)
		{
			Debug.Log("i =   id = " + GameControler.SharedInstance.onlinePlayersDetails[i].id);
		}

        // Colours are assigned by sorted position. Entries beyond totalPlayersCount keep their
        // existing colorName. The PlayerPrefs group flags mark each colour in use with 1 and each
        // unused colour with 0: two players use blue and green, three add yellow, and four add
        // red.
        if (GameControler.SharedInstance.totalPlayersCount == 2)
        {
            GameControler.SharedInstance.onlinePlayersDetails[0].colorName = "blue";
            GameControler.SharedInstance.onlinePlayersDetails[1].colorName = "green";
            UnityEngine.PlayerPrefs.SetInt("greenGroup", 1);
            UnityEngine.PlayerPrefs.SetInt("yellowGroup", 0);
            UnityEngine.PlayerPrefs.SetInt("blueGroup", 1);
            UnityEngine.PlayerPrefs.SetInt("redGroup", 0);
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 3)
        {
            GameControler.SharedInstance.onlinePlayersDetails[0].colorName = "blue";
            GameControler.SharedInstance.onlinePlayersDetails[1].colorName = "yellow";
            GameControler.SharedInstance.onlinePlayersDetails[2].colorName = "green";
            UnityEngine.PlayerPrefs.SetInt("greenGroup", 1);
            UnityEngine.PlayerPrefs.SetInt("yellowGroup", 1);
            UnityEngine.PlayerPrefs.SetInt("blueGroup", 1);
            UnityEngine.PlayerPrefs.SetInt("redGroup", 0);
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 4)
        {
            GameControler.SharedInstance.onlinePlayersDetails[0].colorName = "blue";
            GameControler.SharedInstance.onlinePlayersDetails[1].colorName = "yellow";
            GameControler.SharedInstance.onlinePlayersDetails[2].colorName = "green";
            GameControler.SharedInstance.onlinePlayersDetails[3].colorName = "red";
            UnityEngine.PlayerPrefs.SetInt("greenGroup", 1);
            UnityEngine.PlayerPrefs.SetInt("yellowGroup", 1);
            UnityEngine.PlayerPrefs.SetInt("blueGroup", 1);
            UnityEngine.PlayerPrefs.SetInt("redGroup", 1);
        }

		// If USER_ID is missing from the roster, serverGivenColor keeps its earlier value. If the
		// id appears more than once, the last match wins.
		foreach (PlayerDetails pd in GameControler.SharedInstance.onlinePlayersDetails)
		{
			if (pd.id == GameControler.SharedInstance.USER_ID)
			{
				GameControler.SharedInstance.serverGivenColor = pd.colorName;
			}
		}
    }

    /// <summary>
    /// Handles the final roster. It removes duplicates through WebServices, orders the players and
    /// gives them colours, copies their names into GameControler, marks the search as finished and
    /// loads the match scene after a short delay.
    /// </summary>
    public void startMatch(List<PlayerDetails> playerDetailsList)
    {
		Debug.Log("Enter in start Match count = " + playerDetailsList.Count());

		for (int i = 0; i < playerDetailsList.Count(); i++)
		{
			Debug.Log("id found in start i = " + i + "   id = " + playerDetailsList[i].id);
		}

        playerDetailsList = WebServices.SharedInstance.RemoveDuplicateEntries(playerDetailsList);

		Debug.Log("Enter in start Match count after updating = " + playerDetailsList.Count());

		for (int i = 0; i < playerDetailsList.Count(); i++)
		{
			Debug.Log("id found in start i = " + i + "   id = " + playerDetailsList[i].id);
		}

        // The order matters: setAllPlayersDetails reads the colorName values that
        // re_ArrangePlayersList assigns.
        re_ArrangePlayersList(playerDetailsList);
        setAllPlayersDetails();
        // Setting this before any late timeout means timeOver will not show the timeout screen
        // during the two-second wait.
        isAllPlayersFound = true;
        LogHandller.printErrorText("loading Screen1");
        GameControler.SharedInstance.toggleBackKeyFunction(false);
        StartCoroutine(waitAndLoadScene());
    }

    /// <summary>
    /// Waits two seconds, then shows the loading screen and starts loading the "OnLineMultiplayer"
    /// scene asynchronously.
    /// </summary>
    IEnumerator waitAndLoadScene()
    {
        yield return new WaitForSeconds(2f);
        EventManage.instance.showLoadingScreen(true);
        SceneManager.LoadSceneAsync("OnLineMultiplayer");
    }

    /// <summary>
    /// Copies each player's userName into GameControler's name slot for their colour: red to name1,
    /// blue to name2, yellow to name3 and green to name4. Slots whose colour is not in play keep
    /// their earlier value; with two players, name1 and name3 are left untouched.
    /// </summary>
    public void setAllPlayersDetails()
    {
        foreach (PlayerDetails pd in GameControler.SharedInstance.onlinePlayersDetails)
        {
            switch (pd.colorName)
            {
                case "red":
                    GameControler.SharedInstance.name1 = pd.userName;
                    break;
                case "green":
                    GameControler.SharedInstance.name4 = pd.userName;
                    break;
                case "yellow":
                    GameControler.SharedInstance.name3 = pd.userName;
                    break;
                case "blue":
                    GameControler.SharedInstance.name2 = pd.userName;
                    break;
                // This case is reached, for example, by roster entries past totalPlayersCount,
                // which re_ArrangePlayersList leaves without a new colour.
                default:
                    LogHandller.printErrorText("color name not found ... ");
                    break;
            }
        }
    }

    /// <summary>
    /// Fills the opponent slots with names and pictures in list order, starting at PlayerData2 and
    /// skipping the local user, and stops each filled slot's scroller. The list is expected to hold
    /// no more opponents than the layout has slots.
    /// </summary>
    public void ShowOppoentRecords(List<PlayerDetails> playerDetails)
    {
        playerDetails = WebServices.SharedInstance.RemoveDuplicateEntries(playerDetails);

        // This local variable hides the class field of the same name; it counts the next free slot
        // here.
        int playerCount = 2;
        string layoutName = "Two_Player";
        if (GameControler.SharedInstance.totalPlayersCount == 3)
        {  
            layoutName = "Three_Player";
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 4)
        {
            layoutName = "Four_Player";
        }
        for (int i = 0; i < playerDetails.Count(); i++)
        {
            

            // The local user already sits in PlayerData1 (set by resetNames), so only other ids
            // use up slots.
            if (playerDetails[i].id != GameControler.SharedInstance.USER_ID)
            {
                onlineMultiplyerPanel.transform.Find(layoutName + "/PlayerData" + playerCount + "/ImageScroller").gameObject.GetComponent<ImageScroller>().stopScrolling();
                onlineMultiplyerPanel.transform.Find(layoutName + "/PlayerData" + playerCount + "/lblName").gameObject.GetComponent<Text>().text = playerDetails[i].userName;
                onlineMultiplyerPanel.transform.Find(layoutName + "/PlayerData" + playerCount + "/Photo").gameObject.GetComponent<Image>().sprite = playerDetails[i].profilePicture;
                playerCount++;
            }
        }
    }

    /// <summary>
    /// Connects to the game socket and, if the device is online, starts the search countdown. It
    /// waits 0.2 seconds before and after WebSocketController.init. The code before the first yield
    /// runs at once inside startSearchingPlayers' StartCoroutine call.
    /// </summary>
    IEnumerator connectToSocket()
    {
        LogHandller.printNormalText("Calling Method showPlayerSerching Screen  5 ");
        
        EventManage.SharedInstance.showLoadingScreen(false);
        EventManage.SharedInstance.ishandleBackButton = false;
        // Resets the timer label and the players-online label before the first wait, while the
        // panel is being set up.
        if (instance != null)
        {
            instance.timerText.text = "00:00"; 
            TotalOnlinePlayers();
        }
        yield return new WaitForSeconds(0.2f);
        if (WebServices.IfInternetIsConnected())
        {
			// When joining a room, init is called with false and the connecting text is shown.
			// Otherwise init is called with true.
			if (EventManage.SharedInstance.isJoiningRoom)
			{
                txtconnection.text = GameControler.SharedInstance.textData["resultObject"]["connectingOnSearching"][0] + "...";
				WebSocketController.SharedInstance.init(false);
			}
			else
			{
				WebSocketController.SharedInstance.init(true);
			}
			yield return new WaitForSeconds(0.2f);
			EventManage.SharedInstance.showLoadingScreen(false);
            txtconnection.text = string.Empty;
            txtconnection.gameObject.SetActive(false);
            timerObj.SetActive(true);
            // Reached only when the internet check passed, so the countdown, and with it the
            // timeout, never starts on the offline path.
            startTimer();
            EventManage.SharedInstance.ishandleBackButton = true;
        }
        else
        {
            // Offline path: a message box is shown and the panel stays without a running timer.
            txtconnection.text = string.Empty;
            MessageScript.SharedInstance.showMessage(GameControler.SharedInstance.textData["resultObject"]["InternetConectionValidation"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["InternetConectionValidationHeading"][0].ToString());
            EventManage.SharedInstance.showLoadingScreen(false);
        }
        LogHandller.printNormalText("Calling Method showPlayerSerching Screen  6");
    }

    /// <summary>
    /// Shows only the layout that matches totalPlayersCount (four, three, otherwise two), then
    /// resets the slot names and scrollers.
    /// </summary>
    public void activateSearchingScreen()
    {
        txtconnection.text = string.Empty;
        if (GameControler.SharedInstance.totalPlayersCount == 4)
        {
            onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.SetActive(false);
            onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.SetActive(false);
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.SetActive(true);
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 3)
        {
			onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.SetActive(false);
			onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.SetActive(false);
            onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.SetActive(true);
        }
        else
        {
			onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.SetActive(true);
			onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.SetActive(false);
			onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.SetActive(false);
        }

        resetNames();
    }
     
    /// <summary>
    /// Opens the search screen and starts the countdown at once, without the socket connection that
    /// startSearchingPlayers starts through connectToSocket.
    /// </summary>
    public void connectWithFriends()
    {
        activateSearchingScreen();
        timerObj.SetActive(true);
        startTimer();
        EventManage.SharedInstance.ishandleBackButton = true;
        onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.SetActive(false);
        onlineMultiplyerPanel.SetActive(true);
        

    }

    /// <summary>
    /// Puts the local player's stored name and picture in PlayerData1. The stored name defaults to
    /// empty when it is not saved. Each opponent slot is set to scroll and to show the searching
    /// text: one slot for two players, two for three, and three for any other count.
    /// </summary>
    public void resetNames()
    {
		if (GameControler.SharedInstance.totalPlayersCount == 2)
		{
			onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.transform.Find("PlayerData1")
											   .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = PlayerPrefs.GetString("fbname", string.Empty);
            onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.transform.Find("PlayerData1")
											   .gameObject.transform.Find("Photo").gameObject.GetComponent<Image>().sprite = GameControler.SharedInstance.userProfielPic;

            onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.transform.Find("PlayerData2")
											   .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().startScrolling();
            onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.transform.Find("PlayerData2")
										  .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["NameSearching"][0].ToString();
		}
		else if (GameControler.SharedInstance.totalPlayersCount == 3)
		{
			onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.transform.Find("PlayerData1")
											   .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = PlayerPrefs.GetString("fbname", string.Empty);
            onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.transform.Find("PlayerData1")
                                               .gameObject.transform.Find("Photo").gameObject.GetComponent<Image>().sprite = GameControler.SharedInstance.userProfielPic;
			
            onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.transform.Find("PlayerData2")
											   .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().startScrolling();
            onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.transform.Find("PlayerData3")
											   .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().startScrolling();
            onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.transform.Find("PlayerData2")
										  .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["NameSearching"][0].ToString();
            
			onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.transform.Find("PlayerData3")
										 .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["NameSearching"][0].ToString();
		}
		else
		{
			onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData1")
											   .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = PlayerPrefs.GetString("fbname", string.Empty);
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData1")
                                               .gameObject.transform.Find("Photo").gameObject.GetComponent<Image>().sprite = GameControler.SharedInstance.userProfielPic;
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData2")
											   .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().startScrolling();
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData3")
											   .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().startScrolling();
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData4")
											   .gameObject.transform.Find("ImageScroller").gameObject.GetComponent<ImageScroller>().startScrolling();
            onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData2")
										  .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["NameSearching"][0].ToString();
			onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData3")
										 .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["NameSearching"][0].ToString();
			onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("PlayerData4")
										 .gameObject.transform.Find("lblName").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["NameSearching"][0].ToString();
		}
    }

    /// <summary>
    /// Entry point for a normal search. It hides any old timeout label, starts connectToSocket,
    /// shows the panel, picks the layout and resets the slots. The last three steps finish in the
    /// same frame, before the coroutine resumes from its first 0.2-second wait.
    /// </summary>
    public void startSearchingPlayers()
    {
        LogHandller.printNormalText("Calling Method showPlayerSerching Screen  3");
        isReadyToShowSearchingScreen = false; 
        onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.SetActive(false);
        StartCoroutine("connectToSocket");
        onlineMultiplyerPanel.SetActive(true);

		if (GameControler.SharedInstance.totalPlayersCount == 4)
		{
			onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.SetActive(false);
			onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.SetActive(false);
			onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.SetActive(true);
		}
		else if (GameControler.SharedInstance.totalPlayersCount == 3)
		{
			onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.SetActive(false);
			onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.SetActive(false);
			onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.SetActive(true);
		}
		else
		{
			onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.SetActive(true);
			onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.SetActive(false);
			onlineMultiplyerPanel.transform.Find("Three_Player").gameObject.SetActive(false);
		}

        resetNames();
    }
	/// <summary>
	/// Ends a search in progress. It stops the countdown, puts the label back in its initializing
	/// state, closes the socket and hides the panel. timeOver does not clear isWatingForOpponent,
	/// so this still runs after a timeout.
	/// </summary>
	public void closeSocket()
	{
        if (isWatingForOpponent)
        {
            isStartTimer = false;
            isWatingForOpponent = false;
            txtconnection.gameObject.SetActive(true);
            timerObj.SetActive(false);
            txtconnection.text = GameControler.SharedInstance.textData["resultObject"]["Initializing"][0] + "...";
            timerText.text = string.Empty;
            WebSocketController.SharedInstance.closeSocket();
            onlineMultiplyerPanel.SetActive(false);
            onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Writes the showOnlinePlayer snapshot into the players-online label, with the same text in
    /// either game mode. A count of 3 leaves the label alone, and any count other than 2 or 3
    /// writes to Four_Player. startTimer later overwrites the label with the live per-mode count.
    /// </summary>
    public void TotalOnlinePlayers()
    {
        if (GameControler.SharedInstance.totalPlayersCount == 2)
        {
            if (GameControler.SharedInstance.gameMode == GameMode.ONLINE_MULTIPLAYER)
            {
                onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.transform.Find("Treaser_Box").gameObject
                                                .transform.Find("PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + ": " + showOnlinePlayer;
            }
            else
            {
                onlineMultiplyerPanel.transform.Find("Two_Player").gameObject.transform.Find("Treaser_Box").gameObject
                                                .transform.Find("PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + ": " + showOnlinePlayer;
            }
            
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 3)
        {
        }
        else
        {
            if (GameControler.SharedInstance.gameMode == GameMode.ONLINE_MULTIPLAYER)
            {
                onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("Treaser_Box").gameObject
                                                .transform.Find("PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + ": " + showOnlinePlayer;
            }
            else
            {
                onlineMultiplyerPanel.transform.Find("Four_Player").gameObject.transform.Find("Treaser_Box").gameObject
                                                .transform.Find("PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + ": " + showOnlinePlayer;
            }
        }
    }


    /// <summary>
    /// Waits one second, then hides lblTimeOut and goes back through EventManage. If the panel was
    /// closed during that second, for example by closeSocket, it does nothing.
    /// </summary>
    IEnumerator timeisOver() {
        yield return new WaitForSeconds(1);
        if (onlineMultiplyerPanel.activeInHierarchy)
        {
            onlineMultiplyerPanel.transform.Find("lblTimeOut").gameObject.SetActive(false);
            EventManage.SharedInstance.BackClick();
        }
    }

    /// <summary>
    /// Runs the timeout path with the connection-lost message. If a match was already found,
    /// timeOver returns early and the flag stays set.
    /// </summary>
    public void connectionLost()
    {
        isConnectionLost = true;
        timeOver(false);
    }

    /// <summary>
    /// Refreshes the players-online label of the active layout with the live count for the current
    /// mode, using the same text format as startTimer. Counts other than 2, 3 or 4 change nothing.
    /// </summary>
    public void updateNumberOnlinePlayers()
    {
        int onlinePlayers =(GameControler.SharedInstance.gameMode == GameMode.ONLINE_MULTIPLAYER_PLAY_WITH_FRIEND) ? GameControler.SharedInstance.playWithFriendsOnlinePlayers : GameControler.SharedInstance.normalOnlinePlayers;
        if (GameControler.SharedInstance.totalPlayersCount == 2)
        {
            onlineMultiplyerPanel.transform.Find("Two_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + " : " + onlinePlayers;
            txtplayer = onlineMultiplyerPanel.transform.Find("Two_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>();
            GameControler.SharedInstance.TextUnicodeInHindi(txtplayer);
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 3)
        {
            onlineMultiplyerPanel.transform.Find("Three_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + " : " + onlinePlayers;
            txtplayer = onlineMultiplyerPanel.transform.Find("Three_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>();
            GameControler.SharedInstance.TextUnicodeInHindi(txtplayer);
        }
        else if (GameControler.SharedInstance.totalPlayersCount == 4)
        {
            onlineMultiplyerPanel.transform.Find("Four_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"]["playeronline"][0] + " : " + onlinePlayers;
            txtplayer = onlineMultiplyerPanel.transform.Find("Four_Player/Treaser_Box/PlayersOnline").gameObject.GetComponent<Text>();
            GameControler.SharedInstance.TextUnicodeInHindi(txtplayer);
        }
    }

    public void increaseTime()
    {
    }

    /// <summary>
    /// Only stops Update's countdown. currentTime and the elapsed counters are kept, and startTimer
    /// resets them all if the timer is started again.
    /// </summary>
    public void pauseTimer()
    {
        isStartTimer = false;
    }
}

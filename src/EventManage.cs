using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu: its screens, coin labels, store prices, sounds and the device back key.
/// SharedInstance and instance are two names for the same object.
/// </summary>
public class EventManage : MonoBehaviour
{
    private static EventManage _instance;

    public static EventManage SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(EventManage)) as EventManage;
            }
            return _instance;
        }
    }

    public static EventManage instance
    {
        get { return SharedInstance; }
    }

    public GameObject loadingScreen;
    public GameObject RewardScreen;
    public GameObject FBRewardScreen;
    public GameObject WheelScreen;
    public GameObject ComputerScreen;
    public GameObject PlayWithFriendsScreen;
    public GameObject roomListScreen;
    public GameObject dailyRewardPanel;
    public GameObject purchaseScreen;
    public GameObject failedPopup;
    public GameObject signOutButton;
    public GameObject CoinCollect, CoinCollect2;
    public AudioSource bgSound, clickSound;
    public List<Text> coinLabels = new List<Text>();
    // Each label's object is named after the product id whose price it shows.
    public List<Text> iapPriceLabels = new List<Text>();
    // The last capture of the menu (setScreenShot).
    public Texture2D screenShot;

    public bool ishandleBackButton = true;
    public bool isFixedRateVideo;
    public bool isJoiningRoom;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        UpdatingCoins();
        if (GameControler.SharedInstance.isMusicOn)
        {
            bgSound.Play();
        }
    }

    void Update()
    {
        if (ishandleBackButton && Input.GetKeyDown(KeyCode.Escape))
        {
            BackClick();
        }
    }

    public void buttonClick()
    {
        if (GameControler.SharedInstance.isSoundOn)
        {
            clickSound.Play();
        }
    }

    public void showLoadingScreen(bool enable)
    {
        loadingScreen.SetActive(enable);
    }

    /// <summary>
    /// Shows the saved balance on every coin label; the flows credit it before calling this.
    /// </summary>
    public void UpdatingCoins()
    {
        int total = PlayerPrefs.GetInt("TotalCoin", 0);
        foreach (Text label in coinLabels)
        {
            label.text = string.Empty + total;
        }
    }

    public void showDailyRewards(bool enable)
    {
        dailyRewardPanel.SetActive(enable);
        if (enable)
        {
            DailyBonusScript.instance.InstantiateDailyBonus();
        }
    }

    public void closeRewardPanel()
    {
        dailyRewardPanel.SetActive(false);
    }

    public void ShowVideoReward(bool enable)
    {
        RewardScreen.SetActive(enable);
    }

    public void hidePurchaseDeviceBack()
    {
        purchaseScreen.SetActive(false);
        GameControler.SharedInstance.gameStates = GameStates.MAINMENU;
    }

    public void setIAPValues(Dictionary<string, string> prices)
    {
        foreach (Text label in iapPriceLabels)
        {
            if (prices.ContainsKey(label.gameObject.name))
            {
                label.text = prices[label.gameObject.name];
            }
        }
    }

    public void OpenFailedPopup()
    {
        failedPopup.SetActive(true);
    }

    public void showSignOutButton()
    {
        signOutButton.SetActive(true);
    }

    /// <summary>
    /// A mode button: "online2", "online4", "friends2", "friends4" (the digit is the player count).
    /// Opens the room list, whose RoomHandller loads the rooms again on enable.
    /// </summary>
    public void SelectMode(string mode)
    {
        buttonClick();
        GameControler.SharedInstance.gameMode = mode.StartsWith("friends") ? GameMode.PLAY_WITH_FRIEND : GameMode.ONLINE_MULTIPLAYER;
        GameControler.SharedInstance.totalPlayersCount = int.Parse(mode.Substring(mode.Length - 1));
        GameControler.SharedInstance.gameStates = GameStates.ONLINE_MULTIPLAYER;
        roomListScreen.SetActive(false);
        roomListScreen.SetActive(true);
    }

    /// <summary>
    /// A room tap: the saved balance must cover the room's entry fee; then the prices are kept and
    /// the search starts in the mode chosen by SelectMode.
    /// </summary>
    public void handleBatings(GameObject room)
    {
        buttonClick();
        int entryFee = int.Parse(room.transform.Find("EntryFee").GetComponent<Text>().text);
        if (PlayerPrefs.GetInt("TotalCoin", 0) < entryFee)
        {
            MessageScript.SharedInstance.showMessage(GameControler.SharedInstance.textData["resultObject"]["txtnotenoughcoins"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["txtnotenoughcoinsheading"][0].ToString());
            return;
        }
        GameControler.SharedInstance.currentBettingPrice = entryFee;
        GameControler.SharedInstance.currentWiningPrice = int.Parse(room.transform.Find("WinPrice").GetComponent<Text>().text);
        Debug.Log("Room " + room.name + " fee " + entryFee + " mode " + GameControler.SharedInstance.gameMode);
        OnlinePlayerDataManager.instance.startSearchingPlayers();
    }

    /// <summary>
    /// Leaves the current screen: the search goes back to the room list, the room list, wheel and
    /// statistics screens go back to the main menu.
    /// </summary>
    public void BackClick()
    {
        buttonClick();
        if (OnlinePlayerDataManager.instance != null && OnlinePlayerDataManager.instance.onlineMultiplyerPanel.activeInHierarchy)
        {
            OnlinePlayerDataManager.instance.closeSocket();
            GameControler.SharedInstance.gameStates = GameStates.ONLINE_MULTIPLAYER;
            return;
        }
        switch (GameControler.SharedInstance.gameStates)
        {
            case GameStates.ONLINE_MULTIPLAYER:
                roomListScreen.SetActive(false);
                break;
            case GameStates.WHEEL_SCREEN:
                WheelScreen.SetActive(false);
                break;
            case GameStates.STATIC_SCREEN:
                FBholder.SharedInstance.staticScreen.SetActive(false);
                break;
            default:
                return;
        }
        GameControler.SharedInstance.gameStates = GameStates.MAINMENU;
    }

    /// <summary>
    /// Opens the wheel again on its wheel panel for the extra spin.
    /// </summary>
    public void AgainWheel()
    {
        WheelScreen.SetActive(true);
        WheelScreen.transform.GetChild(0).gameObject.SetActive(true);
        WheelScreen.transform.GetChild(1).gameObject.SetActive(false);
        GameControler.SharedInstance.gameStates = GameStates.WHEEL_SCREEN;
    }

    /// <summary>
    /// Reminds the player when the next free spin is due.
    /// </summary>
    public void SetupNotification()
    {
        NotificationServices.NotificationManager.Schedule(1, "Free spin", "Your free spin is ready.", SetTimerForSpinWheel.instance.remainingSeconds);
    }

    public void setScreenShot()
    {
        StartCoroutine(captureScreen());
    }

    IEnumerator captureScreen()
    {
        yield return new WaitForEndOfFrame();
        Texture2D capture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        capture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        capture.Apply();
        screenShot = capture;
        Debug.Log("Menu captured " + Screen.width + "x" + Screen.height);
    }
}

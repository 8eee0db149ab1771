using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// The game's state kept across scenes: texts, counters, coins, the player and the online match.
/// SharedInstance and current are two names for the same object.
/// </summary>
public class GameControler : MonoBehaviour
{
    private static GameControler _instance;

    public static GameControler SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameControler)) as GameControler;
            }
            return _instance;
        }
    }

    public static GameControler current
    {
        get { return SharedInstance; }
    }

    // Texts by key: {"resultObject":{key:[text]}} from Resources "textdata".
    public JsonData textData;
    // Masked words: {"Words":[...]} from Resources "badwords".
    public static JsonData badWordsData;

    public static int TotalCoins;
    public static bool isFirstUser;

    public int USER_ID;
    public GameStates gameStates = GameStates.MAINMENU;
    public GameMode gameMode = GameMode.ONLINE_MULTIPLAYER;
    public int totalPlayersCount = 2;

    public int winMatchesCount, win_com_MatchesCount, lossMatchesCount, loss_com_MatchesCount;
    public int consecutuiveMultiPlayerWin, consecutuiveComputerWin;

    public bool isEnglishLanguage = true;
    public Font HindiFont, EnglishFont;
    public List<Text> AllTextObjects = new List<Text>();

    public Sprite userProfielPic, userCountryPic;
    public string gender;
    public bool isLoginWithFacebook, isFacebookProfile, isLogoutFacebook;
    public bool isMusicOn = true, isSoundOn = true;

    public string name1, name2, name3, name4;
    public List<PlayerDetails> onlinePlayersDetails = new List<PlayerDetails>();
    public string serverGivenColor;
    public int normalOnlinePlayers, playWithFriendsOnlinePlayers, totalOnlinePlayerInGame;

    public int day, dailyBonus;
    // Coins of a rewarded video: addValue in the store and rooms, homeAddValue on the main menu.
    public int addValue = 500, homeAddValue = 250;
    public int currentBettingPrice, currentWiningPrice;
    public bool isSpinReward, isrewardFreespinSeen;
    public bool isPurchaseSuccess;
    public int purchaseID = -1;
    public bool isShowAdds = true;

    // The colour the server's player order gave the local player.
    public string playerSelectedColor
    {
        get { return serverGivenColor; }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);

        textData = JsonMapper.ToObject(Resources.Load<TextAsset>("textdata").text);
        badWordsData = JsonMapper.ToObject(Resources.Load<TextAsset>("badwords").text);

        winMatchesCount = PlayerPrefs.GetInt("WinMatchCount", 0);
        win_com_MatchesCount = PlayerPrefs.GetInt("WinComputerMatchCount", 0);
        lossMatchesCount = PlayerPrefs.GetInt("LossMatchCount", 0);
        loss_com_MatchesCount = PlayerPrefs.GetInt("LossComputerMatchCount", 0);
        isEnglishLanguage = PlayerPrefs.GetInt("isEnglishLanguage", 1) == 1;
        isMusicOn = PlayerPrefs.GetInt("isMusicOn", 1) == 1;
        isSoundOn = PlayerPrefs.GetInt("isSoundOn", 1) == 1;
        isShowAdds = PlayerPrefs.GetInt("noads", 0) == 0;
        TotalCoins = PlayerPrefs.GetInt("TotalCoin", 0);
        USER_ID = PlayerPrefs.GetInt("USER_ID", 0);
        Debug.Log("GameControler ready, coins = " + TotalCoins);
    }

    /// <summary>
    /// Adds delta (negative to spend) to the saved balance and TotalCoins at once.
    /// </summary>
    public void UpdateCoin(int delta)
    {
        TotalCoins = PlayerPrefs.GetInt("TotalCoin", 0) + delta;
        PlayerPrefs.SetInt("TotalCoin", TotalCoins);
        PlayerPrefs.Save();
        Debug.Log("Coins " + delta + " -> " + TotalCoins);
    }

    /// <summary>
    /// Credits a purchase; no other flow refreshes the labels after it, so this does.
    /// </summary>
    public void UpdateCoinPurchase(int amount)
    {
        UpdateCoin(amount);
        if (EventManage.SharedInstance != null)
        {
            EventManage.SharedInstance.UpdatingCoins();
        }
    }

    /// <summary>
    /// Rule: score = 10 * wins + 2 * losses; level n needs 100 * n points, counted from level 1.
    /// Returns {level, score in that level, score needed}. Example: 4 wins, 5 losses = 50 points
    /// gives {1, 50, 100}; 130 points gives {2, 30, 200}.
    /// </summary>
    public float[] getPlayerStates(int win, int loss)
    {
        int score = 10 * win + 2 * loss;
        int level = 1;
        while (score >= 100 * level)
        {
            score -= 100 * level;
            level++;
        }
        return new float[] { level, score, 100 * level };
    }

    /// <summary>
    /// Turns the device back key on or off on the main menu.
    /// </summary>
    public void toggleBackKeyFunction(bool enable)
    {
        if (EventManage.SharedInstance != null)
        {
            EventManage.SharedInstance.ishandleBackButton = enable;
        }
    }

    /// <summary>
    /// Hindi only: drops the nukta (2364) and ':' and shows the label in the Kruti Dev font.
    /// </summary>
    public void TextUnicodeInHindi(Text label)
    {
        if (isEnglishLanguage)
        {
            return;
        }
        string sourceString = string.Empty;
        foreach (char character in label.text)
        {
            if (character == 2364 || character == 58)
            {
                continue;
            }
            sourceString += character;
        }
        label.text = UnicodeToKrutidev.UnicodeToKrutiDev(sourceString);
        label.font = HindiFont;
    }
}

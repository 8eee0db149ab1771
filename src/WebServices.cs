/*
 * Sends JSON bodies as POST requests through WWW, each awaited in a coroutine of this single kept
 * instance, and reads every reply through answer, which gives the resultObject or null.
 * Registration runs as one chain: once the sign-up reply's userId is stored in GameControler and
 * PlayerPrefs, the same coroutine asks in turn for the daily reward, the wheel prizes and the
 * online counts. Profile update and account check rely on USER_ID being set already.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Calls to the game's server: registration and what follows it (daily reward, wheel prizes,
/// online counts), profile update and account check. Bodies are the classes of
/// WebServicesConstants.cs as JSON; answers are {"status":..,"resultObject":..}.
/// </summary>
public class WebServices : MonoBehaviour
{
    private const string VERSION = "1.0";
    private static WebServices _instance;

    /// <summary>
    /// Finds the scene's WebServices on first use and caches it; stays null when none is active.
    /// </summary>
    public static WebServices SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(WebServices)) as WebServices;
            }
            return _instance;
        }
    }

    /// <summary>
    /// A later copy destroys its own object, so the first instance keeps serving calls across scene
    /// loads.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static bool IfInternetIsConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Giving postData makes WWW send a POST with the JSON text as UTF-8; the request starts here
    /// and the caller's coroutine yields on it.
    /// </summary>
    WWW post(string url, object body)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        byte[] postData = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson(body));
        return new WWW(url, postData, headers);
    }

    /// <summary>
    /// Reads USER_ID at call time, so the follow-up calls after registration already carry the new
    /// id; an id of 42 is sent as the string "42".
    /// </summary>
    UserID userIdBody()
    {
        UserID userId = new UserID();
        userId.userId = GameControler.SharedInstance.USER_ID.ToString();
        userId.version = VERSION;
        return userId;
    }

    // The answer's JSON when the call worked and its status is true, else null (logged).
    JsonData answer(WWW www, string what)
    {
        // Network and HTTP errors return before the text is parsed, so callers only see null.
        if (www.error != null)
        {
            LogHandller.printErrorText(what + " failed: " + www.error);
            return null;
        }
        JsonData jsdata = JsonMapper.ToObject(www.text);
        // A reply whose status is not true gives null too, so every caller treats null as nothing
        // to apply.
        if (!jsdata["status"].Equals(true))
        {
            LogHandller.printErrorText(what + " status false: " + www.text);
            return null;
        }
        LogHandller.printNormalText(what + ": " + www.text);
        return jsdata["resultObject"];
    }

    /// <summary>
    /// Registers this device (with the Facebook id unless the player just logged out of Facebook).
    /// </summary>
    public void CallRegister(bool isFbLogout)
    {
        RegisterUserDetails details = new RegisterUserDetails();
        details.deviceId = SystemInfo.deviceUniqueIdentifier;
        details.userName = PlayerPrefs.GetString("fbname");
        details.countryName = PlayerPrefs.GetString("countryName");
        // After a Facebook logout the facebookId goes out empty so the device registers without
        // that link; missing PlayerPrefs keys give empty strings.
        details.facebookId = isFbLogout ? string.Empty : PlayerPrefs.GetString("fbemail");
        details.emailId = PlayerPrefs.GetString("emailId");
        details.password = PlayerPrefs.GetString("password");
        details.phoneNumber = PlayerPrefs.GetString("MobileNo");
        details.platform = "android";
        details.version = VERSION;
        StartCoroutine(waitForRegister(post(WebServicesConstants.instance.SIGN_UP_LINK, details)));
    }

    IEnumerator waitForRegister(WWW www)
    {
        yield return www;
        JsonData user = answer(www, "register");
        // The loading screen is hidden before the result is checked, so it also closes when
        // registration fails.
        if (EventManage.SharedInstance != null)
        {
            EventManage.SharedInstance.showLoadingScreen(false);
        }
        if (user == null)
        {
            yield break;
        }
        // A userId that is not numeric makes int.Parse throw, which ends this coroutine and skips
        // the three follow-up calls.
        GameControler.SharedInstance.USER_ID = int.Parse(user["userId"].ToString());
        PlayerPrefs.SetInt("USER_ID", GameControler.SharedInstance.USER_ID);
        PlayerPrefs.Save();

        // Each follow-up waits for the one before; a failed one only skips its own handling and
        // the next request still goes out.
        WWW daily = post(WebServicesConstants.instance.DAILY_REWARDS_LINK, userIdBody());
        yield return daily;
        JsonData reward = answer(daily, "daily reward");
        if (reward != null)
        {
            GameControler.SharedInstance.day = int.Parse(reward["day"].ToString());
            GameControler.SharedInstance.dailyBonus = int.Parse(reward["dailyBonus"].ToString());
            if (reward["isRewardAvailable"].Equals(true) && FBholder.SharedInstance != null)
            {
                FBholder.SharedInstance.ShowReward();
            }
        }

        WWW spin = post(WebServicesConstants.instance.SPIN_ADRESS, userIdBody());
        yield return spin;
        JsonData prizes = answer(spin, "wheel prizes");
        if (prizes != null)
        {
            // At most eight prizes are kept, as spin0 to spin7: ten entries store the first eight,
            // while three entries overwrite spin0 to spin2 and leave the rest as saved before.
            for (int i = 0; i < prizes.Count && i < 8; i++)
            {
                PlayerPrefs.SetInt("spin" + i, int.Parse(prizes[i].ToString()));
            }
            PlayerPrefs.Save();
            if (FortuneWheelResult.instance != null)
            {
                FortuneWheelResult.instance.updateValues();
            }
        }

        WWW online = post(WebServicesConstants.instance.GET_ONLINE_PLAYERS, userIdBody());
        yield return online;
        JsonData counts = answer(online, "online players");
        if (counts != null)
        {
            GameControler.SharedInstance.normalOnlinePlayers = int.Parse(counts["normalOnlinePlayers"].ToString());
            GameControler.SharedInstance.playWithFriendsOnlinePlayers = int.Parse(counts["playWithFriendsOnlinePlayers"].ToString());
            // Here the total is read from the server, while the room socket adds the two counts
            // itself.
            GameControler.SharedInstance.totalOnlinePlayerInGame = int.Parse(counts["totalOnlinePlayerInGame"].ToString());
        }
    }

    /// <summary>
    /// Sends the saved name and country; the picture is the Facebook picture's address when a new
    /// image is given and known, else the built-in avatar's id.
    /// </summary>
    public void updateUserProfile(bool isNewImage)
    {
        // An id below 1 means no server id has been stored yet, so nothing is sent.
        if (GameControler.SharedInstance.USER_ID < 1)
        {
            LogHandller.printNormalText("profile not sent: not registered yet");
            return;
        }
        UpdateUserProfile profile = new UpdateUserProfile();
        profile.userId = GameControler.SharedInstance.USER_ID.ToString();
        profile.userName = PlayerPrefs.GetString("fbname");
        profile.countryName = PlayerPrefs.GetString("countryName");
        profile.emailId = PlayerPrefs.GetString("emailId");
        profile.phoneNumber = PlayerPrefs.GetString("MobileNo");
        string pictureUrl = PlayerPrefs.GetString("facebookProfileUrl");
        // With isNewImage false, or no saved picture address, the avatar id is sent as text, for
        // example "3" for PlayerImageId 3.
        profile.userProfile = (isNewImage && pictureUrl != string.Empty) ? pictureUrl : PlayerPrefs.GetInt("PlayerImageId", 0).ToString();
        StartCoroutine(waitForAnswer(post(WebServicesConstants.instance.UPDATE_USER_PROFILE, profile), "update profile"));
    }

    /// <summary>
    /// Asks the server for this user's record and logs the answer; an unknown user registers again
    /// when registerIfMissing.
    /// </summary>
    public void checkAccountExist(bool registerIfMissing)
    {
        StartCoroutine(waitForAccount(post(WebServicesConstants.instance.GET_USER_RECORDS, userIdBody()), registerIfMissing));
    }

    IEnumerator waitForAccount(WWW www, bool registerIfMissing)
    {
        yield return www;
        // Any null counts as missing, so with registerIfMissing a network error or a false status
        // also starts a new registration.
        if (answer(www, "user record " + GameControler.SharedInstance.USER_ID) == null && registerIfMissing)
        {
            CallRegister(false);
        }
    }

    IEnumerator waitForAnswer(WWW www, string what)
    {
        yield return www;
        answer(www, what);
    }

    /// <summary>
    /// Keeps the first entry of each id, in order.
    /// </summary>
    public List<PlayerDetails> RemoveDuplicateEntries(List<PlayerDetails> players)
    {
        List<PlayerDetails> unique = new List<PlayerDetails>();
        // HashSet.Add is false for an id already seen: ids 5, 7, 5 keep the first 5 and the 7.
        HashSet<int> ids = new HashSet<int>();
        foreach (PlayerDetails player in players)
        {
            if (ids.Add(player.id))
            {
                unique.Add(player);
            }
        }
        return unique;
    }
}

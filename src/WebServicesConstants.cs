/*
 * Holds the request payload classes sent to a game server and a scene component that builds that
 * server's endpoint addresses. Each payload class carries only public fields, so Unity's
 * serializer can write it out. On Awake the component registers itself in a static field, picks
 * the HTTP and socket base addresses, then joins each base with a fixed route. Other code reads
 * the finished addresses through that static instance.
 */
using UnityEngine;

[System.Serializable]
public class RegisterUserDetails
{
    public string userName, password, platform, deviceId, countryName, emailId, facebookId, referalCode, phoneNumber ,version;
}
[System.Serializable]
public class LoginUser
{
    public string emailId, password,version;
}
[System.Serializable]
public class UserID
{
    public string userId, version;
}
[System.Serializable]
public class PlayWithFriends
{
    /// <summary>
    /// The only payload here with integer fields; the others carry numbers such as amounts, points
    /// and diamonds as strings.
    /// </summary>
    public int bettingPrize,player;
}
[System.Serializable]
public class UpdateBankDetails
{
    public string userId, bankAccountName, bankName, accountNo, ifscCode, panNo, adharNo;

}
[System.Serializable]
public class ReportBug
{
    public string  userId, matchId, comment;
}
[System.Serializable]
public class UpdatePassword
{
    public string userId, password, newPassword;
}

[System.Serializable]
public class RedeemPoint
{
    public string userId, amount;
}
[System.Serializable]
public class GetTournamnetsUserID
{
    public string userId;
}
[System.Serializable]
public class SendDeviceTokan
{
    public string userId, deviceToken, platform;
}
[System.Serializable]
public class ContactUsDetails
{
    public string userId, emailId, name, issueType, description;
}
[System.Serializable]
public class RegisterTournaments
{
    public string tournamentId, userId;
}
[System.Serializable]
public class RoundsTournaments
{
    public string tournamentId, currentPage;
}
[System.Serializable]
public class Email_ID
{
    public string emailId;
}
[System.Serializable]
public class DeviceID
{
    public string deviceId;
}
[System.Serializable]
public class FbProfileID
{
    public string emailId, password, version;
}
[System.Serializable]
public class UpdateGamePoints
{
    public string userId, gamePoints, win, loss, userLevel, updateSpinWheel;
}
[System.Serializable]
public class UpdateDiamonds
{
    public string userId, diamond;
}
[System.Serializable]
public class PurchaseCoupon
{
    public string userId, OfferType;
}
[System.Serializable]
public class UpdateCheck
{
    public string version;
}
[System.Serializable]
public class GetAllRewardsCards
{
    public string userId;
}
[System.Serializable]
public class UpdateUserProfile
{
    public string userId, phoneNumber, emailId, countryName, userName, userProfile;
}
[System.Serializable]
public class UpdateOnlineUser
{
    public string userId, gameType;
}
[System.Serializable]
public class GetCouponCode
{
    public string userId, dailyLoot, dailyLootBetting;
}
[System.Serializable]
public class GetMatchStatus
{
    public string matchId, userId, gameType;
}

public class WebServicesConstants : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until some instance has woken. If several instances exist,
    /// the one that woke last is kept.
    /// </summary>
    public static WebServicesConstants instance;
    /// <summary>
    /// Stays empty until Awake runs, so every address built from it is empty before then too.
    /// </summary>
    public string   baseURL = string.Empty;
    /// <summary>
    /// Each address field is a finished string copied from a base at the time setApi ran. Changing
    /// a base later does not change these fields.
    /// </summary>
    public string   socketBaseUrl = string.Empty,
    SIGN_UP_LINK = string.Empty,
    LOGIN_LINK = string.Empty,
    UPDATE_GAME_POINTS = string.Empty,
    UPDATE_USER_PROFILE = string.Empty,
    GET_USER_RECORDS = string.Empty,
    SOCKET_ADDRESS = string.Empty, 
    SOCKET_PLAY_WITH_FRIENDS_ADDRESS = string.Empty,
    SAVE_DEVICE_TOKEN = string.Empty,
    GET_ADDS_REVENUE = string.Empty,
    DAILY_REWARDS_LINK = string.Empty,
    TWO_MULTIPLAYER_BATING_PRICE = string.Empty, 
    FOUR_MULTIPLAYER_BATING_PRICE = string.Empty,
    PLAY_WITH_FRIENDS_BATING_PRICE = string.Empty,
    SPIN_ADRESS = string.Empty,
    ADD_USER_INGAME = string.Empty,
    REMOVE_USER_FROMGAME = string.Empty,
    GET_ONLINE_PLAYERS = string.Empty,
    GET_MATCH_STATUS = string.Empty,
    RESET_ACCOUNT = string.Empty,
    GAME_CONSTANT = string.Empty;


    private void Awake()
    {
        instance = this;

        // Default base addresses, used unless the environment setting below overrides them. Both
        // end in a slash because setApi appends routes with no separator.
        baseURL = "https://203.0.113.10:8080/ludo/";
        socketBaseUrl = "wss://203.0.113.10:8080/ludo/";
        // The server's address comes from the setting GAME_SERVER_URL when it is given.
        string serverUrl = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        // An empty value counts as unset, so the defaults stay.
        if (!string.IsNullOrEmpty(serverUrl))
        {
            baseURL = serverUrl;
            socketBaseUrl = "ws" + serverUrl.Substring(4);
        }
        // Must come after both bases are final, because setApi reads them.
        setApi();

    }

    /// <summary>
    /// Public so that a caller who changes baseURL or socketBaseUrl can rebuild every address
    /// afterwards.
    /// </summary>
    public void setApi() 
    {
        SIGN_UP_LINK = baseURL + "users/registerUser";
        LOGIN_LINK = baseURL + "users/loginUser";
        UPDATE_GAME_POINTS = baseURL + "users/updateGamePoints";
        UPDATE_USER_PROFILE = baseURL + "users/updateUserDetails";
        GET_USER_RECORDS = baseURL + "users/getuserdetails";
        // Only the two socket addresses are built from socketBaseUrl; all other routes use
        // baseURL.
        SOCKET_ADDRESS = socketBaseUrl + "ludogame";
        SOCKET_PLAY_WITH_FRIENDS_ADDRESS = socketBaseUrl + "ludogameWithFriends";
        SAVE_DEVICE_TOKEN = baseURL + "users/saveDeviceToken";
        GET_ADDS_REVENUE = baseURL + "gameSetting/getAdsRevenuePrize";
        DAILY_REWARDS_LINK = baseURL + "users/getDailyReward";
        TWO_MULTIPLAYER_BATING_PRICE = baseURL + "gameSetting/getMultiplayerBettingTwoPlayer";
        FOUR_MULTIPLAYER_BATING_PRICE = baseURL + "gameSetting/getMultiplayerBettingFourPlayer";
        PLAY_WITH_FRIENDS_BATING_PRICE = baseURL + "gameSetting/getFriendsBetting";
        SPIN_ADRESS = baseURL + "gameSetting/getSpinWheelPrize";
        ADD_USER_INGAME = baseURL + "users/gamePlayType";
        REMOVE_USER_FROMGAME = baseURL + "users/removeUserFromGame";
        GET_ONLINE_PLAYERS = baseURL + "users/getTotalNumberOfOnlinePlayers";
        GET_MATCH_STATUS = baseURL + "gameSetting/checkWinnerIn2Player";
        RESET_ACCOUNT = baseURL + "Users/ResetUser";
        GAME_CONSTANT = baseURL + "gameConstants/getGameConstants";
    }

   
}

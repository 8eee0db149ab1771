/*
 * Drives the menu through host commands and checks results in three places: saved preferences,
 * GameControler's fields, and whether objects under Canvas/MainMenu are active. Tap calls a method
 * on the menu object, and Click invokes the Click of the object at a path, both through
 * TestGame.Do. Registration and the server's replies take simulated time, so tests wait for
 * USER_ID with Host.RunUntil instead of reading it at once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Splash, agreement, logins, avatar, country, like, statistics.
public class MenuProfileTests
{
    const string Pop = "ProfileScreen/FirstPopup/";

    static GameControler G { get { return GameControler.SharedInstance; } }

    static GameObject F(string path) { return TestGame.Find("Canvas/MainMenu/" + path); }

    /// <summary>
    /// activeInHierarchy is false when any parent is hidden, so a button inside a closed screen
    /// counts as off.
    /// </summary>
    static bool On(string path) { return F(path).activeInHierarchy; }

    static void Tap(string method) { TestGame.Do("tap Canvas/MainMenu " + method); }

    static void Click(string path) { TestGame.Do("tap Canvas/MainMenu/" + path + " Click"); }

    static string P(string key) { return PlayerPrefs.GetString(key); }

    static string Sprite(string path) { return F(path).GetComponent<Image>().sprite.name; }

    static string Field() { return F(Pop + "NameInput").GetComponent<InputField>().text; }


    /// <summary>
    /// With no id, any positive USER_ID counts. With an id, the test waits for that exact account.
    /// Either way it allows 5 seconds of simulated time and returns what RunUntil reports.
    /// </summary>
    static bool Registered(int id = 0) { return Host.RunUntil(() => id == 0 ? G.USER_ID > 0 : G.USER_ID == id, 5f); }

    [Fact]
    public void SplashAndReset()
    {
        // Boots without entering the menu. With the agreement already accepted, half a second
        // later the menu scene is active and the agreement stays hidden.
        TestGame.Boot(toMenu: false);
        PlayerPrefs.SetInt("Agreement", 1);
        G.gameStates = GameStates.STATIC_SCREEN;
        Host.Run(0.5f);
        Assert.Equal(("MainMenu", GameStates.MAINMENU, false), (Host.ActiveSceneName, G.gameStates, On("AgreementScreen")));
        // Activating the Reset object wipes saved preferences and reloads the menu, so TotalCoin
        // is gone and the agreement shows again.
        PlayerPrefs.SetInt("TotalCoin", 500);
        TestGame.Do("tap Reset SetActive True");
        Host.Run(0.5f);
        Assert.Equal(("MainMenu", false, true), (Host.ActiveSceneName, PlayerPrefs.HasKey("TotalCoin"), On("AgreementScreen")));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AgreementOnFirstLaunchOnly()
    {
        string data = TestGame.Boot();
        // On fresh data Agreement is 0 and the agreement screen is up. Accepting saves 1 and opens
        // the login screen.
        Assert.Equal((0, true, false, GameStates.AGREEMENT), (PlayerPrefs.GetInt("Agreement"), On("AgreementScreen"), On("LoginScreen"), G.gameStates));
        Click("AgreementScreen/AcceptButton");
        Assert.Equal((1, false, true, GameStates.MAINMENU), (PlayerPrefs.GetInt("Agreement"), On("AgreementScreen"), On("LoginScreen"), G.gameStates));
        Tap("playAsGuest");
        Tap("continueClick");
        // Relaunching on the same saved data skips both the agreement and the login screen.
        Program.Boot(data);
        Host.Run(1f);
        Assert.Equal((false, false, GameStates.MAINMENU), (On("AgreementScreen"), On("LoginScreen"), G.gameStates));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GuestNameMaskRegistrationAndDailyReward()
    {
        TestGame.Boot();
        Tap("closeAgreement");
        Click("LoginScreen/GuestButton");
        string guest = P("fbname");
        // The name is Guest and five digits whose first is 1 to 8, so it runs from Guest10000 to
        // Guest89999.
        Assert.Matches("^Guest[1-8][0-9]{4}$", guest);
        Assert.Equal((guest, false, true, GameStates.UPDATE_PROFILE_SCREEN), (Field(), On("LoginScreen"), On("ProfileScreen"), G.gameStates));
        // Choosing guest play again keeps the name already made.
        Tap("playAsGuest");
        Assert.Equal(guest, P("fbname"));
        // A word the name filter catches is saved and shown as ___.
        TestGame.Do("type Canvas/MainMenu/" + Pop + "NameInput BadWord");
        Click(Pop + "ContinueButton");
        Assert.Equal(("___", "___", false, GameStates.MAINMENU), (P("fbname"), Field(), On("ProfileScreen"), G.gameStates));
        Assert.True(Registered());
        Assert.Equal(G.USER_ID, PlayerPrefs.GetInt("USER_ID"));
        Assert.True(Host.RunUntil(() => G.day > 0, 5f));
        // The daily panel opens with a delay after the day arrives: not within 1.8 seconds, but
        // within the half second after that.
        Host.Run(1.8f);
        Assert.False(On("DailyRewardPanel"));
        Assert.True(Host.RunUntil(() => On("DailyRewardPanel"), 0.5f));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ContinueMakesGuestNameRewardSkippedWhileProfileOpen()
    {
        TestGame.Boot();
        // Calling continueClick before any guest choice still makes a Guest name.
        Tap("continueClick");
        Tap("closeAgreement");
        Assert.Matches("^Guest[0-9]{5}$", P("fbname"));
        Tap("ShowProfileScreenforUpdate");
        Assert.Equal((P("fbname"), true, false, GameStates.UPDATE_PROFILE_SCREEN), (Field(), On(Pop + "LoginButton"), On(Pop + "LogoutButton"), G.gameStates));
        Assert.True(Registered());
        // While the profile screen is open, the daily reward panel does not appear, even after
        // three seconds.
        Host.Run(3f);
        Assert.False(On("DailyRewardPanel"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FacebookLoginLogoutAndOffline()
    {
        TestGame.Boot();
        Tap("closeAgreement");
        Tap("playAsGuest");
        Tap("continueClick");
        Assert.True(Registered());
        int guest = G.USER_ID;
        Tap("toggleLoginScreen True");
        // The SDK, initialised at start, is not initialised again by the login.
        Assert.DoesNotContain("FB.Init", TestGame.Logged(() => Click("LoginScreen/FacebookButton")));
        // The Facebook login registers a different account and fills the name, id and profile
        // picture from the SDK's user.
        Assert.True(Host.RunUntil(() => G.USER_ID != guest, 5f));
        Assert.Equal(("Sample Player", "1000000000000001", "Facebook_Profile", false), (P("fbname"), P("fbemail"), Sprite("TopBar/ProfilePicture"), On("LoginScreen")));
        Assert.EndsWith("FacebookPicture.png", P("facebookProfileUrl"));
        Tap("ShowProfileScreenforUpdate");
        Assert.Equal((true, "Facebook_Profile"), (On(Pop + "LogoutButton"), Sprite(Pop + "ProfilePics")));
        // Logging out ends the SDK session and brings back the login button.
        Click(Pop + "LogoutButton");
        Assert.Equal((false, true), (Facebook.Unity.FB.IsLoggedIn, On(Pop + "LoginButton")));
        // Registered again by the device alone: the guest's account.
        Assert.True(Registered(guest));
        // Offline, the login fails with a connection message, and logout only shows the message
        // popup.
        TestGame.Do("offline");
        Tap("FBlogin");
        Assert.False(Facebook.Unity.FB.IsLoggedIn);
        Assert.StartsWith("Unable to connect", F("MessagePopup/Message").GetComponent<Text>().text);
        Tap("closeMessage");
        Tap("Logout");
        Assert.True(On("MessagePopup"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AvatarPictureGlowGender()
    {
        TestGame.Boot();
        Tap("ShowProfileScreenforUpdate");
        // Each choice saves the avatar's number, puts the same numbered sprite on the top bar and
        // the profile picture, sets gender (2 gives Male, 3 gives Female) and gives the chosen
        // avatar a Glow child.
        foreach (var (n, gender) in new[] { (2, "Male"), (3, "Female") })
        {
            Click(Pop + "Avatars/Avatar" + n);
            Assert.Equal((n, n + "", n + "", gender, gender), (PlayerPrefs.GetInt("PlayerImageId"), Sprite("TopBar/ProfilePicture"), Sprite(Pop + "ProfilePics"), P("gender"), G.gender));
            Assert.NotNull(F(Pop + "Avatars/Avatar" + n + "/Glow"));
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CountryLabelAndFlag()
    {
        TestGame.Boot();
        // ClickCountry receives the path of the chosen country object. Its name then reaches the
        // preference, the label, the flag sprite and GameControler.
        TestGame.Do("tap Canvas/MainMenu/" + Pop + "Countries ClickCountry Canvas/MainMenu/" + Pop + "Countries/UnitedStates");
        string c = "United States";
        Assert.Equal((c, c, c, c), (P("countryName"), F(Pop + "CountryText").GetComponent<Text>().text, Sprite(Pop + "CountryFlag"), G.userCountryPic.name));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LikePageAndOffline()
    {
        TestGame.Boot();
        Tap("LikeOnFacebook");
        // Before opening the page, the menu queries installed packages through the Android bridge.
        // Offline, no page opens and a message popup shows.
        Assert.Contains(AndroidJavaObject.Log, l => l.EndsWith("getInstalledPackages(0)"));
        Assert.Equal(new[] { "https://www.facebook.com/examplestudio/" }, Application.OpenedUrls);
        TestGame.Do("offline");
        Tap("LikeOnFacebook");
        Assert.Single(Application.OpenedUrls);
        Assert.True(On("MessagePopup"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StatisticsAndLevelBar()
    {
        TestGame.Boot();
        PlayerPrefs.SetInt("TotalCoin", 1234);
        PlayerPrefs.SetString("fbname", "Stat Player");
        (G.winMatchesCount, G.lossMatchesCount, G.win_com_MatchesCount, G.loss_com_MatchesCount) = (11, 5, 3, 4);
        // The panel lists name and coins, then computer wins and losses, then multiplayer wins and
        // losses.
        Tap("ShowStaticScreen");
        StatisticsScript s = F("StatisticsPanel").GetComponent<StatisticsScript>();
        Assert.Equal(GameStates.STATIC_SCREEN, G.gameStates);
        Assert.Equal(new[] { "Stat Player", "1234", "3", "4", "11", "5" }, new[] { s.txtName, s.txtCoin, s.txtComputerWin, s.txtComputerLose, s.txtMultiplayerWin, s.txtMultiplayerLose }.Select(t => t.text));
        Assert.NotNull(s.ImgPlayer.sprite);
        Assert.Equal((G.userProfielPic, G.userCountryPic), (s.ImgPlayer.sprite, s.ImgCountry.sprite));
        // 110 + 10 = 120 points: level 2 with 20 of 200; exactly 100 starts level 2 at 0.
        Assert.Equal(("20/200", 0.1f), (s.levelBarText.text, s.levelBar.fillAmount));
        (G.winMatchesCount, G.lossMatchesCount) = (10, 0);
        // The panel is closed before it is reopened, so it is filled again with 10 wins and no
        // losses. The bar fill is the points into the level over its size, as 20 / 200 = 0.1
        // above.
        F("StatisticsPanel").SetActive(false);
        Tap("ShowStaticScreen");
        Assert.Equal(("0/200", 0f), (s.levelBarText.text, s.levelBar.fillAmount));
        Assert.Empty(Host.Errors);
    }
}

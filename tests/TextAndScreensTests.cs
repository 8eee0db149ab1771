/*
 * Tests drive the booted game through text localisation, the rules and troubleshooting screens,
 * board scaling, input helpers and the user detail forms. Each test starts from TestGame.Boot,
 * acts through TestGame.Do, direct method calls or host input, and then checks component state,
 * PlayerPrefs or server replies. Host.Frame or Host.RunUntil is needed wherever the effect lands
 * only on a later frame, such as destruction or scene loading. Every test ends by asserting that
 * the host logged no errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Localised labels, small screens, input helpers, user forms.
public class TextAndScreensTests
{
    /// <summary>
    /// Gives short access to the shared controller that holds fonts, text data, language flag and
    /// game state.
    /// </summary>
    static GameControler Game { get { return GameControler.SharedInstance; } }

    /// <summary>
    /// Looks up a component under the main menu canvas by a path relative to Canvas/MainMenu.
    /// </summary>
    static T Menu<T>(string path) where T : Component { return TestGame.Find("Canvas/MainMenu/" + path).GetComponent<T>(); }

    [Fact]
    public void LabelsTakeTheirTextAndFontByLanguage()
    {
        // Keeps the boot data so the game can be booted again with the same data once the language
        // preference changes.
        string data = TestGame.Boot();
        Text store = GameObject.Find("txtStore").GetComponent<Text>();
        Assert.Equal("Store", store.text);
        Assert.Same(Game.EnglishFont, store.font);
        Assert.Contains(store, Game.AllTextObjects);
        // Setting the preference to zero and saving it before the reboot makes the next boot start
        // in Hindi.
        PlayerPrefs.SetInt("isEnglishLanguage", 0);
        PlayerPrefs.Save();
        Program.Boot(data);
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "MainMenu", 10f));
        Host.Run(0.5f);
        store = GameObject.Find("txtStore").GetComponent<Text>();
        Assert.Equal("Store", store.text);
        // After the Hindi boot the label text still reads Store, but the font switches to the
        // Hindi font.
        Assert.Same(Game.HindiFont, store.font);
        // The short i matra is drawn before its consonant in the Hindi font.
        Game.textData["resultObject"]["txtStore"][0] = "हिन्दी";
        store.GetComponent<TextUpdated>().setText();
        // The Hindi entry comes back in the font's own encoding rather than as the Unicode text
        // that was stored.
        Assert.Equal("fgUnh", store.text);
        Text heading = Menu<Text>("MessagePopup/Heading");
        heading.text = "हिन्दी:";
        Game.TextUnicodeInHindi(heading);
        // The trailing colon does not survive the conversion, so the heading ends up equal to the
        // store label.
        Assert.Equal("fgUnh", heading.text);
        Assert.Same(Game.HindiFont, heading.font);
        // Once English is on again, setText writes the stored entry unchanged and puts back the
        // English font, and TextUnicodeInHindi leaves its input as it is.
        Game.isEnglishLanguage = true;
        store.GetComponent<TextUpdated>().setText();
        Assert.Equal("हिन्दी", store.text);
        Assert.Same(Game.EnglishFont, store.font);
        heading.text = "हिन्दी";
        Game.TextUnicodeInHindi(heading);
        Assert.Equal("हिन्दी", heading.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SmallScreensScrollTheRulesShowTroubleTextAndClose()
    {
        TestGame.Boot();
        // Right after boot, the board keeps a unit scale.
        Assert.Equal(Vector3.one, Object.FindObjectOfType<ScreenSet>().Board.transform.localScale);
        TestGame.Do("tap Canvas/MainMenu/Buttons/Rules Click");
        rulesScreenScript rules = Object.FindObjectOfType<rulesScreenScript>();
        rules.handleArrowButtons("Right");
        rules.handleArrowButtons("Right");
        // Each Right press adds 0.1 to the scroll bar from a start of 0, so two presses give 0.2
        // and one Left then gives 0.1.
        Assert.Equal(0.2f, rules.horizontalScrollBar.value, 4);
        rules.handleArrowButtons("Left");
        Assert.Equal(0.1f, rules.horizontalScrollBar.value, 4);
        rules.handleArrowButtons("Left");
        rules.handleArrowButtons("Left");
        // Two Left presses from 0.1 stop at 0 instead of going to -0.1.
        Assert.Equal(0f, rules.horizontalScrollBar.value);
        for (int i = 0; i < 12; i++)
        {
            rules.handleArrowButtons("Right");
        }
        // Twelve Right presses from 0 stop at 1 instead of reaching 1.2.
        Assert.Equal(1f, rules.horizontalScrollBar.value);
        TroubleShootingScript trouble = Menu<TroubleShootingScript>("TroubleShooting");
        trouble.showText("Restart the game");
        Assert.Equal("Restart the game", trouble.text.text);
        trouble.closeThisPanel();
        Host.Frame();
        // closeThisPanel destroys the panel, which only shows as null after the next frame.
        Assert.True(trouble == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BoardScalesOnlyForTheListedRatios()
    {
        TestGame.Boot();
        // Each row holds a width, a height and the expected y scale times 100: for example 1920 by
        // 1080 expects 0.85 and 1280 by 960 expects 1.13. The last two rows keep 50, meaning the
        // starting scale of 0.5 is left as it is.
        int[,] cases = { { 1000, 600, 91 }, { 2135, 1200, 85 }, { 2900, 1700, 88 }, { 1600, 1000, 95 }, { 1280, 960, 113 }, { 1920, 1080, 85 }, { 1080, 1920, 50 }, { 1000, 1000, 50 } };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            Screen.SetResolution(cases[i, 0], cases[i, 1], true);
            ScreenSet set = new GameObject("Screen" + i).AddComponent<ScreenSet>();
            set.Board = new GameObject("Board" + i);
            set.Board.transform.localScale = new Vector3(1, 0.5f, 1);
            // The scaling takes effect within one frame of adding the component at the new
            // resolution.
            Host.Frame();
            Assert.Equal(cases[i, 2] / 100f, set.Board.transform.localScale.y, 4);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void InputHelpersHighlightAnimateLogAndDestroy()
    {
        TestGame.Boot();
        Buttoneffect effect = Object.FindObjectOfType<Buttoneffect>();
        TestGame.Do("press btngetcoin down");
        // Pressing the named button down shows the highlight, and releasing it hides it again.
        Assert.True(effect.selectedButton.activeSelf);
        TestGame.Do("press btngetcoin up");
        Assert.False(effect.selectedButton.activeSelf);
        Animation anim = Object.FindObjectOfType<TestScript>().anim;
        TestGame.Do("key F1");
        Assert.True(anim.isPlaying);
        TestGame.Do("key F2");
        Assert.False(anim.isPlaying);
        // A collision sent to the player object logs the other object's name.
        Assert.Contains("[Log] Rival", TestGame.Logged(() => Object.FindObjectOfType<SamePlayer>().gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = new GameObject("Rival") })));
        BGAnimationHandller bg = BGAnimationHandller.SharedInstance;
        DestroyObj up = bg.uptoDown.GetComponentInChildren<DestroyObj>(), left = bg.righttoleft.GetComponentInChildren<DestroyObj>();
        // The first call hides only uptoDown, and the second hides righttoleft as well.
        up.disabledUptop();
        Assert.False(bg.uptoDown.activeSelf);
        Assert.True(bg.righttoleft.activeSelf);
        up.disabledUptop();
        Assert.False(bg.righttoleft.activeSelf);
        // ShowAnim(true) comes before DisabledGameObject so that there is an active uptoDown for
        // it to hide.
        bg.ShowAnim(true);
        up.DisabledGameObject();
        Assert.False(bg.uptoDown.activeSelf);
        left.destroyGameObj();
        Host.Frame();
        Assert.True(left == null);
        GameObject wheel = EventManage.SharedInstance.WheelScreen;
        // AgainShowSpin opens the wheel screen and moves the game into the wheel state.
        up.AgainShowSpin();
        Assert.True(wheel.activeSelf);
        Assert.Equal(GameStates.WHEEL_SCREEN, Game.gameStates);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HighlightNeedsTheMouseAndANamedButtonAndTheWheelReopensOnlyWhenAllowed()
    {
        TestGame.Boot();
        GameObject selected = Object.FindObjectOfType<Buttoneffect>().selectedButton;
        Input.HostButtonDown("btngetcoin");
        Host.Frame();
        // A mouse press on its own, after a separate button-down frame, does not turn the
        // highlight on.
        Input.HostMouseDown(0);
        Host.Frame();
        Assert.False(selected.activeSelf);
        TestGame.Do("press btngift down");
        Assert.True(selected.activeSelf);
        // Releasing only the mouse keeps the highlight, and it clears only when the named button
        // comes up.
        Input.HostMouseUp(0);
        Host.Frame();
        Assert.True(selected.activeSelf);
        TestGame.Do("press btngift up");
        Assert.False(selected.activeSelf);
        DestroyObj spin = BGAnimationHandller.SharedInstance.uptoDown.GetComponentInChildren<DestroyObj>();
        GameObject wheel = EventManage.SharedInstance.WheelScreen;
        // With the watch-ad flag at 1, AgainShowSpin leaves the wheel closed.
        PlayerPrefs.SetInt("CompleteWatchAd", 1);
        spin.AgainShowSpin();
        Assert.False(wheel.activeSelf);
        PlayerPrefs.SetInt("CompleteWatchAd", 0);
        EventManage.SharedInstance.AgainWheel();
        // After AgainWheel, the second child is switched on by hand, and AgainShowSpin leaves it
        // on.
        wheel.transform.GetChild(1).gameObject.SetActive(true);
        spin.AgainShowSpin();
        Assert.True(wheel.transform.GetChild(1).gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UserFormsSaveTheirFields()
    {
        TestGame.Boot();
        UserAllDetails_Script form = Object.FindObjectOfType<UserAllDetails_Script>();
        form.MobileInput.text = "9876543210";
        form.PanInput.text = "PAN1";
        // The mobile number goes into PlayerPrefs, while the PAN stays only in the form field.
        form.GetUserDetails();
        Assert.Equal("9876543210", PlayerPrefs.GetString("MobileNo"));
        Assert.Equal("PAN1", form.PanNo);
        form.userDetailLoginIDInput.text = "bob@example.com";
        form.userDetailPasswordInput.text = "secret";
        form.LoginScreenGetUserDetails();
        Assert.Equal("bob@example.com", form.userDetailLoginID);
        form.updateValues("login");
        Assert.Equal("secret", PlayerPrefs.GetString("password"));
        Assert.Equal("bob@example.com", PlayerPrefs.GetString("emailId"));
        form.userDetailNewreistraionLoginIDInput.text = "Bob";
        form.userDetailNewreistraionPasswordInput.text = "secret2";
        form.userDetailEmialIdInput.text = "bob2@example.com";
        // Register overwrites the password and email that login saved, and also stores the name.
        form.updateValues("register");
        Assert.Equal("Bob", PlayerPrefs.GetString("fbname"));
        Assert.Equal("secret2", PlayerPrefs.GetString("password"));
        Assert.Equal("bob2@example.com", PlayerPrefs.GetString("emailId"));
        // Registration hands the server what the forms saved.
        TestGame.Do("tap Canvas/MainMenu uploadUserData");
        // Waits up to five seconds for the upload to assign a positive user id.
        Assert.True(Host.RunUntil(() => GameControler.SharedInstance.USER_ID > 0, 5f));
        using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
        {
            string body = "{\"userId\":\"" + GameControler.SharedInstance.USER_ID + "\"}";
            string user = http.PostAsync(TestGame.ServerUrl + "users/getuserdetails", new System.Net.Http.StringContent(body)).Result.Content.ReadAsStringAsync().Result;
            // The stored record joins the email from the register form with the phone number from
            // the details form.
            Assert.Contains("\"emailId\":\"bob2@example.com\",\"phoneNumber\":\"9876543210\"", user);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EmptyFieldsAreNotSavedAndAnEmptyRegisterNameBecomesAGuest()
    {
        TestGame.Boot();
        UserAllDetails_Script form = Object.FindObjectOfType<UserAllDetails_Script>();
        // Preset values show that empty inputs leave the earlier entries untouched.
        PlayerPrefs.SetString("MobileNo", "111");
        PlayerPrefs.SetString("password", "old");
        PlayerPrefs.SetString("emailId", "old@example.com");
        form.GetUserDetails();
        form.updateValues("login");
        Assert.Equal("111", PlayerPrefs.GetString("MobileNo"));
        Assert.Equal("old", PlayerPrefs.GetString("password"));
        Assert.Equal("old@example.com", PlayerPrefs.GetString("emailId"));
        form.updateValues("register");
        // An empty register name gets Guest followed by a number from 10000 to 89999.
        Assert.Matches("^Guest[1-8][0-9]{4}$", PlayerPrefs.GetString("fbname"));
        Assert.Equal("old", PlayerPrefs.GetString("password"));
        Assert.Empty(Host.Errors);
    }
}

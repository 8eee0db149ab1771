/*
 * Builds the main menu in code: a root "Canvas" holds a "MainMenu" object that carries every menu
 * script, and each screen, button, label and prefab is created under it and assigned to those
 * scripts' public fields and click listeners. Build runs top to bottom, so later wiring can reuse
 * objects made earlier, such as the wheel button's timer objects that the wheel screen also gets.
 * Some click lambdas read fields or look up objects that are created further down, which works
 * because they are only read at click time. The local Screen, Btn and Label helpers and the static
 * CoinCollect and Fill helpers keep the repeated shapes in one place.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// MainMenu: the menu's scripts on "Canvas/MainMenu" (EventManage, FBholder, DropdownManager,
/// UpdataUserProfile, BGAnimationHandller, MessageScript, VideoReward, DailyBonusScript and the
/// store, sign-in, analytics and achievement scripts), its screens as children, the prefabs the
/// scripts instantiate, and the inactive root "Reset" (DummyScript).
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// The array order is the purchase index. Button "Product2" calls iap.PurchaseProduct(2), and
    /// its price Text is named "coins_500000". em.iapPriceLabels is filled in the same order.
    /// </summary>
    public static readonly string[] ProductIds = { "coins_50000", "coins_125000", "coins_500000", "coins_1000000", "coins_5000000", "episode2", "noads" };
    /// <summary>
    /// Each country gets a flag sprite and a list button. dm.flags starts with a "Select Your
    /// Country" entry, so a country's flag index is its index here plus one: "Nepal" at 1 is
    /// flags[2].
    /// </summary>
    public static readonly string[] Countries = { "India", "Nepal", "Bangladesh", "United States" };
    /// <summary>
    /// This is the count of avatar buttons, of sprites in fb.playersImg and of ImageId entries in
    /// up.avatars, with ids running 0 to 16.
    /// </summary>
    public const int Avatars = 17;

    public static void Build()
    {
        // The canvas is created with no parent, so it is a scene root, and everything below hangs
        // off its MainMenu child.
        Transform canvas = SceneBuilder.Go("Canvas").transform;
        GameObject menu = SceneBuilder.Go("MainMenu", canvas);
        Transform m = menu.transform;
        // All the menu scripts are added to the one MainMenu object, and the locals keep
        // references for the field and listener wiring below.
        EventManage em = menu.AddComponent<EventManage>();
        FBholder fb = menu.AddComponent<FBholder>();
        DropdownManager dm = menu.AddComponent<DropdownManager>();
        UpdataUserProfile up = menu.AddComponent<UpdataUserProfile>();
        BGAnimationHandller bg = menu.AddComponent<BGAnimationHandller>();
        MessageScript msg = menu.AddComponent<MessageScript>();
        VideoReward vr = menu.AddComponent<VideoReward>();
        DailyBonusScript daily = menu.AddComponent<DailyBonusScript>();
        InAppIntegration iap = menu.AddComponent<InAppIntegration>();
        GooglePlayIntegration gp = menu.AddComponent<GooglePlayIntegration>();
        menu.AddComponent<FireBaseAnalyticsIntegration>();
        menu.AddComponent<AchievementScript>();
        // With no parent given, a screen is an inactive child of MainMenu, so it stays hidden
        // until a script activates it.
        GameObject Screen(string name, Transform parent = null) => SceneBuilder.Go(name, parent ?? m, false);
        // The button gets no label, and the listener is added only when click is non-null. Passing
        // null leaves room for listeners that need the button itself, as the avatar, country and
        // double-up buttons do.
        Button Btn(string name, Transform parent, UnityAction click, bool active = true) => SceneBuilder.Button(name, parent, null, active).With(b => { if (click != null) b.onClick.AddListener(click); });
        // The key becomes the object name while the text starts empty. The added TextUpdated
        // component is what sets the displayed text.
        Text Label(string key, Transform parent) => SceneBuilder.Text(key, parent).With(t => t.gameObject.AddComponent<TextUpdated>());
        // The board image is made before the other menu children, so it comes first in MainMenu's
        // sibling order and is drawn behind them.
        canvas.gameObject.AddComponent<ScreenSet>().Board = SceneBuilder.Image("Board", m, "board").gameObject;
        // Background animations; each ends on a DestroyObj (its parent can be disabled).
        Transform back = SceneBuilder.Go("Background", m).transform;
        bg.uptoDown = SceneBuilder.Go("UptoDown", back);
        bg.righttoleft = SceneBuilder.Go("RightToLeft", back);
        SceneBuilder.Add<DestroyObj>("Anim", bg.uptoDown.transform);
        SceneBuilder.Add<DestroyObj>("Anim", bg.righttoleft.transform);
        // Top bar: coins, picture, name, get-coin highlight, Play Games sign-out.
        Transform top = SceneBuilder.Go("TopBar", m).transform;
        // The coin count is a plain Text starting at "0" with no TextUpdated, and it is kept in
        // em.coinLabels.
        em.coinLabels.Add(SceneBuilder.Text("Coins", top, "0"));
        fb.profile_picture = Btn("ProfilePicture", top, fb.ShowProfileScreenforUpdate).gameObject;
        fb.txtname = SceneBuilder.Text("PlayerName", top);
        // GetCoinButton has no click listener. Its inactive "Selected" child is found by name
        // right after the button is created and handed to Buttoneffect.
        SceneBuilder.Button("GetCoinButton", top).gameObject.AddComponent<Buttoneffect>().selectedButton = SceneBuilder.Go("Selected", top.Find("GetCoinButton"), false);
        // The sign-out button starts inactive. Clicking it calls gp.logout, and the extra listener
        // below hides the button again.
        em.signOutButton = Btn("SignOutButton", top, gp.logout, false).gameObject;
        em.signOutButton.GetComponent<Button>().onClick.AddListener(() => em.signOutButton.SetActive(false));
        // Menu buttons: modes (players 2/3/4, online or with friends), wheel with its timer, screens.
        Transform buttons = SceneBuilder.Go("Buttons", m).transform;
        Label("txtPlayOnline", buttons);
        Label("txtPlayWithFriends", buttons);
        // Each button name is the mode with its first letter upper-cased, so "friends3" becomes
        // "Friends3". A foreach variable is fresh on each pass, so each lambda passes its own
        // mode.
        foreach (string mode in new[] { "online2", "online3", "online4", "friends2", "friends3", "friends4" })
        {
            Btn(char.ToUpper(mode[0]) + mode.Substring(1), buttons, () => em.SelectMode(mode));
        }
        // The spin timer lives on the menu's wheel button. Its Timer child starts inactive,
        // "txtfreeSpin" shows and "txtspinAgain" is hidden until the timer switches them.
        Button wheelButton = Btn("Wheel", buttons, em.AgainWheel);
        SetTimerForSpinWheel timer = wheelButton.gameObject.AddComponent<SetTimerForSpinWheel>();
        timer.timerObj = SceneBuilder.Go("Timer", wheelButton.transform, false);
        timer.txtTimer = SceneBuilder.Text("TimerText", timer.timerObj.transform);
        timer.txtfreeSpin = Label("txtfreeSpin", wheelButton.transform).gameObject;
        timer.txtspinAgain = Label("txtspinAgain", wheelButton.transform).gameObject;
        timer.txtspinAgain.SetActive(false);
        Label("txtStatistics", Btn("Statistics", buttons, fb.ShowStaticScreen).transform);
        // em.purchaseScreen is assigned further down, when the store screen is built. The lambda
        // reads the field only when clicked, so by then it is set.
        Label("txtStore", Btn("Store", buttons, () => em.purchaseScreen.SetActive(true)).transform);
        Btn("Like", buttons, fb.LikeOnFacebook);
        // "RulesScreen" is looked up by name at click time. It is created further down as a child
        // of MainMenu, so renaming it makes Find return null and the click throw.
        Btn("Rules", buttons, () => m.Find("RulesScreen").gameObject.SetActive(true));
        SceneBuilder.Text("PluginVersionText", SceneBuilder.Add<GetPluginVersionScript>("PluginVersion", m).transform);
        SceneBuilder.Add<ZaprVideoAdPlugin>("ZaprAds", m).gameObject.AddComponent<ZaprAdsCaller>();
        // Initialize is called before the two share callbacks are assigned.
        RGSocialShare.Initialize();
        // The share library's caller: prints what the device reports back.
        RGSocialShare.onPlatformSelect = platform => System.Console.WriteLine("share: sent with " + platform);
        RGSocialShare.onSocialShareClose = message => System.Console.WriteLine("share: closed " + message);
        Transform sounds = SceneBuilder.Go("Sounds", m).transform;
        em.bgSound = SceneBuilder.Audio("Music", sounds);
        em.clickSound = SceneBuilder.Audio("Click", sounds);
        em.CoinCollect = CoinCollect("CoinCollect", m);
        em.CoinCollect2 = CoinCollect("CoinCollect2", m);
        // The Animation component goes on the same object as TestScript and is stored in its anim
        // field.
        SceneBuilder.Add<TestScript>("Test", m).With(t => t.anim = t.gameObject.AddComponent<Animation>());
        SceneBuilder.Add<SamePlayer>("Collider", m);
        // Fill gives every public Graphic and InputField field declared on UserAllDetails_Script a
        // child object of its own.
        Fill(SceneBuilder.Add<UserAllDetails_Script>("UserDetails", m));
        // First launch: agreement, then login (Facebook or guest).
        fb.Agreementscreen = Screen("AgreementScreen");
        Btn("AcceptButton", fb.Agreementscreen.transform, fb.closeAgreement);
        fb.fbLoginScreen = Screen("LoginScreen");
        Btn("FacebookButton", fb.fbLoginScreen.transform, fb.FBlogin);
        Btn("GuestButton", fb.fbLoginScreen.transform, fb.playAsGuest);
        // Profile: name, picture, avatars with glow, country list, Facebook login/logout, continue.
        fb.updateProfileScreen = Screen("ProfileScreen");
        // FirstPopup is active inside the inactive ProfileScreen, so it shows whenever the screen
        // is shown. SecondPopup starts hidden, and its back button calls fb.firstContinueClick.
        Transform first = SceneBuilder.Go("FirstPopup", fb.updateProfileScreen.transform).transform;
        Btn("BackButton", Screen("SecondPopup", fb.updateProfileScreen.transform).transform, fb.firstContinueClick);
        fb.NameInput = SceneBuilder.Input("NameInput", first);
        Btn("NameEdit", first, fb.nameEdit);
        fb.profile_pics = SceneBuilder.Image("ProfilePics", first).gameObject;
        fb.profileScrollRect = SceneBuilder.Add<ScrollRect>("Avatars", first);
        for (int i = 0; i < Avatars; i++)
        {
            // The id copy is needed because a for-loop variable is one variable shared by every
            // closure. Without it, every avatar would call Playerid(17), the value i has after the
            // loop ends.
            int id = i;
            fb.playersImg.Add(Host.BlankSprite(i.ToString()));
            Button avatar = Btn("Avatar" + i, fb.profileScrollRect.transform, null);
            // This reads back the sprite just added only if playersImg starts empty, so that index
            // i is this iteration's entry.
            avatar.image.sprite = fb.playersImg[i];
            ImageId imageId = avatar.gameObject.AddComponent<ImageId>();
            imageId.playerImgId = i;
            avatar.onClick.AddListener(() => imageId.Playerid(id));
            up.avatars.Add(imageId);
        }
        // The inactive glow starts on avatar 0.
        up.glow = SceneBuilder.Go("Glow", up.avatars[0].transform, false);
        dm.country_picture = SceneBuilder.Image("CountryFlag", first).gameObject;
        dm.txtCountry = SceneBuilder.Text("CountryText", first);
        // This leading entry shifts every country flag up by one index.
        dm.flags.Add(Host.BlankSprite("Select Your Country"));
        country list = SceneBuilder.Add<country>("Countries", first);
        foreach (string name in Countries)
        {
            dm.flags.Add(Host.BlankSprite(name));
            // Spaces are removed from the object name, so "United States" becomes "UnitedStates",
            // while the visible CountryName text keeps the space. item is declared inside the
            // loop, so each listener passes its own entry.
            GameObject item = Btn(name.Replace(" ", string.Empty), list.transform, null).gameObject;
            SceneBuilder.Text("CountryName", item.transform, name);
            item.GetComponent<Button>().onClick.AddListener(() => list.ClickCountry(item));
        }
        fb.btnlogin = Btn("LoginButton", first, fb.FBlogin).gameObject;
        // The logout button starts hidden, while the login and continue buttons start visible.
        fb.btnlogout = Btn("LogoutButton", first, fb.Logout, false).gameObject;
        fb.btncontinue = Btn("ContinueButton", first, fb.continueClick).gameObject;
        // Statistics ("static" screen of FBholder, closed by EventManage.BackClick).
        StatisticsScript stats = Fill(SceneBuilder.Add<StatisticsScript>("StatisticsPanel", m, false));
        // The Filled type lets the image's fill amount drive the level bar.
        stats.levelBar.type = Image.Type.Filled;
        fb.staticScreen = stats.gameObject;
        // Daily bonus: panel with the parent of the entries, double-up and claim.
        em.dailyRewardPanel = Screen("DailyRewardPanel");
        Label("txtDailyBonus", em.dailyRewardPanel.transform);
        daily.dailyRewardParent = SceneBuilder.Go("Rewards", em.dailyRewardPanel.transform);
        Button doubleUp = Btn("DoubleUpButton", em.dailyRewardPanel.transform, null);
        // The lambda passes the button itself to DoubleUpCoinsWin. doubleUp is assigned before
        // this listener is added.
        doubleUp.onClick.AddListener(() => daily.DoubleUpCoinsWin(doubleUp));
        daily.doubleUpButton = doubleUp.gameObject;
        Btn("ClaimButton", em.dailyRewardPanel.transform, daily.claimDailyBonus);
        // The entry template is built as a scene root and turned into daily.dailyRewardPrefab.
        // Each entry has a hidden "highlightbg" image and "Day" and "Reward" texts under
        // "container".
        GameObject entry = SceneBuilder.Go("DailyReward");
        Transform container = SceneBuilder.Go("container", entry.transform).transform;
        SceneBuilder.Image("highlightbg", container, "highlight").gameObject.SetActive(false);
        SceneBuilder.Text("Day", container);
        SceneBuilder.Text("Reward", container);
        daily.dailyRewardPrefab = Host.MakePrefab(entry);
        // Wheel: child 0 the wheel panel, child 1 the result panel.
        em.WheelScreen = Screen("WheelScreen");
        FortuneWheelResult wheel = em.WheelScreen.AddComponent<FortuneWheelResult>();
        // Creation order sets the sibling indices: WheelPanel is active, and ResultPanel is made
        // inactive by Screen.
        Transform wheelPanel = SceneBuilder.Go("WheelPanel", em.WheelScreen.transform).transform;
        Transform result = Screen("ResultPanel", em.WheelScreen.transform).transform;
        wheel.Circle = SceneBuilder.Image("Circle", wheelPanel, "wheel").gameObject;
        // Eight labels, "Text1" to "Text8", are made under the wheel circle, each starting at "0".
        for (int i = 1; i <= 8; i++)
        {
            SceneBuilder.Text("Text" + i, wheel.Circle.transform, "0");
        }
        wheel.spinButton = Btn("SpinButton", wheelPanel, wheel.TurnWheel).gameObject;
        // Spinning is enabled from the start. The spin button gets its own Animator, and its
        // "Hand" child gets a second one.
        wheel.isSpinActive = true;
        wheel.animbtnSpin = wheel.spinButton.AddComponent<Animator>();
        wheel.animSpinClick = SceneBuilder.Add<Animator>("Hand", wheel.spinButton.transform);
        wheel.btnwatchVideo = Btn("WatchVideoButton", wheelPanel, wheel.WatchVideo, false).gameObject;
        // The watch-video button, which starts inactive, also serves as the wheel's ad container.
        wheel.watchAdContainer = wheel.btnwatchVideo;
        wheel.backbtn = Btn("BackButton", wheelPanel, em.BackClick);
        wheel.lightParent = SceneBuilder.Go("Lights", wheelPanel);
        for (int i = 1; i <= 8; i++)
        {
            // Each "Bulb" object is created first and then found by name, so its "Light" image can
            // be made its child and stored in its light field.
            SceneBuilder.Add<BulbOnOff>("Bulb" + i, wheel.lightParent.transform).light = SceneBuilder.Image("Light", wheel.lightParent.transform.Find("Bulb" + i), "bulb").gameObject;
        }
        // The wheel screen uses the same Timer object and text as the menu's wheel button, so both
        // scripts drive one display.
        wheel.objTimer = timer.timerObj;
        wheel.txttimer = timer.txtTimer;
        wheel.txtWinCoin = SceneBuilder.Text("WinCoin", result);
        Btn("CollectButton", result, wheel.CollectCoinMenu);
        wheel.spinSound = SceneBuilder.Audio("SpinSound", em.WheelScreen.transform);
        wheel.normalSprite = Host.BlankSprite("spinNormal");
        wheel.SelectedSprite = Host.BlankSprite("spinSelected");
        // Video rewards.
        em.RewardScreen = Screen("RewardScreen");
        vr.txtreward = SceneBuilder.Text("RewardText", em.RewardScreen.transform);
        Btn("ClaimButton", em.RewardScreen.transform, vr.ClaimedReward);
        em.FBRewardScreen = Screen("FBRewardScreen");
        vr.txtreward_FBLike = SceneBuilder.Text("RewardText", em.FBRewardScreen.transform);
        Btn("ClaimButton", em.FBRewardScreen.transform, vr.Fblike_ClaimedReward);
        em.ComputerScreen = Screen("ComputerScreen");
        em.PlayWithFriendsScreen = Screen("PlayWithFriendsScreen");
        // Store: one buy button per product, its price label named by the product id.
        em.purchaseScreen = Screen("StoreScreen");
        // The wheel keeps its own reference to the store screen.
        wheel.iapScreen = em.purchaseScreen;
        for (int i = 0; i < ProductIds.Length; i++)
        {
            // index is copied for the same reason as id in the avatar loop. Without the copy,
            // every product button would buy index 7.
            int index = i;
            em.iapPriceLabels.Add(SceneBuilder.Text(ProductIds[i], Btn("Product" + i, em.purchaseScreen.transform, () => iap.PurchaseProduct(index)).transform));
        }
        Btn("BackButton", em.purchaseScreen.transform, em.hidePurchaseDeviceBack);
        em.failedPopup = Screen("FailedPopup");
        Btn("CloseButton", em.failedPopup.transform, () => em.failedPopup.SetActive(false));
        Transform rules = Screen("RulesScreen").transform;
        // rulesScreenScript goes on the rules screen itself, and its scrollbar is a direct child.
        rules.gameObject.AddComponent<rulesScreenScript>().horizontalScrollBar = SceneBuilder.Add<Scrollbar>("Scrollbar", rules);
        TroubleShootingScript trouble = SceneBuilder.Add<TroubleShootingScript>("TroubleShooting", m, false);
        trouble.text = SceneBuilder.Text("Text", trouble.transform);
        // Message popup.
        msg.popup = Screen("MessagePopup");
        msg.txtHeading = SceneBuilder.Text("Heading", msg.popup.transform);
        msg.txtMessage = SceneBuilder.Text("Message", msg.popup.transform);
        Btn("CloseButton", msg.popup.transform, msg.closeMessage);
        em.loadingScreen = Screen("LoadingScreen");
        SceneBuilder.Add<loadingAnim>("LoadingAnim", em.loadingScreen.transform);
        // Room list: RoomHandller lists the server's rooms as its children when enabled.
        RoomHandller rooms = SceneBuilder.Add<RoomHandller>("RoomList", m, false);
        em.roomListScreen = rooms.gameObject;
        rooms.loadingScreen = em.loadingScreen;
        // The room template is a root-level button with four price texts starting at "0" and an
        // inner "Button". It becomes rooms.championshipRoomPrefab.
        GameObject room = SceneBuilder.Button("Room", null).gameObject;
        foreach (string price in new[] { "WinPrice", "EntryFee", "SecondWinPrice", "ThirdWinPrice" })
        {
            SceneBuilder.Text(price, room.transform, "0");
        }
        SceneBuilder.Button("Button", room.transform);
        rooms.championshipRoomPrefab = Host.MakePrefab(room);
        SearchPanel.AddTo(m);
        MoreGames.AddTo(m);
        // The "Reset" object is a scene root, not a child of the canvas, and starts inactive.
        SceneBuilder.Add<DummyScript>("Reset", null, false);
    }

    // Coin animation with its sound; its "Coins" child disables it when done.
    static GameObject CoinCollect(string name, Transform parent)
    {
        // The object starts inactive with an AudioSource, and its "Coins" child is active.
        GameObject go = SceneBuilder.Go(name, parent, false);
        go.AddComponent<AudioSource>();
        SceneBuilder.Add<DestroyObj>("Coins", go.transform);
        return go;
    }

    // Every unset public Text/InputField/Image field gets a child object named after the field.
    static T Fill<T>(T script) where T : Component
    {
        // Fields come from typeof(T), and DeclaredOnly is set. Only public instance fields
        // declared on T itself are visited: inherited ones are skipped, and so are fields of a
        // subclass passed as T. Graphic covers Text, Image and RawImage.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (typeof(Graphic).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(InputField))
            {
                // A field's current value is not checked, so every matching field is given a new
                // child named after it. For StatisticsScript, the Image field levelBar gets a
                // child "levelBar" with an Image.
                f.SetValue(script, SceneBuilder.Go(f.Name, script.transform).AddComponent(f.FieldType));
            }
        }
        return script;
    }
}

/*
 * Drives the main menu through text commands and checks that each way of earning coins adds to the
 * TotalCoin preference once: the daily bonus and its video double, the fortune wheel and its video
 * spin, the video and Facebook reward screens, and store purchases. Registered boots the game and
 * brings a new guest to the daily panel. Spin must be called right after the wheel starts turning,
 * because it waits a fixed time and then reads where the wheel came to rest. Each test also checks
 * that the host recorded no errors.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Daily bonus, wheel, video rewards, purchases change TotalCoin once each.
public class CoinsRewardsTests
{
    const string Menu = "Canvas/MainMenu/", W = "WheelScreen/WheelPanel", R = "WheelScreen/ResultPanel";
    // Server prizes; per stop offset the label N that pays.
    static readonly int[] Prizes = { 50, 100, 150, 200, 250, 300, 500, 1000 };
    /// <summary>
    /// The wheel ends seven full turns backwards plus the row's offset. For { -44, 4 }, z is
    /// Repeat(-(2520 - 44), 360) = 44, and label 4 pays Prizes[3] = 200. For { 0, 6 }, z is 0 and
    /// label 6 pays 300.
    /// </summary>
    static readonly int[,] Sectors = { { 0, 6 }, { -44, 4 }, { -275, 2 }, { -88, 5 }, { -136, 8 }, { -319, 1 }, { -182, 7 }, { -229, 3 } };

    static FortuneWheelResult Wheel { get { return Go("WheelScreen").GetComponent<FortuneWheelResult>(); } }
    /// <summary>
    /// Coins are read from the saved preference, not from the top bar label, so a test can compare
    /// what was paid with what is shown.
    /// </summary>
    static int Coins { get { return PlayerPrefs.GetInt("TotalCoin"); } }
    static GameObject Go(string path) { return TestGame.Find(Menu + path); }
    static string Txt(string path) { return Go(path).GetComponent<Text>().text; }
    /// <summary>
    /// Reads a field of the daily reward entry, which the panel creates as a clone and which is
    /// found by its clone name.
    /// </summary>
    static string Entry(string field) { return Txt("DailyRewardPanel/Rewards/DailyReward(Clone)/container/" + field); }
    /// <summary>
    /// Invokes Click on the object at the path under the main menu. The tests expect
    /// ArgumentException when a tap is refused, such as on the button of a closed panel or on a
    /// button that is not interactable.
    /// </summary>
    static void Tap(string path) { TestGame.Do("tap " + Menu + path + " Click"); }

    // A guest registers; the server's due reward opens the daily panel.
    static string Registered()
    {
        // Returns the string Boot gives, so a test can later relaunch on the same saved data with
        // Program.Boot.
        string data = TestGame.Boot();
        // Closes the agreement, picks guest play and confirms the profile, in that order, as a new
        // player would.
        foreach (string m in new[] { "closeAgreement", "playAsGuest", "continueClick" })
        {
            TestGame.Do("tap Canvas/MainMenu " + m);
        }
        // Registration and the server's reward reply take simulated time, so frames run for up to
        // 10 seconds until the daily panel shows.
        Assert.True(Host.RunUntil(() => Go("DailyRewardPanel").activeSelf, 10f));
        return data;
    }

    // The wheel lands on a sector, pays its prize once.
    static void Spin(FortuneWheelResult wheel)
    {
        int coins = Coins;
        // Gives the wheel 6.5 seconds to come to rest. One more second then lets the payout land
        // before the coins are compared.
        Host.Run(6.5f);
        float z = wheel.Circle.transform.eulerAngles.z;
        // Single fails unless the resting angle matches exactly one stop, so a wheel that rests
        // between sectors is caught here.
        int n = Enumerable.Range(0, 8).Single(i => z == Mathf.Repeat(-(7 * 360 + Sectors[i, 0]), 360f));
        // Labels are numbered from 1, so label N pays Prizes[N - 1].
        int prize = Prizes[Sectors[n, 1] - 1];
        Assert.Equal(prize.ToString(), Txt(W + "/Circle/Text" + Sectors[n, 1]));
        Host.Run(1f);
        Assert.Equal(coins + prize, Coins);
        Assert.True(Go(R).activeSelf);
        Assert.Equal(prize.ToString(), Txt(R + "/WinCoin"));
        // isSpin 1 is saved once the free spin is used. A later launch past the saved end time
        // sets it to 2.
        Assert.Equal(1, PlayerPrefs.GetInt("isSpin"));
        Assert.False(wheel.spinButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void DailyBonusDoubledByVideoClaimedOnce()
    {
        Registered();
        // A first claim is day 1 with 100 coins, so doubling gives 200.
        Assert.Equal(new[] { 1, 100 }, new[] { GameControler.SharedInstance.day, GameControler.SharedInstance.dailyBonus });
        Assert.Equal(new[] { "1", "100" }, new[] { Entry("Day"), Entry("Reward") });
        int coins = Coins;
        // Doubling shows at once, and the double button hides so it works only once.
        Tap("DailyRewardPanel/DoubleUpButton");
        Assert.Equal("200", Entry("Reward"));
        Assert.False(Go("DailyRewardPanel/DoubleUpButton").activeSelf);
        Tap("DailyRewardPanel/ClaimButton");
        Assert.Equal(coins + 200, Coins);
        Assert.Equal((coins + 200).ToString(), Txt("TopBar/Coins"));
        // Claiming destroys the reward entries and closes the panel. A second claim tap is refused
        // and pays nothing.
        Assert.Equal(0, Go("DailyRewardPanel/Rewards").transform.childCount);
        Assert.False(Go("DailyRewardPanel").activeSelf);
        Assert.Throws<ArgumentException>(() => Tap("DailyRewardPanel/ClaimButton"));
        Assert.Equal(coins + 200, Coins);
        Assert.Empty(Host.Errors);

        // With no video loaded, reopening the panel keeps the double button hidden.
        RGAdSupportManager.VideoAdLoaded = false;
        TestGame.Do("tap Canvas/MainMenu showDailyRewards True");
        Assert.False(Go("DailyRewardPanel/DoubleUpButton").activeSelf);
    }

    [Fact]
    public void WheelLandsPaysSectorPrizeOnceStartsTimer()
    {
        Registered();
        Tap("Buttons/Wheel");
        FortuneWheelResult wheel = Wheel;
        Assert.Equal(Prizes.Select(p => p.ToString()), Enumerable.Range(1, 8).Select(i => Txt(W + "/Circle/Text" + i)));
        Tap(W + "/SpinButton");
        Spin(wheel);
        int coins = Coins;
        // A used spin starts a countdown and schedules a notification entry that starts with 1|.
        Assert.True(SetTimerForSpinWheel.instance.remainingSeconds > 0);
        Assert.Contains(NotificationServices.NotificationManager.Scheduled, s => s.StartsWith("1|"));
        Tap(R + "/CollectButton");
        Host.Run(0.3f);
        Assert.True(Go(W).activeSelf);
        Assert.Equal(coins.ToString(), Txt("TopBar/Coins"));
        // The spin button stays disabled after collecting, and seven more seconds bring no second
        // payment.
        Assert.Throws<ArgumentException>(() => Tap(W + "/SpinButton"));
        Host.Run(7f);
        Assert.Equal(coins, Coins);

        // A sector worth nothing still ends the spin: no coins, the back button comes back.
        foreach (Text label in wheel.Circle.GetComponentsInChildren<Text>())
        {
            // Every label becomes 0, so any sector hit is worth nothing. TurnWheel is called
            // directly because the button is disabled.
            label.text = "0";
        }
        wheel.TurnWheel();
        Host.Run(6.5f);
        Assert.Equal((false, true, coins), (wheel.isSpinning, wheel.backbtn.gameObject.activeSelf, Coins));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void VideoGivesOneExtraSpinTimerFreesWheel()
    {
        string data = Registered();
        Tap("Buttons/Wheel");
        FortuneWheelResult wheel = Wheel;
        Tap(W + "/SpinButton");
        Spin(wheel);
        Tap(R + "/CollectButton");
        Host.Run(0.3f);
        // Offline, the video tap shows a message popup instead of spinning and leaves the video
        // spin cap at 3.
        TestGame.Do("offline");
        Tap(W + "/WatchVideoButton");
        TestGame.Do("online");
        Assert.True(Go("MessagePopup").activeSelf);
        Assert.False(wheel.isSpinning);
        Assert.Equal(3, RGAdSupportManager.Free_Spin_cap_value);

        // Online, the tap starts the wheel, marks the ad as watched and spends one capped spin: 3
        // becomes 2.
        Tap(W + "/WatchVideoButton");
        Assert.True(wheel.isSpinning);
        Assert.Equal(1, PlayerPrefs.GetInt("CompleteWatchAd"));
        Assert.Equal(2, RGAdSupportManager.Free_Spin_cap_value);
        // Calling WatchVideo again while the wheel turns leaves the cap at 2.
        wheel.WatchVideo();
        Assert.Equal(2, RGAdSupportManager.Free_Spin_cap_value);
        Spin(wheel);

        // With WheelScreen hidden and the ad spin still marked, AgainShowSpin leaves it hidden.
        // Once CompleteWatchAd is 0, it activates the wheel panel. An open result panel stays
        // open.
        DestroyObj anim = Go("Background/UptoDown/Anim").GetComponent<DestroyObj>();
        TestGame.Do("tap " + Menu + "WheelScreen SetActive False");
        anim.AgainShowSpin();
        Assert.False(Go("WheelScreen").activeSelf);
        PlayerPrefs.SetInt("CompleteWatchAd", 0);
        anim.AgainShowSpin();
        Assert.True(Go(W).activeSelf);
        Go(R).SetActive(true);
        anim.AgainShowSpin();
        Assert.True(Go(R).activeSelf);
        Assert.Empty(Host.Errors);

        // A new launch before the saved end time shows the countdown; after it, the spin is free again.
        Program.Boot(data);
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "MainMenu", 10f));
        Assert.True(Go("Buttons/Wheel/Timer").activeSelf);
        // Stores an end time that the next launch finds already past. That launch sets isSpin to
        // 2, hides the timer and enables the spin button.
        PlayerPrefs.SetString("spinEndTime", "1");
        Program.Boot(data);
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "MainMenu", 10f));
        Host.Run(0.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("isSpin"));
        Assert.False(Go("Buttons/Wheel/Timer").activeSelf);
        Tap("Buttons/Wheel");
        Assert.True(Go(W + "/SpinButton").GetComponent<Button>().interactable);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void VideoRewardsCreditOnce()
    {
        TestGame.Boot();
        EventManage em = EventManage.SharedInstance;
        GameControler gc = GameControler.SharedInstance;
        int coins = Coins;
        // Opens the reward screen as after a watched video. Claiming adds addValue once and starts
        // the coin animation, and calling ClaimedReward again pays nothing.
        em.ShowVideoReward(true);
        Tap("RewardScreen/ClaimButton");
        Assert.Equal(coins += gc.addValue, Coins);
        Assert.Equal(coins.ToString(), Txt("TopBar/Coins"));
        Assert.True(em.CoinCollect2.activeSelf);
        Assert.False(em.RewardScreen.activeSelf);
        TestGame.Do("tap Canvas/MainMenu ClaimedReward");
        Assert.Equal(coins, Coins);
        // isFixedRateVideo switches one claim to homeAddValue, and the flag is cleared afterwards.
        em.isFixedRateVideo = true;
        em.ShowVideoReward(true);
        Tap("RewardScreen/ClaimButton");
        Assert.Equal(coins += gc.homeAddValue, Coins);
        Assert.False(em.isFixedRateVideo);
        em.FBRewardScreen.SetActive(true);
        Tap("FBRewardScreen/ClaimButton");
        Assert.Equal(coins += gc.addValue, Coins);
        Assert.Equal(coins.ToString(), Txt("TopBar/Coins"));
        VideoReward.SharedInstance.ShowRewardMsg("Win 500");
        Assert.Equal("Win 500", Txt("RewardScreen/RewardText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StorePricesUnpaidFailsCompletedCreditsOnce()
    {
        TestGame.Boot();
        Unibill.PurchasableItem[] items = Unibill.Unibiller.AllPurchasableItems;
        // Each price label is named after its product id under StoreScreen/Product{i} and shows
        // the localized price the billing catalogue reports.
        for (int i = 0; i < MainMenuScene.ProductIds.Length; i++)
        {
            string id = MainMenuScene.ProductIds[i];
            Assert.Equal(items.Single(p => p.Id == id).localizedPriceString, Txt("StoreScreen/Product" + i + "/" + id));
        }
        int coins = Coins;
        Tap("Buttons/Store");
        // The tap starts a purchase that does not complete, so the failed popup shows and nothing
        // is paid.
        Tap("StoreScreen/Product0");
        Assert.True(Go("FailedPopup").activeSelf);
        // The host refuses direct calls to the success handlers and the coin update, so coins come
        // only from a completed purchase.
        foreach (string line in new[] { "Canvas/MainMenu InAppSuccessEvent noads", "Canvas/MainMenu SendMessage InAppSuccessEvent", "GameControler UpdateCoinPurchase 50000" })
        {
            Assert.Throws<ArgumentException>(() => TestGame.Do("tap " + line));
        }
        Assert.Equal(coins, Coins);
        Unibill.Unibiller.CompletePurchaseForTest(items[0]);
        Assert.Equal(coins + 50000, Coins);
        Assert.Equal((coins + 50000).ToString(), Txt("TopBar/Coins"));
        // Product 6 removes ads: completing it adds no coins, saves noads as 1 and turns ads off.
        Tap("StoreScreen/Product6");
        Unibill.Unibiller.CompletePurchaseForTest(items[6]);
        Assert.Equal(coins + 50000, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("noads"));
        Assert.False(GameControler.SharedInstance.isShowAdds);
        Assert.Empty(Host.Errors);
    }
}

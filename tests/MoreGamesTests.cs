/*
 * Tests the more games feature with only its menu part loaded. The manager reads a feed of game
 * entries, picks a preview image, and builds a scrolling panel of banners with arrows, page dots
 * and a close button. The tests check which entry the panel opens on, how colours follow the
 * centred entry, that store links open, and that the UI camera is off while the panel is up. They
 * also check how a launch counter in preferences decides when the panel opens by itself.
 */
using System;
using System.IO;
using System.Linq;
using RGPlugins.NewsFeedPlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The more games panel, from the menu's RGMoreGameManger through MoreGameScreen and its banners.
public class MoreGamesTests
{
    // A fresh engine (or a new launch on the same data folder) with the menu's more games part; one frame runs Start.
    static RGMoreGameManger Launch(string dataPath)
    {
        // Reusing a folder keeps its saved preferences, which is how the launch counter carries
        // over from one launch to the next.
        Host.Reset(dataPath);
        Host.RegisterScene("MainMenu", () => MoreGames.AddTo(SceneBuilder.Go("Canvas").transform));
        Host.LoadScene("MainMenu");
        Host.Frame();
        return RGMoreGameManger.Instance;
    }

    static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "moregames-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static Button Btn(GameObject panel, string path) { return panel.transform.Find(path).GetComponent<Button>(); }

    static Toggle[] Dots(GameObject panel) { return panel.transform.Find("Dots").GetComponentsInChildren<Toggle>(); }

    [Fact]
    public void TwoEntriesOpenOnChosenIndexArrowsRecolourBannerOpensStoreCloseRestoresCamera()
    {
        RGMoreGameManger manager = Launch(NewFolder());
        Assert.True(manager.bIsMoreGameInitilized);
        Assert.Equal(MOREGAMES_THUMBNAIL_LOGIC.STATIC, manager.m_MoreGameConfig.m_ThumbnailLogic);
        var entries = manager.m_MoreGameInfo.GameInfoList;
        Assert.Equal(2, entries.Count);
        // RG_MG_INDEX picks the entry: index 1 gives preview_2, and the panel opens on the second
        // banner.
        PlayerPrefs.SetInt("RG_MG_INDEX", 1);
        Assert.Equal("preview_2", manager.GetMoreGamePreviewImage().name);
        // Opening turns the UI camera off at once. The banners are checked after half a second of
        // frames.
        Host.Find("Canvas/MoreGames").GetComponent<Button>().onClick.Invoke();
        Assert.False(Host.Find("UICamera").activeSelf);
        Host.Run(0.5f);
        GameObject panel = manager.m_ObjMoreGames;
        Transform content = panel.transform.Find("ScrollView/Content");
        SnapControll snap = panel.GetComponentInChildren<SnapControll>();
        Assert.Equal(2, content.childCount);
        Assert.Equal("banner_2", content.GetChild(1).GetComponent<RawImage>().texture.name);
        Assert.Equal(entries[1].DownloadBtnTxt, content.GetChild(1).GetComponentInChildren<Text>().text);
        Toggle[] dots = Dots(panel);
        Assert.Equal(2, dots.Length);
        // For entry i being centred: the content sits i item widths to the left, only dot i is on,
        // and the arrow, close and dot colours come from entry i.
        Action<int> centred = i =>
        {
            Assert.Equal(i, snap.CurrentSelectedIndex);
            Assert.Equal(-i * MoreGames.ItemWidth, content.localPosition.x, 3);
            Assert.Equal(new[] { i == 0, i == 1 }, dots.Select(d => d.isOn).ToArray());
            Assert.Equal(entries[i].ArrowColor, Btn(panel, "Left").targetGraphic.color);
            Assert.Equal(entries[i].ArrowColor, Btn(panel, "Right").targetGraphic.color);
            Assert.Equal(entries[i].CloseBtnColor, Btn(panel, "Close").targetGraphic.color);
            Assert.Equal(entries[i].DotSelectedColor, dots[0].graphic.color);
        };
        centred(1);
        Btn(panel, "Left").onClick.Invoke();
        Host.Run(0.5f);
        centred(0);
        Btn(panel, "Right").onClick.Invoke();
        Host.Run(0.5f);
        centred(1);
        // A banner and its Download button both open that entry's store link, so the order of
        // opened URLs shows which entry each tap reached.
        content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Btn(content.GetChild(0).gameObject, "Download").onClick.Invoke();
        Assert.Equal(new[] { entries[1].StoerURL, entries[0].StoerURL }, Application.OpenedUrls);
        Btn(panel, "Close").onClick.Invoke();
        Assert.False(panel.activeSelf);
        Assert.True(Host.Find("UICamera").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StaticThumbnailAdvancesWithEachShowAndWrapsWithoutDuplicatingBanners()
    {
        RGMoreGameManger manager = Launch(NewFolder());
        // The index moves on with each preview request, and the panel opens on that same index: 0,
        // then 1, then back to 0 with two entries.
        foreach (int expected in new[] { 0, 1, 0, 1 })
        {
            Assert.Equal("preview_" + (expected + 1), manager.GetMoreGamePreviewImage().name);
            manager.ShowMoreGames();
            Host.Run(0.5f);
            Assert.Equal(expected, manager.m_ObjMoreGames.GetComponentInChildren<SnapControll>().CurrentSelectedIndex);
            // Banners and dots stay at two on every reopen instead of being added again.
            Assert.Equal(2, manager.m_ObjMoreGames.transform.Find("ScrollView/Content").childCount);
            Assert.Equal(2, Dots(manager.m_ObjMoreGames).Length);
            Btn(manager.m_ObjMoreGames, "Close").onClick.Invoke();
        }
        // Landscape needs only its own prefab and gives the panel its name.
        Host.Set(manager, "m_objMoreGamesVPrefab", null);
        (manager.m_MoreGamesOrientation, manager.m_ObjMoreGames) = (MOREGAMES_ORIENTATION.HORIZONTAL, null);
        // With only the horizontal prefab left and no panel yet, ShowMoreGames builds the
        // landscape panel.
        manager.ShowMoreGames();
        Assert.Equal("MoreGamesH", manager.m_ObjMoreGames.name);
        // The space key in play keeps the saved preferences.
        TestGame.Do("key Space");
        Host.Frame();
        Assert.True(PlayerPrefs.HasKey("RG_MG_INDEX"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OneEntryHidesArrowsAndDots()
    {
        string dir = NewFolder();
        // The one-entry feed is written next to its two images, which are copied from the bundled
        // NewsFeed folder.
        string feeds = Path.Combine(AppContext.BaseDirectory, "NewsFeed");
        File.Copy(Path.Combine(feeds, "banner_1.png"), Path.Combine(dir, "banner_1.png"));
        File.Copy(Path.Combine(feeds, "preview_1.png"), Path.Combine(dir, "preview_1.png"));
        File.WriteAllText(Path.Combine(dir, "feed.json"), "{\"feeds\":[{\"callOfAction\":{\"StoerURL\":\"market://details?id=one\",\"DownloadBtnTxt\":\"GET\","
            + "\"ArrowColor\":{\"r\":0,\"g\":1,\"b\":0,\"a\":1},\"CloseBtnColor\":{\"r\":1,\"g\":0,\"b\":0,\"a\":1}},"
            + "\"bannerImage\":\"banner_1.png\",\"previewImage\":\"preview_1.png\"}]}");
        string saved = NewsFeedManager.FeedPath;
        // FeedPath is static, so the saved value is restored in finally for the tests that follow.
        NewsFeedManager.FeedPath = Path.Combine(dir, "feed.json");
        try
        {
            RGMoreGameManger manager = Launch(dir);
            Assert.True(manager.bIsMoreGameInitilized);
            manager.GetMoreGamePreviewImage();
            manager.ShowMoreGames();
            Host.Run(0.5f);
            GameObject panel = manager.m_ObjMoreGames;
            Assert.Equal(1, panel.transform.Find("ScrollView/Content").childCount);
            Assert.Empty(Dots(panel));
            Assert.False(panel.transform.Find("Left").gameObject.activeSelf);
            Assert.False(panel.transform.Find("Right").gameObject.activeSelf);
            // The close button takes CloseBtnColor from the feed, r 1, g 0, b 0, a 1, which is
            // Color.red.
            Assert.Equal(Color.red, Btn(panel, "Close").targetGraphic.color);
            Assert.Empty(Host.Errors);
        }
        finally
        {
            NewsFeedManager.FeedPath = saved;
        }
    }

    [Fact]
    public void LaunchThresholdOpensThePanelOnlyOnItsCount()
    {
        string dir = NewFolder();
        for (int launch = 1; launch <= 4; launch++)
        {
            RGMoreGameManger manager = Launch(dir);
            Assert.Equal(3, manager.m_MoreGameConfig.m_MoreGameOnLaunchSessionCnt);
            // Called twice per launch, yet the counter rises by one per launch. RG_MG_LAUCH_CNT
            // goes 1, then 2, then 0 when launch 3 reaches m_MoreGameOnLaunchSessionCnt of 3 and
            // opens the panel, then 1.
            manager.ShowMoreGamesOnLaunch();
            manager.ShowMoreGamesOnLaunch();
            Host.Run(0.5f);
            bool shown = manager.m_ObjMoreGames != null && manager.m_ObjMoreGames.activeSelf;
            // Only launch 3 shows the panel and hides the UI camera.
            Assert.Equal(launch == 3, shown);
            Assert.Equal(launch == 3, !Host.Find("UICamera").activeSelf);
            Assert.Equal(launch % 3, PlayerPrefs.GetInt("RG_MG_LAUCH_CNT"));
        }
        Assert.Empty(Host.Errors);
    }
}

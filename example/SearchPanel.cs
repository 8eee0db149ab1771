using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online search screen of the main menu: OnlinePlayerDataManager with its hidden panel, one
/// layout per room size (timer, online count, player cards) and the timeout and connection labels.
/// </summary>
public static class SearchPanel
{
    public static OnlinePlayerDataManager AddTo(Transform parent)
    {
        OnlinePlayerDataManager manager = SceneBuilder.Add<OnlinePlayerDataManager>("OnlinePlayerDataManager", parent);
        GameObject panel = SceneBuilder.Go("onlineMultiplyerPanel", manager.transform, false);
        Layout(panel.transform, "Two_Player", 2);
        Layout(panel.transform, "Three_Player", 3);
        Layout(panel.transform, "Four_Player", 4);
        SceneBuilder.Add<Text>("lblTimeOut", panel.transform, false);
        manager.onlineMultiplyerPanel = panel;
        manager.txtconnection = SceneBuilder.Text("txtconnection", panel.transform);
        manager.initializingPanel = SceneBuilder.Go("initializingPanel", panel.transform, false);
        manager.defaultSprite = Host.BlankSprite("defaultPlayer");
        return manager;
    }

    // One room-size layout: timer, online count and a card per player (slot 1 is the local player).
    static void Layout(Transform panel, string name, int players)
    {
        GameObject layout = SceneBuilder.Go(name, panel, false);
        SceneBuilder.Text("lblTime", SceneBuilder.Go("Time_Background", layout.transform, false).transform);
        SceneBuilder.Text("PlayersOnline", SceneBuilder.Go("Treaser_Box", layout.transform).transform);
        for (int i = 1; i <= players; i++)
        {
            Transform card = SceneBuilder.Go("PlayerData" + i, layout.transform).transform;
            SceneBuilder.Text("lblName", card);
            SceneBuilder.Image("Photo", card, "defaultPlayer");
            ImageScroller scroller = SceneBuilder.Image("ImageScroller", card, "avatar0").gameObject.AddComponent<ImageScroller>();
            for (int s = 0; s < 4; s++)
            {
                scroller.sprites.Add(Host.BlankSprite("avatar" + s));
            }
        }
    }
}

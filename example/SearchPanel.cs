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
        OnlinePlayerDataManager manager = B.Add<OnlinePlayerDataManager>("OnlinePlayerDataManager", parent);
        GameObject panel = B.Go("onlineMultiplyerPanel", manager.transform, false);
        Layout(panel.transform, "Two_Player", 2);
        Layout(panel.transform, "Three_Player", 3);
        Layout(panel.transform, "Four_Player", 4);
        B.Add<Text>("lblTimeOut", panel.transform, false);
        manager.onlineMultiplyerPanel = panel;
        manager.txtconnection = B.Text("txtconnection", panel.transform);
        manager.initializingPanel = B.Go("initializingPanel", panel.transform, false);
        manager.defaultSprite = Host.BlankSprite("defaultPlayer");
        return manager;
    }

    // One room-size layout: timer, online count and a card per player (slot 1 is the local player).
    static void Layout(Transform panel, string name, int players)
    {
        GameObject layout = B.Go(name, panel, false);
        B.Text("lblTime", B.Go("Time_Background", layout.transform, false).transform);
        B.Text("PlayersOnline", B.Go("Treaser_Box", layout.transform).transform);
        for (int i = 1; i <= players; i++)
        {
            Transform card = B.Go("PlayerData" + i, layout.transform).transform;
            B.Text("lblName", card);
            B.Image("Photo", card, "defaultPlayer");
            ImageScroller scroller = B.Image("ImageScroller", card, "avatar0").gameObject.AddComponent<ImageScroller>();
            for (int s = 0; s < 4; s++)
            {
                scroller.sprites.Add(Host.BlankSprite("avatar" + s));
            }
        }
    }
}

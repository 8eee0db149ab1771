using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "more games" part of the main menu: the kept RGMoreGameManger (made once, later menus reuse it),
/// the menu's UI camera, a "MoreGames" button that opens the panel, and the panel prefabs.
/// </summary>
public static class MoreGames
{
    public const float ItemWidth = 1000f;

    public static RGMoreGameManger AddTo(Transform parent)
    {
        Camera camera = SceneBuilder.Add<Camera>("UICamera", null);
        RGMoreGameManger manager = Object.FindObjectOfType<RGMoreGameManger>();
        if (manager == null)
        {
            manager = SceneBuilder.Add<RGMoreGameManger>("RGMoreGameManger", null);
            GameObject item = Host.MakePrefab(Item());
            GameObject dot = Host.MakePrefab(Dot());
            Host.Set(manager, "m_objMoreGamesVPrefab", Host.MakePrefab(Panel("MoreGamesV", item, dot)));
            Host.Set(manager, "m_objMoreGamesHPrefab", Host.MakePrefab(Panel("MoreGamesH", item, dot)));
        }
        manager.SetGUICamera(camera);
        SceneBuilder.Button("MoreGames", parent, "MORE GAMES").onClick.AddListener(manager.ShowMoreGames);
        return manager;
    }

    // One banner: the image is the store link button, with a download button and its label.
    static GameObject Item()
    {
        GameObject item = SceneBuilder.Go("MoreGameItem");
        RawImage image = item.AddComponent<RawImage>();
        Button open = item.AddComponent<Button>().With(b => b.targetGraphic = image);
        Button download = SceneBuilder.Button("Download", item.transform, "PLAY");
        item.AddComponent<MoreGameUIItem>().With(m =>
        {
            Host.Set(m, "_image", image);
            Host.Set(m, "_openURLBtn", open);
            Host.Set(m, "_downloadBtn", download);
        });
        return item;
    }

    // Page dot template (inactive): background as target graphic, checkmark as the on graphic.
    static GameObject Dot()
    {
        GameObject dot = SceneBuilder.Go("Dot", null, false);
        Image background = dot.AddComponent<Image>();
        Image check = SceneBuilder.Image("Checkmark", dot.transform, "dot");
        dot.AddComponent<Toggle>().With(t =>
        {
            t.targetGraphic = background;
            t.graphic = check;
        });
        return dot;
    }

    // The panel: its root is the canvas the close button hides; the scroll view snaps one banner at a time.
    static GameObject Panel(string name, GameObject item, GameObject dot)
    {
        GameObject root = SceneBuilder.Go(name);
        GameObject view = SceneBuilder.Go("ScrollView", root.transform);
        Transform content = SceneBuilder.Go("Content", view.transform).transform;
        SnapControll snap = view.AddComponent<SnapControll>().With(s =>
        {
            s.content = (RectTransform)content;
            s.itemWidth = ItemWidth;
        });
        ScrollControler scroll = view.AddComponent<ScrollControler>().With(s => s.snapControll = snap);
        Transform dots = SceneBuilder.Go("Dots", root.transform).transform;
        MoreGameScreen screen = root.AddComponent<MoreGameScreen>();
        screen.m_ScrollController = scroll;
        Host.Set(screen, "m_MoreGameCanvas", root);
        Host.Set(screen, "m_btnClose", SceneBuilder.Button("Close", root.transform));
        Host.Set(screen, "m_btnLeft", SceneBuilder.Button("Left", root.transform));
        Host.Set(screen, "m_btnRight", SceneBuilder.Button("Right", root.transform));
        Host.Set(screen, "m_objMoreGaMePrefab", item);
        Host.Set(screen, "m_ToggleObj", dot);
        Host.Set(screen, "m_ScrollViewParent", content);
        Host.Set(screen, "m_dotTrasform", dots);
        Host.Set(screen, "m_ScrollView", view.transform);
        Host.Set(screen, "m_snapCont", snap);
        return root;
    }
}

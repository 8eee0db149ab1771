/*
 * Builds the online match scene. A root "Board" carries the gift screen, the gift template and
 * four colour groups, a root GameManager lists those groups, and a "Canvas" holds the click sound
 * and the chat panel. The chat is built first because the gift items and each group's gift button
 * call into the ChatingHandller it returns. Chat also builds the tab and history-room pairs and
 * the two message-bubble prefabs through Bubble. The gift screen and chat start active but are
 * placed away from view by their local positions.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online match ("OnLineMultiplayer"): the board with the gift screen and the four colour
/// groups, the game manager, and the canvas with the chat.
/// </summary>
public static class MatchScene
{
    /// <summary>
    /// Each name is used for the gift button and for the sprite path "Gift_Icon/&lt;name&gt;". The
    /// price is 10 + 40 × index: Rose 10, Cake 50, Trophy 90.
    /// </summary>
    static readonly string[] Gifts = { "Rose", "Cake", "Trophy" };

    public static void Build()
    {
        Transform board = SceneBuilder.Add<BoardRotationHandller>("Board", null).transform;
        GameObject canvas = SceneBuilder.Go("Canvas");
        // The click sound is an AudioSource on a child of the canvas, and it is handed to
        // HandleCanvas.
        canvas.AddComponent<HandleCanvas>().clickSound = SceneBuilder.Audio("ClickSound", canvas.transform);
        ChatingHandller chat = Chat(canvas.transform);
        SceneBuilder.Button("ChatButton", canvas.transform, "Chat").onClick.AddListener(chat.showPanel);
        // Gift screen (off screen until handleGifts), the flying gifts' container and template.
        GameObject giftScreen = SceneBuilder.Go("Gift_Screen", board);
        giftScreen.transform.localPosition = new Vector3(0, 3000, 0);
        // This creates the nesting Gift_Screen/Panel/Image/Scroll_Rect, with "Content" under
        // Scroll_Rect holding the gift buttons.
        Transform scroll = SceneBuilder.Add<ScrollRect>("Scroll_Rect", SceneBuilder.Go("Image", SceneBuilder.Go("Panel", giftScreen.transform).transform).transform).transform;
        Transform content = SceneBuilder.Go("Content", scroll).transform;
        for (int i = 0; i < Gifts.Length; i++)
        {
            Button item = SceneBuilder.Button(Gifts[i], content);
            SceneBuilder.Text("Price", item.transform, "" + (10 + 40 * i));
            // Resources.Load returns null when no sprite exists at that path, which leaves the
            // gift image without a sprite.
            SceneBuilder.Add<Image>("Gift_Image", item.transform).sprite = Resources.Load<Sprite>("Gift_Icon/" + Gifts[i]);
            // item is declared inside the loop, so each listener passes its own gift button.
            item.onClick.AddListener(() => chat.OnClickGift(item.gameObject));
        }
        SceneBuilder.Button("Close", giftScreen.transform).onClick.AddListener(() => chat.showGiftPanel(false));
        SceneBuilder.Go("GiftContainer", board);
        // The template is inactive and gets an Image and then a GiftScript. With returns the
        // GameObject so the second AddComponent can be chained.
        SceneBuilder.Go("Gift_Template", board, false).With(t => t.AddComponent<Image>()).AddComponent<GiftScript>();
        // The colour groups: each panel has user_id, PhotoBG, the timer bar and the gift button.
        PlayerContainer container = SceneBuilder.Add<PlayerContainer>("PlayerContainer", board);
        // The manager is created before the groups so that Group can add each one to
        // playerGroupScript, in the order red, blue, yellow, green.
        GameManager manager = SceneBuilder.Add<GameManager>("GameManager", null);
        // The local positions go clockwise around the container's centre: red top-left, blue
        // top-right, yellow bottom-right, green bottom-left.
        container.redGroup = Group(manager, chat, container.transform, "red", new Vector3(-300, 300, 0));
        container.blueGroup = Group(manager, chat, container.transform, "blue", new Vector3(300, 300, 0));
        container.yellowGroup = Group(manager, chat, container.transform, "yellow", new Vector3(300, -300, 0));
        container.greenGroup = Group(manager, chat, container.transform, "green", new Vector3(-300, -300, 0));
    }

    static GameObject Group(GameManager manager, ChatingHandller chat, Transform parent, string color, Vector3 at)
    {
        // The object name is the colour with a capital first letter, so "red" becomes "RedGroup",
        // while colorName keeps the lower-case form.
        PlayersGroup group = SceneBuilder.Add<PlayersGroup>(char.ToUpper(color[0]) + color.Substring(1) + "Group", parent);
        group.colorName = color;
        group.transform.localPosition = at;
        SceneBuilder.Text("user_id", group.transform);
        Transform panel = SceneBuilder.Go("Panel", group.transform).transform;
        SceneBuilder.Image("PhotoBG", panel, "photo");
        group.timerBar = SceneBuilder.Image("TimerBar", panel, "timer");
        Button gift = SceneBuilder.Button("GiftButton", panel);
        // gift is a local of this call, so each group's button passes itself to handleGifts.
        gift.onClick.AddListener(() => chat.handleGifts(gift.gameObject));
        manager.playerGroupScript.Add(group);
        return group.gameObject;
    }

    static ChatingHandller Chat(Transform canvas)
    {
        ChatingHandller chat = SceneBuilder.Add<ChatingHandller>("Chat", canvas);
        // The chat panel starts active but sits 1000 units below the canvas centre.
        chat.transform.localPosition = new Vector3(0, -1000, 0);
        chat.redColor = "#E53935";
        chat.greenColor = "#43A047";
        chat.blueColor = "#1E88E5";
        chat.yellowColor = "#FDD835";
        chat.selectedRoomSprite = Host.BlankSprite("roomSelected");
        chat.unSelectedRoomSprite = Host.BlankSprite("roomUnselected");
        // Tabs (child 0 name, child 1 id) and their history rooms (child 0 content, then the bar).
        Transform tabs = SceneBuilder.Go("Chat_Rooms", chat.transform).transform;
        Transform rooms = SceneBuilder.Go("Rooms", SceneBuilder.Go("Background", chat.transform).transform).transform;
        Scrollbar[] bars = new Scrollbar[4];
        string[] names = { "All", "Player1", "Player2", "Player3" };
        // Tabs and history rooms are made in pairs with the same names, and bars[i] is room i's
        // scrollbar. Only the "All" tab gets a visible name; the others start with empty Name
        // text.
        for (int i = 0; i < names.Length; i++)
        {
            Button tab = SceneBuilder.Button(names[i], tabs);
            SceneBuilder.Text("Name", tab.transform, i == 0 ? names[i] : string.Empty);
            SceneBuilder.Text("Id", tab.transform);
            tab.onClick.AddListener(() => chat.setChatRoom(tab.gameObject));
            Transform room = SceneBuilder.Go(names[i], rooms).transform;
            SceneBuilder.Go("Content", room);
            bars[i] = SceneBuilder.Add<Scrollbar>("Scrollbar", room);
        }
        // The path reaches the "All" room's Content, so messages go to the All history at first.
        chat.messageHistroyContainer = rooms.Find("All/Content").gameObject;
        chat.allScrollBar = bars[0];
        chat.player1ScrollBar = bars[1];
        chat.player2ScrollBar = bars[2];
        chat.player3ScrollBar = bars[3];
        chat.inputField = SceneBuilder.Input("InputField", chat.transform);
        // The edited string is dropped, and RemoveBadWordsOne is called with no argument.
        chat.inputField.onEndEdit.AddListener(s => chat.RemoveBadWordsOne());
        SceneBuilder.Button("Send", chat.transform, "Send").onClick.AddListener(chat.sendInputFieldData);
        SceneBuilder.Button("Close", chat.transform, "Close").onClick.AddListener(chat.hidePanel);
        Transform templates = SceneBuilder.Go("Templates", chat.transform).transform;
        foreach (string text in new[] { "Hello", "Well played", "Good luck" })
        {
            // childCount grows as each template is added, so the names come out as Template1,
            // Template2 and Template3.
            Button template = SceneBuilder.Button("Template" + (templates.childCount + 1), templates, text);
            template.onClick.AddListener(() => chat.sendTemplateMessage(template.gameObject));
        }
        chat.messageSentBox = Bubble("MessageSent");
        chat.messageReceiveBox = Bubble("MessageReceive");
        return chat;
    }

    // A chat bubble prefab: the sender's photo and the coloured background with the text.
    static GameObject Bubble(string name)
    {
        GameObject bubble = SceneBuilder.Go(name);
        // This creates Photo_BG/Photo_Mask/Photo, holding the sender's photo.
        SceneBuilder.Image("Photo", SceneBuilder.Go("Photo_Mask", SceneBuilder.Go("Photo_BG", bubble.transform).transform).transform, "photo");
        Image background = SceneBuilder.Image("Background", bubble.transform);
        // The Text is created before the "bg" image, so it comes first in Background's sibling
        // order.
        SceneBuilder.Text("Text", background.transform);
        SceneBuilder.Image("bg", background.transform);
        return Host.MakePrefab(bubble);
    }
}

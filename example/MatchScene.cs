using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online match ("OnLineMultiplayer"): the board with the gift screen and the four colour
/// groups, the game manager, and the canvas with the chat.
/// </summary>
public static class MatchScene
{
    static readonly string[] Gifts = { "Rose", "Cake", "Trophy" };

    public static void Build()
    {
        Transform board = B.Add<BoardRotationHandller>("Board", null).transform;
        GameObject canvas = B.Go("Canvas");
        canvas.AddComponent<HandleCanvas>().clickSound = B.Audio("ClickSound", canvas.transform);
        ChatingHandller chat = Chat(canvas.transform);
        B.Button("ChatButton", canvas.transform, "Chat").onClick.AddListener(chat.showPanel);
        // Gift screen (off screen until handleGifts), the flying gifts' container and template.
        GameObject giftScreen = B.Go("Gift_Screen", board);
        giftScreen.transform.localPosition = new Vector3(0, 3000, 0);
        Transform scroll = B.Add<ScrollRect>("Scroll_Rect", B.Go("Image", B.Go("Panel", giftScreen.transform).transform).transform).transform;
        Transform content = B.Go("Content", scroll).transform;
        for (int i = 0; i < Gifts.Length; i++)
        {
            Button item = B.Button(Gifts[i], content);
            B.Text("Price", item.transform, "" + (10 + 40 * i));
            B.Add<Image>("Gift_Image", item.transform).sprite = Resources.Load<Sprite>("Gift_Icon/" + Gifts[i]);
            item.onClick.AddListener(() => chat.OnClickGift(item.gameObject));
        }
        B.Button("Close", giftScreen.transform).onClick.AddListener(() => chat.showGiftPanel(false));
        B.Go("GiftContainer", board);
        B.Go("Gift_Template", board, false).With(t => t.AddComponent<Image>()).AddComponent<GiftScript>();
        // The colour groups: each panel has user_id, PhotoBG, the timer bar and the gift button.
        PlayerContainer container = B.Add<PlayerContainer>("PlayerContainer", board);
        GameManager manager = B.Add<GameManager>("GameManager", null);
        container.redGroup = Group(manager, chat, container.transform, "red", new Vector3(-300, 300, 0));
        container.blueGroup = Group(manager, chat, container.transform, "blue", new Vector3(300, 300, 0));
        container.yellowGroup = Group(manager, chat, container.transform, "yellow", new Vector3(300, -300, 0));
        container.greenGroup = Group(manager, chat, container.transform, "green", new Vector3(-300, -300, 0));
    }

    static GameObject Group(GameManager manager, ChatingHandller chat, Transform parent, string color, Vector3 at)
    {
        PlayersGroup group = B.Add<PlayersGroup>(char.ToUpper(color[0]) + color.Substring(1) + "Group", parent);
        group.colorName = color;
        group.transform.localPosition = at;
        B.Text("user_id", group.transform);
        Transform panel = B.Go("Panel", group.transform).transform;
        B.Image("PhotoBG", panel, "photo");
        group.timerBar = B.Image("TimerBar", panel, "timer");
        Button gift = B.Button("GiftButton", panel);
        gift.onClick.AddListener(() => chat.handleGifts(gift.gameObject));
        manager.playerGroupScript.Add(group);
        return group.gameObject;
    }

    static ChatingHandller Chat(Transform canvas)
    {
        ChatingHandller chat = B.Add<ChatingHandller>("Chat", canvas);
        chat.transform.localPosition = new Vector3(0, -1000, 0);
        chat.redColor = "#E53935";
        chat.greenColor = "#43A047";
        chat.blueColor = "#1E88E5";
        chat.yellowColor = "#FDD835";
        chat.selectedRoomSprite = Host.BlankSprite("roomSelected");
        chat.unSelectedRoomSprite = Host.BlankSprite("roomUnselected");
        // Tabs (child 0 name, child 1 id) and their history rooms (child 0 content, then the bar).
        Transform tabs = B.Go("Chat_Rooms", chat.transform).transform;
        Transform rooms = B.Go("Rooms", B.Go("Background", chat.transform).transform).transform;
        Scrollbar[] bars = new Scrollbar[4];
        string[] names = { "All", "Player1", "Player2", "Player3" };
        for (int i = 0; i < names.Length; i++)
        {
            Button tab = B.Button(names[i], tabs);
            B.Text("Name", tab.transform, i == 0 ? names[i] : string.Empty);
            B.Text("Id", tab.transform);
            tab.onClick.AddListener(() => chat.setChatRoom(tab.gameObject));
            Transform room = B.Go(names[i], rooms).transform;
            B.Go("Content", room);
            bars[i] = B.Add<Scrollbar>("Scrollbar", room);
        }
        chat.messageHistroyContainer = rooms.Find("All/Content").gameObject;
        chat.allScrollBar = bars[0];
        chat.player1ScrollBar = bars[1];
        chat.player2ScrollBar = bars[2];
        chat.player3ScrollBar = bars[3];
        chat.inputField = B.Input("InputField", chat.transform);
        chat.inputField.onEndEdit.AddListener(s => chat.RemoveBadWordsOne());
        B.Button("Send", chat.transform, "Send").onClick.AddListener(chat.sendInputFieldData);
        B.Button("Close", chat.transform, "Close").onClick.AddListener(chat.hidePanel);
        Transform templates = B.Go("Templates", chat.transform).transform;
        foreach (string text in new[] { "Hello", "Well played", "Good luck" })
        {
            Button template = B.Button("Template" + (templates.childCount + 1), templates, text);
            template.onClick.AddListener(() => chat.sendTemplateMessage(template.gameObject));
        }
        chat.messageSentBox = Bubble("MessageSent");
        chat.messageReceiveBox = Bubble("MessageReceive");
        return chat;
    }

    // A chat bubble prefab: the sender's photo and the coloured background with the text.
    static GameObject Bubble(string name)
    {
        GameObject bubble = B.Go(name);
        B.Image("Photo", B.Go("Photo_Mask", B.Go("Photo_BG", bubble.transform).transform).transform, "photo");
        Image background = B.Image("Background", bubble.transform);
        B.Text("Text", background.transform);
        B.Image("bg", background.transform);
        return Host.MakePrefab(bubble);
    }
}

/*
 * Runs the in-game chat and gift screens for a multiplayer board game. Start builds one tab per
 * opponent from GameControler's online player list. sendMessage and receiveMessage add colored
 * bubbles to per-room history containers and pass text through WebSocketController with a
 * separator string and a recipient id, where -1 means everyone. For gifts, handleGifts stores a
 * target, OnClickGift spends coins and sends a gift request after a delay, and showGift turns an
 * incoming request into an icon that starts at the sender's timer bar. The chat and gift panels
 * slide with DOTween, and most actions finish with SetBarByZero to reset the history scrollbars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;
using System.Resources;
using System;

/// <summary>
/// Tabs under Chat_Rooms are reached by index in Start, receiveMessage and UpdateChatRoom, and by
/// name in setChatRoom and setToDeafult. receiveMessage also uses a tab's name to find the history
/// room under Background/Rooms. So tab order, tab names and room names must stay aligned.
/// </summary>
public class ChatingHandller : MonoBehaviour
{

    /// <summary>
    /// Assigned to a tab's Image to mark the selected room; unSelectedRoomSprite goes on every
    /// other tab.
    /// </summary>
    public Sprite selectedRoomSprite;
    public Sprite unSelectedRoomSprite;
    /// <summary>
    /// The three gift objects are looked up in Start as children of BoardRotationHandller.instance,
    /// not assigned in the inspector.
    /// </summary>
    GameObject giftPanel;
    GameObject giftTemplate;
    GameObject giftContainer;
    /// <summary>
    /// Set in Awake, so other scripts can only use it after this component has woken.
    /// </summary>
    public static ChatingHandller instane;
    public InputField inputField;
    public GameObject chatingBox;
    /// <summary>
    /// Parent for received broadcast bubbles. Sent bubbles and private received bubbles go under
    /// the first child of a room in histroyTransform instead.
    /// </summary>
    public GameObject messageHistroyContainer;
    /// <summary>
    /// Prefab cloned for this user's own bubbles; messageReceiveBox is cloned for everyone else's.
    /// </summary>
    public GameObject messageSentBox;
    public GameObject messageReceiveBox;
    
   
    /// <summary>
    /// HTML color strings read with ColorUtility.TryParseHtmlString when a bubble's player color
    /// name is "red"; the other three color fields work the same way.
    /// </summary>
    public string redColor;
   
    
    public string greenColor;
  
    public string blueColor;
  
    public string yellowColor;
    /// <summary>
    /// The two flags let each panel close the other when it opens, so the chat and gift panels are
    /// not both shown.
    /// </summary>
    public bool isShowingGiftPanel;
    public bool isShowingChattingPanel;
    
    /// <summary>
    /// The Chat_Rooms tab strip, found in Start.
    /// </summary>
    public Transform roomTransform;

    /// <summary>
    /// Background/Rooms, which holds one history object per room name; each history keeps its
    /// bubbles under its first child.
    /// </summary>
    public Transform histroyTransform;

    public Scrollbar allScrollBar;
    public Scrollbar player1ScrollBar;
    public Scrollbar player2ScrollBar;
    public Scrollbar player3ScrollBar;
    /// <summary>
    /// Public, but Start overwrites it with the Scroll_Rect found inside the gift panel.
    /// </summary>
    public ScrollRect giftScrollrect;
    /// <summary>
    /// -1 means the All room. Otherwise it holds the opponent id read from the selected tab and is
    /// appended to every outgoing chat message.
    /// </summary>
    int current_Selected_Player_ID = -1;
    /// <summary>
    /// Must match the name of a child of histroyTransform, because sendMessage finds the target
    /// history by this name.
    /// </summary>
    string currentChatRoom = "All";

    private void Awake()
    {
        instane = this;
    }

    // Use this for initialization
    void Start()
    {

        // Start needs BoardRotationHandller.instance and these named children to exist. If Find
        // returns null, the following .gameObject access throws.
        giftPanel = BoardRotationHandller.instance.gameObject.transform.Find("Gift_Screen").gameObject;
        giftContainer = BoardRotationHandller.instance.gameObject.transform.Find("GiftContainer").gameObject;
        giftTemplate = BoardRotationHandller.instance.gameObject.transform.Find("Gift_Template").gameObject;
        giftScrollrect = giftPanel.transform.Find("Panel/Image/Scroll_Rect").gameObject.GetComponent<ScrollRect>();
        // A normalized position of 1 scrolls the gift list to its top.
        giftScrollrect.verticalNormalizedPosition = 1;
        chatingBox = this.gameObject;

        histroyTransform = transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform;
        roomTransform = transform.Find("Chat_Rooms").gameObject.transform;

        // Every tab except index 0 starts hidden, and opponents re-enable tabs below.
        for (int i = 1; i < roomTransform.childCount; i++)
        {
            roomTransform.GetChild(i).gameObject.SetActive(false);
        }
        // With two players there is only one opponent, so tab 0 is reused and relabeled with that
        // name. Its second child, the id text, is not written here.
        if (GameControler.SharedInstance.totalPlayersCount == 2)
        {
            foreach (PlayerDetails item in GameControler.SharedInstance.onlinePlayersDetails)
            {
                if (item.id != GameControler.SharedInstance.USER_ID)
                {
                    roomTransform.GetChild(0).gameObject.SetActive(true);
                    roomTransform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text ="" + item.userName;
                    
                }
            }
        }
        else
        {
            // k counts opponents seen so far, so they fill tabs 1, 2, 3 in list order. For
            // example, with ids 5 (this user), 8 and 9, tab 1 gets 8 and tab 2 gets 9. There must
            // be at least as many tabs after index 0 as opponents.
            int k = 0;

            foreach (PlayerDetails item in GameControler.SharedInstance.onlinePlayersDetails)
            {
                Debug.LogError("  item = "+ item.id);
                if (item.id != GameControler.SharedInstance.USER_ID)
                {
                    k++;
                    Debug.LogError(" Enter  item = " + item.id);
                    Debug.Log("Setting IDs  name "+item.userName+"    id = "+item.id+" k = "+k);
                    roomTransform.GetChild(k).gameObject.SetActive(true);
                    roomTransform.GetChild(k).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text =""+ item.userName;
                    // This id text is later parsed by setChatRoom and receiveMessage and compared
                    // as a string in UpdateChatRoom.
                    roomTransform.GetChild(k).gameObject.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + item.id;
                }
            }


         
        }

        // Starts on the All room with only its history visible.
        current_Selected_Player_ID = -1;
        currentChatRoom = "All";
        transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("All").gameObject.SetActive(true);
        transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player1").gameObject.SetActive(false);
        transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player2").gameObject.SetActive(false);
        transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player3").gameObject.SetActive(false);
        // Highlights the All tab; the history visibility was already set just above.
        setToDeafult();
    }

    // Update is called once per frame
    void Update()
    {



        // Keyboard shortcuts: F1 opens the gift panel and F2 closes it.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            showGiftPanel(true);
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            showGiftPanel(false);

        }



    }
    public void showPanel()
    {
        if (HandleCanvas.instance != null)
        {
            HandleCanvas.instance.buttonClick();
        }
        isShowingChattingPanel = true;
        // Tweens the chat box to local y 1000 over 0.5 s; hidePanel tweens it back to -1000.
        chatingBox.transform.DOLocalMoveY(1000, 0.5f);


        if (isShowingGiftPanel)
        {
            showGiftPanel(false);
        }
        SetBarByZero();
    }

    public void hidePanel()
    {
        isShowingChattingPanel = false;
        chatingBox.transform.DOLocalMoveY(-1000, 0.5f);

        if (HandleCanvas.instance != null)
        {
            HandleCanvas.instance.buttonClick();
        }
        SetBarByZero();
    }


    /// <summary>
    /// Sends the text of the clicked template's first child, then closes the chat panel. The click
    /// sound plays before the null check, so it plays even when nothing is sent.
    /// </summary>
    public void sendTemplateMessage(GameObject textObject)
    {
        if (HandleCanvas.instance != null)
        {
            HandleCanvas.instance.buttonClick();
        }

        if (textObject == null)
        {
            Debug.LogError("text object is null");
            return;
        }
        sendMessage(textObject.transform.GetChild(0).gameObject.GetComponent<Text>().text);
        hidePanel();
    }
    public void sendInputFieldData()
    {
        if (HandleCanvas.instance != null)
        {
            HandleCanvas.instance.buttonClick();
        }
        string enteredMessage = inputField.text;
        // An empty field only logs; SetBarByZero still runs below.
        if (enteredMessage == string.Empty)
        {
            Debug.Log("please enter something ... .");
        }
        else
        {
            // The field is cleared before sending, so the typed text only survives in
            // enteredMessage.
            inputField.text = string.Empty;
            sendMessage(enteredMessage);
        }
        SetBarByZero();
    }

    /// <summary>
    /// The sent bubble is built locally right away. receiveMessage drops messages whose
    /// playerData.id is this user, so this user's own text is not shown twice.
    /// </summary>
    public void sendMessage(string messageText)
    {

        GameObject histroyObj1 = Instantiate(messageSentBox, Vector3.zero, Quaternion.identity);
        // Assigning transform.parent keeps the clone's world position; the scale is set
        // afterwards.
        histroyObj1.transform.parent = histroyTransform.Find(currentChatRoom).gameObject.transform.GetChild(0).gameObject.transform;

        histroyObj1.transform.Find("Photo_BG").gameObject.transform.Find("Photo_Mask").gameObject.transform.Find("Photo").gameObject.GetComponent<Image>().sprite = GameControler.SharedInstance.userProfielPic;
       
        // Every bubble, sent or received, gets this same squashed local scale.
        histroyObj1.transform.localScale = new Vector3(1f, 0.1875f, 1f);
        // If the color name matches no case, only an error is logged and the bubble keeps this
        // fresh Color.
        Color myColor;
        myColor = new Color();


        switch (GameControler.SharedInstance.playerSelectedColor)
        {
            case "red":
                ColorUtility.TryParseHtmlString(redColor, out myColor);
                break;
            case "blue":
                ColorUtility.TryParseHtmlString(blueColor, out myColor);
                break;
            case "green":
                ColorUtility.TryParseHtmlString(greenColor, out myColor);
                break;
            case "yellow":
                ColorUtility.TryParseHtmlString(yellowColor, out myColor);
                break;
            default:
                Debug.LogError("color name not found ... .");
                break;
        }

        RectTransform messageBg = histroyObj1.transform.Find("Background").gameObject.GetComponent<RectTransform>();
        RectTransform message1Text = histroyObj1.transform.Find("Background").gameObject.transform.Find("Text").gameObject.GetComponent<RectTransform>();
        RectTransform message1Mask = histroyObj1.transform.Find("Background").gameObject.transform.Find("bg").gameObject.GetComponent<RectTransform>();
        // Height depends on text length. Up to 15 characters gives 40. From 16 to 30 gives 60, and
        // the background moves down 130. Over 30 gives 80, and it moves down 240. For example, a
        // 20-character message is 60 high and shifted 130 lower.
        float newHeight = 40;

        if (messageText.Length > 15 && messageText.Length <= 30)
        {
            newHeight = 60;
            messageBg.transform.localPosition = new Vector3(messageBg.transform.localPosition.x, messageBg.transform.localPosition.y - 130, messageBg.transform.localPosition.z);


        }
        else if (messageText.Length > 30)
        {
            newHeight = 80f;
            messageBg.transform.localPosition = new Vector3(messageBg.transform.localPosition.x, messageBg.transform.localPosition.y - 240, messageBg.transform.localPosition.z);


        }



        // Background, text and mask get the same height so they stay aligned; widths are left as
        // in the prefab.
        messageBg.sizeDelta = new Vector2(messageBg.sizeDelta.x, newHeight);
        message1Text.sizeDelta = new Vector2(message1Text.sizeDelta.x, newHeight);
        message1Mask.sizeDelta = new Vector2(message1Mask.sizeDelta.x, newHeight);


        messageBg.gameObject.GetComponent<Image>().color = myColor;
        message1Text.gameObject.GetComponent<Text>().text = messageText;
        // The wire form is the text, then the separator, then the selected id. For example, "hi"
        // to the player with id 7 becomes "hi", the separator and "7", while a message in the All
        // room ends in "-1".
        WebSocketController.SharedInstance.sendMessage(messageText+"CHAT-LUDO-SUPREAM-ROLL-AND-CHAT-KHEL_"+current_Selected_Player_ID,-1);


        SetBarByZero();

        
    }


    /// <summary>
    /// Takes the raw network text, the sender's details (for color and the own-message check) and
    /// senderId (for the photo and for picking the private tab).
    /// </summary>
    public void receiveMessage(string messageText, PlayerDetails playerData,int senderId)
    {
        // Reset at entry as well as at the end, so early returns still reset the bars.
        SetBarByZero();

        Debug.LogError("Enter in receive Message = from "+ senderId + "  message = "+messageText);
        if (playerData.id == GameControler.SharedInstance.USER_ID)
        {
            return;
        }


        // After the split, strings[0] is the message and strings[1] the recipient id. If the
        // separator is missing, strings[1] throws an index error, and a non-numeric id makes
        // int.Parse throw.
        string[] strings = messageText.Split(new string[] { "CHAT-LUDO-SUPREAM-ROLL-AND-CHAT-KHEL_" }, StringSplitOptions.None);
        int recipientId = int.Parse(strings[1]);

        Debug.LogError("Enter in receive Message = from " + senderId + "  message = " + messageText+"  0  "+strings[0]+"    1   "+strings[1]);
        // Broadcasts are matched on the raw string "-1" and go under messageHistroyContainer, not
        // under a named room.
        if (strings[1] == "-1")
        {
            GameObject histroyObj1 = Instantiate(messageReceiveBox, Vector3.zero, Quaternion.identity);
            histroyObj1.transform.parent = messageHistroyContainer.transform;
            histroyObj1.transform.localScale = new Vector3(1f, 0.1875f, 1f);
            Color myColor;
            myColor = new Color();


            // The color comes from the sender's chosen color in playerData, not from this user's
            // color.
            switch (playerData.userChoosenColorString)
            {
                case "red":
                    ColorUtility.TryParseHtmlString(redColor, out myColor);
                    break;
                case "blue":
                    ColorUtility.TryParseHtmlString(blueColor, out myColor);
                    break;
                case "green":
                    ColorUtility.TryParseHtmlString(greenColor, out myColor);
                    break;
                case "yellow":
                    ColorUtility.TryParseHtmlString(yellowColor, out myColor);
                    break;
                default:
                    Debug.LogError("color name not found ... .");
                    break;
            }

            string Message = strings[0];


            RectTransform messageBg = histroyObj1.transform.Find("Background").gameObject.GetComponent<RectTransform>();
            RectTransform message1Text = histroyObj1.transform.Find("Background").gameObject.transform.Find("Text").gameObject.GetComponent<RectTransform>();
            RectTransform message1Mask = histroyObj1.transform.Find("Background").gameObject.transform.Find("bg").gameObject.GetComponent<RectTransform>();
            float newHeight = 40;
            // Same length thresholds and offsets as in sendMessage.
            if (Message.Length > 15 && Message.Length <= 30)
            {
                newHeight = 60;
                messageBg.transform.localPosition = new Vector3(messageBg.transform.localPosition.x, messageBg.transform.localPosition.y - 130, messageBg.transform.localPosition.z);


            }
            else if (Message.Length > 30)
            {
                newHeight = 80f;
                messageBg.transform.localPosition = new Vector3(messageBg.transform.localPosition.x, messageBg.transform.localPosition.y - 240, messageBg.transform.localPosition.z);


            }






            messageBg.sizeDelta = new Vector2(messageBg.sizeDelta.x, newHeight);
            message1Text.sizeDelta = new Vector2(message1Text.sizeDelta.x, newHeight);
            message1Mask.sizeDelta = new Vector2(message1Mask.sizeDelta.x, newHeight);



            messageBg.gameObject.GetComponent<Image>().color = myColor;
            Debug.LogError("Message rec color x = " + myColor.ToString());
            Debug.LogError("Message rec color x = " + myColor.r + " " + myColor.g + " " + myColor.b);

            message1Text.gameObject.GetComponent<Text>().text = strings[0];

            // The photo comes from the sender's entry in onlinePlayersDetails. If senderId matches no
            // entry, the prefab's default sprite stays.
            foreach (PlayerDetails item in GameControler.SharedInstance.onlinePlayersDetails)
            {
                if (item.id == senderId)
                {
                    histroyObj1.transform.Find("Photo_BG").gameObject.transform.Find("Photo_Mask").gameObject.transform.Find("Photo").gameObject.GetComponent<Image>().sprite = item.profilePicture;
                }
            }
        }
        else
        {
            // Private messages meant for someone else are dropped here. Because of this, the check
            // that follows only passes when recipientId is this user.
            if(recipientId != GameControler.SharedInstance.USER_ID)
            {
                return;
            }

            // Only a message addressed to this user reaches the tab scan below.
            if (senderId == GameControler.SharedInstance.USER_ID || recipientId == GameControler.SharedInstance.USER_ID)
            {
                Debug.LogError("Count = " + roomTransform.childCount + "  name = " + roomTransform.name);

                // Tabs are scanned from index 1 for the one whose id text equals senderId. The
                // scan stops at the first inactive tab. This relies on Start filling active tabs
                // one after another from index 1.
                for (int i = 1; i < roomTransform.childCount; i++)
                {
                    if (!roomTransform.GetChild(i).gameObject.activeInHierarchy)
                    {
                        return;
                    }

                    Debug.LogError("Parsing = " + roomTransform.GetChild(i).gameObject.transform.GetChild(1).gameObject.GetComponent<Text>().text);
                    // The id text was written by Start; a tab with non-numeric text makes
                    // int.Parse throw here.
                    int tabPlayerId = int.Parse(roomTransform.GetChild(i).gameObject.transform.GetChild(1).gameObject.GetComponent<Text>().text);
                    Debug.LogError("id  = " + tabPlayerId + "   to = " + recipientId);
                    if (senderId == tabPlayerId)
                    {
                        Debug.LogError("ID Match with "+tabPlayerId+"   to  = "+recipientId);
                        GameObject histroyObj1 = Instantiate(messageReceiveBox, Vector3.zero, Quaternion.identity);
                        // The bubble goes into the history room whose name equals the matching
                        // tab's name, for example tab "Player2" into room "Player2".
                        histroyObj1.transform.parent = histroyTransform.Find(roomTransform.GetChild(i).gameObject.name).gameObject.transform.GetChild(0).gameObject.transform;

                        histroyObj1.transform.localScale = new Vector3(1f, 0.1875f, 1f);
                        Color myColor;
                        myColor = new Color();


                        // Same color lookup as the broadcast branch.
                        switch (playerData.userChoosenColorString)
                        {
                            case "red":
                                ColorUtility.TryParseHtmlString(redColor, out myColor);
                                break;
                            case "blue":
                                ColorUtility.TryParseHtmlString(blueColor, out myColor);
                                break;
                            case "green":
                                ColorUtility.TryParseHtmlString(greenColor, out myColor);
                                break;
                            case "yellow":
                                ColorUtility.TryParseHtmlString(yellowColor, out myColor);
                                break;
                            default:
                                Debug.LogError("color name not found ... .");
                                break;
                        }

                        string Message = strings[0];


                        RectTransform messageBg = histroyObj1.transform.Find("Background").gameObject.GetComponent<RectTransform>();
                        RectTransform message1Text = histroyObj1.transform.Find("Background").gameObject.transform.Find("Text").gameObject.GetComponent<RectTransform>();
                        RectTransform message1Mask = histroyObj1.transform.Find("Background").gameObject.transform.Find("bg").gameObject.GetComponent<RectTransform>();
                        float newHeight = 40;
                        if (Message.Length > 15 && Message.Length <= 30)
                        {
                            newHeight = 60;
                            messageBg.transform.localPosition = new Vector3(messageBg.transform.localPosition.x, messageBg.transform.localPosition.y - 130, messageBg.transform.localPosition.z);


                        }
                        else if (Message.Length > 30)
                        {
                            newHeight = 80f;
                            messageBg.transform.localPosition = new Vector3(messageBg.transform.localPosition.x, messageBg.transform.localPosition.y - 240, messageBg.transform.localPosition.z);


                        }





                        messageBg.sizeDelta = new Vector2(messageBg.sizeDelta.x, newHeight);
                        message1Text.sizeDelta = new Vector2(message1Text.sizeDelta.x, newHeight);
                        message1Mask.sizeDelta = new Vector2(message1Mask.sizeDelta.x, newHeight);

                        messageBg.gameObject.GetComponent<Image>().color = myColor;
                        Debug.LogError("Message rec color x = " + myColor.ToString());
                        Debug.LogError("Message rec color x = " + myColor.r + " " + myColor.g + " " + myColor.b);


                        
                        // The sender's photo is copied from onlinePlayersDetails; if no id
                        // matches, the prefab's sprite stays.
                        foreach (PlayerDetails item in GameControler.SharedInstance.onlinePlayersDetails)
                        {
                            Debug.LogError("item id = " + item.id + "    from  = " + senderId);
                            if (item.id == senderId)
                            {

                                histroyObj1.transform.Find("Photo_BG").gameObject.transform.Find("Photo_Mask").gameObject.transform.Find("Photo").gameObject.GetComponent<Image>().sprite = item.profilePicture;
                            }
                        }

                        message1Text.gameObject.GetComponent<Text>().text = strings[0];
                        
                    }
                }
            }
            else
            {
                return;
            }


        }
        // Reached after a broadcast, or after a tab scan that found no inactive tab.
        SetBarByZero();


    }


    /// <summary>
    /// Holds the words from the last filter pass; public, so it shows in the inspector.
    /// </summary>
    public string[] allWords;
    /// <summary>
    /// Splits the input on single spaces and compares each word against every entry in
    /// badWordsData["Words"]. A word matches only if its all-uppercase or all-lowercase form equals
    /// the entry. A matching word is replaced, ignoring case, by "***", and the field is rebuilt.
    /// For example, "hi Bad" with entry "BAD" becomes "hi ***". Punctuation attached to a word
    /// stops the match.
    /// </summary>
    public void RemoveBadWordsOne()
    {

        Debug.Log("pressed enter");

        allWords = inputField.text.Split(' ');

        for (int j = 0; j < GameControler.badWordsData["Words"].Count; j++)
        {
            for (int i = 0; i < allWords.Length; i++)
            {
                if (allWords[i].ToUpper() == (string)GameControler.badWordsData["Words"][j] || allWords[i].ToLower() == (string)GameControler.badWordsData["Words"][j])
                {
                    allWords[i] = Regex.Replace(allWords[i], Regex.Escape((string)GameControler.badWordsData["Words"][j]), "***", RegexOptions.IgnoreCase);
                    inputField.text = string.Join(" ", allWords);

                }
            }

            Debug.Log("it has bad word === " + (string)GameControler.badWordsData["Words"][j]);
        }

    }
    /// <summary>
    /// Set by handleGifts and read when waitForGift starts.
    /// </summary>
    GameObject currentGiftTarget;

    /// <summary>
    /// Stores the "PhotoBG" sibling of the clicked object's parent as the gift target, then opens
    /// the gift panel.
    /// </summary>
    public void handleGifts(GameObject giftObject)
    {
        Debug.LogError("Enter in Handle_Gifts");
        currentGiftTarget = giftObject.transform.parent.gameObject.transform.Find("PhotoBG").gameObject;
        showGiftPanel(true);

        Debug.LogError("Enter in Handle_Gifts  2 ");
    }

    public int totalGiftPrices;
    /// <summary>
    /// The panel closes before the price check, so a refused gift still closes it. The balance must
    /// be strictly greater than the price: 100 coins can't buy a 100-coin gift, but 101 can. Coins
    /// are deducted through UpdateCoin before the request is sent.
    /// </summary>
    public void OnClickGift(GameObject giftItem)
    {
        if (HandleCanvas.instance != null)
        {
            HandleCanvas.instance.buttonClick();
        }
        showGiftPanel(false);

        int currentGiftPrice = int.Parse(giftItem.transform.Find("Price").gameObject.GetComponent<Text>().text);

        
        int totalMoney = PlayerPrefs.GetInt("TotalCoin");
        if(totalMoney> currentGiftPrice)
        {
            GameControler.SharedInstance.UpdateCoin(-currentGiftPrice);
            StartCoroutine(waitForGift(giftItem));
        }

    }

    /// <summary>
    /// The one-second delay comes after the coins are deducted but before the request is sent.
    /// The receiver is taken before the wait, so choosing another target in that second does not
    /// change it.
    /// </summary>
    IEnumerator waitForGift(GameObject giftItem)
    {
        // The receiver's id text is found two parents above the PhotoBG target, in a child named
        // "user_id".
        string receiverId = currentGiftTarget.transform.parent.gameObject.transform.parent.gameObject.transform.Find("user_id").GetComponent<Text>().text;
        yield return new WaitForSeconds(1);
        // The gift is named by its sprite's name. showGift loads "Gift_Icon/" plus that name from
        // Resources, so sprite names must match resource names.
        string currentGiftName = giftItem.transform.Find("Gift_Image").gameObject.GetComponent<Image>().sprite.name;

        // The request has the form separator, then name, sender id and receiver id joined by "_".
        // showGift splits on "_", so gift sprite names must not contain underscores or the ids
        // shift.
        string giftRequest = "GIFT-LUDO-SUPREAM-ROLL-AND-CHAT-KHEL_" + currentGiftName + "_" + GameControler.SharedInstance.USER_ID + "_" + receiverId;
        
        Debug.LogError("Sending data  = "+giftRequest);
        WebSocketController.SharedInstance.sendMessage(giftRequest,-1);

    }

    /// <summary>
    /// Positions depend on player count. With two players the panel shows at 225 and hides at 1700
    /// over 0.5 s. Otherwise it shows at 1000 and hides at 3000 over 0.3 s. The flag is set before
    /// the tween starts.
    /// </summary>
    public void showGiftPanel(bool isShow)
    {
        Debug.LogError("Enter in showGift 1 "+isShow);
        
        isShowingGiftPanel = isShow;
        if (isShow)
        {
            if (HandleCanvas.instance != null)
            {
                HandleCanvas.instance.buttonClick();
            }
            // Opening gifts closes chat; showPanel does the reverse.
            if (isShowingChattingPanel)
            {
                hidePanel();
            }



            if (GameControler.SharedInstance.totalPlayersCount == 2)
            {
                giftPanel.transform.DOLocalMoveY(225f, 0.5f);
            }
            else
            {
                giftPanel.transform.DOLocalMoveY(1000f, 0.3f);
            }
            

            // The gift list is scrolled to the top on both opening and closing.
            giftScrollrect.verticalNormalizedPosition = 1;

        }
        else
        {
            
            if (HandleCanvas.instance != null)
            {
                HandleCanvas.instance.buttonClick();
            }
            if (GameControler.SharedInstance.totalPlayersCount == 2)
            {
                giftPanel.transform.DOLocalMoveY(1700, 0.5f);
            }
            else
            {
                giftPanel.transform.DOLocalMoveY(3000, 0.3f);
            }
            
            giftScrollrect.verticalNormalizedPosition = 1;
        }

        Debug.LogError("Enter in showGift 2 ");
    }

    /// <summary>
    /// Set by showGift and kept between calls.
    /// </summary>
    public Transform targetTransform;
    public Transform initialTransform;
    public Sprite giftSprite;

    public void showGift(string giftMessage)
    {
        Debug.LogError("Message Recievied = "+giftMessage);
        // data[0] is the separator part, data[1] the gift name, data[2] the sender id and data[3]
        // the receiver id.
        string[] data = giftMessage.Split(new string[] { "_" }, StringSplitOptions.None);

        for (int i = 0; i < data.Length; i++)
        {
            Debug.LogError("data " + i + "   =   " + data[i]);
        }

        string giftName = data[1];
        int giftSenter = int.Parse(data[2]);
        int giftReceiver = int.Parse(data[3]);

        string giftPath = "Gift_Icon/" + giftName;

        Debug.LogError("Gift path = " + giftPath);
        // Resources.Load returns null if no sprite exists at that path, and the gift image then
        // has no sprite.
        giftSprite = Resources.Load<Sprite>(giftPath);
               
        // Finds the timer bars of the sender and the receiver. If either id matches no player
        // group, the field keeps the transform from an earlier gift.
        foreach (var item in GameManager.SharedInstance.playerGroupScript)
        {
            Debug.LogError(" item data   " + item.userDetails.id+"     sender = "+giftSenter+"    receiver   = "+giftReceiver);

            if (item.userDetails.id == giftSenter)
            {
                Debug.LogError("Condition match with sender = "+giftSenter+"  id  = "+item.userDetails.id);

                initialTransform = item.timerBar.gameObject.transform;
            }

            if (item.userDetails.id == giftReceiver)
            {
                Debug.LogError("Condition match with receiver = " + giftReceiver + "  id  = " + item.userDetails.id);
                targetTransform = item.timerBar.gameObject.transform;
            }
            
        }


        // The clone is placed at the sender's timer bar at zero scale, and GiftScript is handed
        // the receiver's bar as its target.
        GameObject gift = Instantiate(giftTemplate, giftTemplate.transform.position, Quaternion.identity);
        gift.transform.parent = giftContainer.transform;
        gift.transform.position = initialTransform.position;
        gift.transform.localScale = Vector3.zero;
        gift.GetComponent<Image>().sprite = giftSprite;

        gift.GetComponent<GiftScript>().startMoving(targetTransform);

    }


    /// <summary>
    /// Every tab is first set to the unselected sprite, then the room name is stored. "All" sets
    /// the id to -1. Any other name parses the tab's id text, and only the matching history room is
    /// shown. A name other than the four known ones still updates the room and id but leaves
    /// highlights and histories as they were.
    /// </summary>
    public void setChatRoom(GameObject chatRoom)
    {
        Debug.LogError("Enter in Chat Room ");
        transform.Find("Chat_Rooms").gameObject.transform.Find("All").gameObject.GetComponent<Image>().sprite = unSelectedRoomSprite;
        transform.Find("Chat_Rooms").gameObject.transform.Find("Player1").gameObject.GetComponent<Image>().sprite = unSelectedRoomSprite;
        transform.Find("Chat_Rooms").gameObject.transform.Find("Player2").gameObject.GetComponent<Image>().sprite = unSelectedRoomSprite;
        transform.Find("Chat_Rooms").gameObject.transform.Find("Player3").gameObject.GetComponent<Image>().sprite = unSelectedRoomSprite;
        
        currentChatRoom = chatRoom.name;

       

        if (currentChatRoom == "All")
        {
            current_Selected_Player_ID = -1;
            transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("All").gameObject.SetActive(true);
            transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player1").gameObject.SetActive(false);
            transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player2").gameObject.SetActive(false);
            transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player3").gameObject.SetActive(false);


            transform.Find("Chat_Rooms").gameObject.transform.Find("All").gameObject.GetComponent<Image>().sprite = selectedRoomSprite;
            Debug.LogError("Setting  Picture ___ ");
        }
        else
        {
            current_Selected_Player_ID = int.Parse(chatRoom.transform.GetChild(1).gameObject.GetComponent<Text>().text);
            if (currentChatRoom == "Player1")
            {
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("All").gameObject.SetActive(false);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player1").gameObject.SetActive(true);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player2").gameObject.SetActive(false);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player3").gameObject.SetActive(false);


                transform.Find("Chat_Rooms").gameObject.transform.Find("Player1").gameObject.GetComponent<Image>().sprite = selectedRoomSprite;

            }
            else if (currentChatRoom == "Player2")
            {
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("All").gameObject.SetActive(false);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player1").gameObject.SetActive(false);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player2").gameObject.SetActive(true);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player3").gameObject.SetActive(false);


                transform.Find("Chat_Rooms").gameObject.transform.Find("Player2").gameObject.GetComponent<Image>().sprite = selectedRoomSprite;

            }
            else if (currentChatRoom == "Player3")
            {
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("All").gameObject.SetActive(false);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player1").gameObject.SetActive(false);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player2").gameObject.SetActive(false);
                transform.Find("Background").gameObject.transform.Find("Rooms").gameObject.transform.Find("Player3").gameObject.SetActive(true);

                transform.Find("Chat_Rooms").gameObject.transform.Find("Player3").gameObject.GetComponent<Image>().sprite = selectedRoomSprite;
            }
        }

    }

    /// <summary>
    /// Highlights only the All tab and resets the room and id. It does not toggle history
    /// visibility; Start does that before calling it.
    /// </summary>
    public void setToDeafult()
    {
        Debug.LogError("Enter in Chat Room ");
        transform.Find("Chat_Rooms").gameObject.transform.Find("All").gameObject.GetComponent<Image>().sprite = selectedRoomSprite;
        transform.Find("Chat_Rooms").gameObject.transform.Find("Player1").gameObject.GetComponent<Image>().sprite = unSelectedRoomSprite;
        transform.Find("Chat_Rooms").gameObject.transform.Find("Player2").gameObject.GetComponent<Image>().sprite = unSelectedRoomSprite;
        transform.Find("Chat_Rooms").gameObject.transform.Find("Player3").gameObject.GetComponent<Image>().sprite = unSelectedRoomSprite;
        current_Selected_Player_ID = -1;
        currentChatRoom = "All";

    }
    /// <summary>
    /// For each tab from index 1, checks every active player group that has lost its connection or
    /// won. A tab whose id text matches such a player is disabled and its label blanked. The id
    /// text is kept, so receiveMessage can still match it.
    /// </summary>
    public void UpdateChatRoom()
    {
        for (int i = 1; i < roomTransform.childCount; i++)
        {
            string id = roomTransform.GetChild(i).gameObject.transform.GetChild(1).gameObject.GetComponent<Text>().text;

            foreach (PlayersGroup player in GameManager.SharedInstance.playerGroupScript)
            {
                 string playerID = player.userDetails.id.ToString();


                if (player.gameObject != null && player.gameObject.activeInHierarchy)
                {
                    if(player.isConnectionLost || player.isWin())
                    {
                        if (id == playerID)
                        {
                            roomTransform.GetChild(i).gameObject.GetComponent<Button>().interactable = false;
                            roomTransform.GetChild(i).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = string.Empty;
                            
                          
                        }
                    }

                }
                
                
            }
        }
    }


    /// <summary>
    /// Sets all four history scrollbars to 1, the opposite end from SetBarByZero.
    /// </summary>
    public void SetBarByOne()
    {
        allScrollBar.value = 1;
        player1ScrollBar.value = 1;
        player2ScrollBar.value = 1;
        player3ScrollBar.value = 1;
    }

    public void SetBarByZero()
    {
        // The coroutine is started by its string name, so renaming waitFor breaks this silently.
        // Each call starts another coroutine, and overlapping ones all end by setting 0.
        StartCoroutine("waitFor");
        
       
    }

    IEnumerator waitFor()
    {
        // The 0.2 s wait means the bars are set after any bubbles added earlier in the same call.
        yield return new WaitForSeconds(0.2f);
        allScrollBar.value = 0;
        player1ScrollBar.value = 0;
        player2ScrollBar.value = 0;
        player3ScrollBar.value = 0;
    }
}

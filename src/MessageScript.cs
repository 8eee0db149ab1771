using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's message popup: a heading and a text label on one popup object.
/// </summary>
public class MessageScript : MonoBehaviour
{
    public GameObject popup;
    public Text txtHeading;
    public Text txtMessage;
    private static MessageScript _instance;

    public static MessageScript SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (Object.FindObjectOfType(typeof(MessageScript)) as MessageScript);
            }
            return _instance;
        }
    }

    public void showMessage(string text, string heading)
    {
        Debug.Log("Message: " + heading + " - " + text);
        txtHeading.text = heading;
        txtMessage.text = text;
        // Labels follow the chosen language like every other label.
        GameControler.SharedInstance.TextUnicodeInHindi(txtHeading);
        GameControler.SharedInstance.TextUnicodeInHindi(txtMessage);
        popup.SetActive(true);
    }

    /// <summary>
    /// Same popup, used for the "no connection" messages.
    /// </summary>
    public void showConnectionMessage(string text, string heading)
    {
        showMessage(text, heading);
    }

    public void closeMessage()
    {
        popup.SetActive(false);
    }
}

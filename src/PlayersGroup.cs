using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One colour's player panel in the match. It sits on the panel that has the "user_id" label
/// (two parents up from the panel's PhotoBG), which the gift code reads as the receiver.
/// </summary>
public class PlayersGroup : MonoBehaviour
{
    // Empty details (id 0) until GameManager gives the group its player.
    public PlayerDetails userDetails = new PlayerDetails();
    public Image timerBar;
    public bool isConnectionLost;
    public string colorName;
    public bool hasWon;

    public void SetPlayer(PlayerDetails details)
    {
        userDetails = details;
        transform.Find("user_id").GetComponent<Text>().text = "" + details.id;
    }

    public bool isWin()
    {
        return hasWon;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Match scene: gives each colour's player group its online player.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager SharedInstance;
    public List<PlayersGroup> playerGroupScript = new List<PlayersGroup>();

    void Awake()
    {
        SharedInstance = this;
    }

    void Start()
    {
        foreach (PlayersGroup group in playerGroupScript)
        {
            PlayerDetails player = null;
            foreach (PlayerDetails details in GameControler.SharedInstance.onlinePlayersDetails)
            {
                if (details.colorName == group.colorName)
                {
                    player = details;
                }
            }

            if (player != null)
            {
                Debug.Log("Group " + group.colorName + " gets player " + player.id);
                group.SetPlayer(player);
            }
            else
            {
                // A colour nobody plays stays in the list (with its empty details) but is hidden.
                group.gameObject.SetActive(false);
            }
        }
    }
}

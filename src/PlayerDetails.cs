using UnityEngine;

/// <summary>
/// One player of an online room as the server sends it, plus what the game adds: the avatar sprite,
/// the colour given out at the match start and the lives. colorName and userChoosenColorString are
/// two names for the same colour.
/// </summary>
[System.Serializable]
public class PlayerDetails
{
    public int id;
    public string userName;
    public int imageId;
    public Sprite profilePicture;
    public string colorName;
    public int life;

    public string userChoosenColorString
    {
        get { return colorName; }
        set { colorName = value; }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Choosing a built-in picture sets ProfilePictureSource to 0 and stores the id before the profile
/// refreshes.
/// </summary>
public class ImageId : MonoBehaviour
{

    public int playerImgId;


    //called when use player pic or srprite from Photo or Library.
    public void Playerid(int Id)
    {
        PlayerPrefs.SetInt("ProfilePictureSource", 0);
        PlayerPrefs.Save();
        playerImgId = Id;
        PlayerPrefs.SetInt("PlayerImageId", playerImgId);
        FBholder.SharedInstance.UpdatePic();
        UpdataUserProfile.SharedInstance.SetGlow();
        FBholder.SharedInstance.GetGender();
        EventManage.SharedInstance.buttonClick();
    }
}

/*
 * Reads the saved "PlayerImageId" (0 when unset) and reparents the glow under the first avatar in
 * the list with that playerImgId, at Start and on any later SetGlow call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the glow frame on the avatar chosen by PlayerPrefs "PlayerImageId".
/// </summary>
public class UpdataUserProfile : MonoBehaviour
{
    public GameObject glow;
    public List<ImageId> avatars = new List<ImageId>();
    private static UpdataUserProfile _instance;

    public static UpdataUserProfile SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (Object.FindObjectOfType(typeof(UpdataUserProfile)) as UpdataUserProfile);
            }
            return _instance;
        }
    }

    void Start()
    {
        SetGlow();
    }

    public void SetGlow()
    {
        int id = PlayerPrefs.GetInt("PlayerImageId", 0);
        foreach (ImageId avatar in avatars)
        {
            if (avatar.playerImgId == id)
            {
                // With no matching avatar nothing moves; false keeps local values, so zeroing
                // localPosition centres the glow on the avatar.
                glow.transform.SetParent(avatar.transform, false);
                glow.transform.localPosition = Vector3.zero;
                Debug.Log("Glow on avatar " + id);
                return;
            }
        }
    }
}

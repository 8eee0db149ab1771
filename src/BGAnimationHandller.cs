using UnityEngine;

/// <summary>
/// The two background animations of the menu (top to bottom, right to left).
/// </summary>
public class BGAnimationHandller : MonoBehaviour
{
    public GameObject uptoDown;
    public GameObject righttoleft;
    private static BGAnimationHandller _instance;

    public static BGAnimationHandller SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (Object.FindObjectOfType(typeof(BGAnimationHandller)) as BGAnimationHandller);
            }
            return _instance;
        }
    }

    public void ShowAnim(bool isShow)
    {
        uptoDown.SetActive(isShow);
    }

    public void Showrightleft(bool isShow)
    {
        righttoleft.SetActive(isShow);
    }
}

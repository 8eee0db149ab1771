using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Country choice on the profile screen: the saved "countryName", its label and its flag.
/// </summary>
public class DropdownManager : MonoBehaviour
{
    public GameObject country_picture;
    public Text txtCountry;
    // Flag sprites named after their countries; the first one stands for an unknown name.
    public List<Sprite> flags = new List<Sprite>();
    private static DropdownManager _instance;

    public static DropdownManager SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (Object.FindObjectOfType(typeof(DropdownManager)) as DropdownManager);
            }
            return _instance;
        }
    }

    public void UpdateCountry()
    {
        ShowCountry(PlayerPrefs.GetString("countryName", "Select Your Country"));
    }

    public void ClickOnCountry(string name)
    {
        Debug.Log("Country selected: " + name);
        PlayerPrefs.SetString("countryName", name);
        PlayerPrefs.Save();
        ShowCountry(name);
    }

    void ShowCountry(string name)
    {
        Sprite flag = FlagOf(name);
        txtCountry.text = name;
        country_picture.GetComponent<Image>().sprite = flag;
        GameControler.SharedInstance.userCountryPic = flag;
    }

    Sprite FlagOf(string name)
    {
        foreach (Sprite flag in flags)
        {
            if (flag != null && flag.name == name)
            {
                return flag;
            }
        }
        return flags.Count > 0 ? flags[0] : null;
    }
}

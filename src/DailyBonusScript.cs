/*
 * Builds the daily reward popup and credits the reward. InstantiateDailyBonus spawns the prefab,
 * fills in the day and amount from GameControler, and shows the double-up button only when a
 * rewarded video is available. DoubleUpCoinsWin plays that video, and its success callback doubles
 * GameControler's dailyBonus. claimDailyBonus credits whatever dailyBonus holds at that moment, so
 * doubling has to happen before claiming to count.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusScript : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component's first frame.
	/// </summary>
	public static DailyBonusScript instance;

	public GameObject dailyRewardPrefab;
	public GameObject dailyRewardParent;
	public GameObject doubleUpButton;
	/// <summary>
	/// Cached by InstantiateDailyBonus so OnSuccessDoubleUp can refresh the shown amount; it is
	/// null until a popup has been built.
	/// </summary>
	Text txtReward;
	// Use this for initialization
	void Start ()
	{
		instance = this;	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void InstantiateDailyBonus ()
	{
		GameObject mybonus = Instantiate (dailyRewardPrefab);
		mybonus.transform.parent = dailyRewardParent.transform;
		// Resets the scale after reparenting so the popup is not distorted by the parent's scale.
		mybonus.transform.localScale = Vector2.one;
		// Children are found by exact names under "container"; renaming them in the prefab makes
		// Find return null and throws here.
		mybonus.transform.Find ("container").gameObject.transform.Find ("highlightbg").gameObject.SetActive (true);
		mybonus.transform.Find ("container").gameObject.transform.Find ("Day").gameObject.GetComponent<Text> ().text = "" + GameControler.SharedInstance.day;
		txtReward = mybonus.transform.Find ("container").gameObject.transform.Find ("Reward").gameObject.GetComponent<Text> ();
		txtReward.text = "" + GameControler.SharedInstance.dailyBonus;
		mybonus.transform.localPosition = Vector3.zero;
		// Called after the text has been set, so the day and amount already filled in are what
		// gets passed on.
		GameControler.SharedInstance.TextUnicodeInHindi (mybonus.transform.Find ("container").gameObject.transform.Find ("Day").gameObject.GetComponent<Text> ());
		GameControler.SharedInstance.TextUnicodeInHindi (txtReward);

        //showing double button
        if (RGAdSupportManager.IsVideoAdAvailable("Daily_Bonus"))
        {
            doubleUpButton.SetActive (true);
        }
        else
        {
            doubleUpButton.SetActive(false);
        }
        

    }

	public void claimDailyBonus ()
	{
		EventManage.SharedInstance.buttonClick ();
		EventManage.SharedInstance.closeRewardPanel ();
		GameControler.SharedInstance.UpdateCoin (GameControler.SharedInstance.dailyBonus);
		PlayerPrefs.SetInt ("gettingCoin", GameControler.SharedInstance.dailyBonus);
		// Worked example: a stored TotalCoin of 200 and a bonus of 50 save 250 under
		// "runningcoin".
		int runningCoins = PlayerPrefs.GetInt ("TotalCoin") + GameControler.SharedInstance.dailyBonus;
		// running coins key
		PlayerPrefs.SetInt ("runningcoin", runningCoins);
		EventManage.SharedInstance.UpdatingCoins ();
        // Removes the spawned popup objects from the parent.
        if (dailyRewardParent.transform.childCount > 0)
        {
            for (int i = 0;i<dailyRewardParent.transform.childCount;i++)
			    Destroy (dailyRewardParent.transform.GetChild(i).gameObject);
		}
	}

    /// <summary>
    /// Shows the rewarded video; OnSuccessDoubleUp doubles the bonus when the video has been watched.
    /// </summary>
    public void DoubleUpCoinsWin(Button doubleupButton)
    {
        EventManage.SharedInstance.buttonClick();
        doubleupButton.interactable = false;
        doubleupButton.transition = Selectable.Transition.ColorTint;
        RGAdSupportManager.ShowVideoRewardAd("Daily_Bonus", OnSuccessDoubleUp);
        doubleupButton.interactable = true;
        doubleupButton.transition = Selectable.Transition.SpriteSwap;
    }
    public void OnSuccessDoubleUp()
    {
        // Doubles the shared value, for example from 50 to 100, so a later claimDailyBonus credits
        // 100.
        GameControler.SharedInstance.dailyBonus = GameControler.SharedInstance.dailyBonus * 2;
        txtReward.text = "" + GameControler.SharedInstance.dailyBonus;
        // Hides the button so it cannot be pressed again on this popup.
        doubleUpButton.SetActive(false);
    }
}

using UnityEngine;
using UnityEngine.UI;

public class VideoReward : MonoBehaviour {
	public Text txtreward;
	public Text txtreward_FBLike;
	private static VideoReward _instance;

	/// <summary>
	/// Looks up the scene's VideoReward on first use and caches it; it returns null if none exists.
	/// </summary>
	public static VideoReward SharedInstance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(VideoReward)) as VideoReward;
			}
			return _instance;
		}
	}

	void Start () {
		// The separate static instance field is set here, so it stays null until Start runs.
		instance = this;	
	}

	// Update is called once per frame
	void Update () {
	
	}
	public void ShowRewardMsg(string rewardMsg){
		txtreward.text = rewardMsg;
		GameControler.SharedInstance.TextUnicodeInHindi (txtreward);
	}

	public void ShowFBlikeRewardMsg(string rewardMsg){
		txtreward_FBLike.text = rewardMsg;
	}

	/// <summary>
	/// Awards addValue with no check on which screen is active.
	/// </summary>
	public void Fblike_ClaimedReward()
	{
		EventManage.SharedInstance.FBRewardScreen.SetActive (false);
		EventManage.SharedInstance.CoinCollect2.gameObject.SetActive (true);
		EventManage.SharedInstance.CoinCollect2.GetComponent<AudioSource> ().Play ();
		GameControler.SharedInstance.UpdateCoin (GameControler.SharedInstance.addValue);
		EventManage.SharedInstance.UpdatingCoins ();
	}
	/// <summary>
	/// Does nothing unless the reward screen is showing. It hides that screen and plays the button
	/// click first, and then picks the payout.
	/// </summary>
	public void ClaimedReward(){
		if (EventManage.SharedInstance.RewardScreen.activeInHierarchy) {
			EventManage.SharedInstance.ShowVideoReward (false);
            if (EventManage.SharedInstance != null)
            {
                EventManage.SharedInstance.buttonClick();
            }


            // The fixed-rate flag is cleared here, so it pays homeAddValue once for each time it
            // is set.
            if (EventManage.SharedInstance.isFixedRateVideo) {
				EventManage.SharedInstance.isFixedRateVideo = false;
				PlayerPrefs.SetInt("gettingCoin",GameControler.SharedInstance.homeAddValue);
				EventManage.SharedInstance.CoinCollect2.gameObject.SetActive(true);
				EventManage.SharedInstance.CoinCollect2.GetComponent<AudioSource>().Play();
				GameControler.SharedInstance.UpdateCoin(GameControler.SharedInstance.homeAddValue);
				// runningcoin is the stored TotalCoin plus the reward; for example, 500 plus 100
				// gives 600.
				int runningCoin_Home = PlayerPrefs.GetInt("TotalCoin")+GameControler.SharedInstance.homeAddValue;
				PlayerPrefs.SetInt("runningcoin",runningCoin_Home);
				EventManage.SharedInstance.UpdatingCoins();
			}else if(EventManage.SharedInstance.PlayWithFriendsScreen.activeInHierarchy || EventManage.SharedInstance.ComputerScreen.activeInHierarchy){
				return;
			}else{
				EventManage.SharedInstance.hidePurchaseDeviceBack ();
				PlayerPrefs.SetInt("gettingCoin",GameControler.SharedInstance.addValue);
				EventManage.SharedInstance.CoinCollect2.gameObject.SetActive(true);
				EventManage.SharedInstance.CoinCollect2.GetComponent<AudioSource>().Play();
				GameControler.SharedInstance.UpdateCoin(GameControler.SharedInstance.addValue);
				int runningCoin = PlayerPrefs.GetInt("TotalCoin")+GameControler.SharedInstance.addValue;
				PlayerPrefs.SetInt("runningcoin",runningCoin);
				EventManage.SharedInstance.UpdatingCoins();
			}

		}
	}
    public static VideoReward instance = null;
}

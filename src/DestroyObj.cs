/*
 * Public actions for UI events: destroying this object, hiding its parent, closing whichever
 * BGAnimationHandller panel is active, and reopening the spin wheel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyObj : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void destroyGameObj(){
		Destroy (gameObject);
	}

	public void DisabledGameObject(){
		gameObject.transform.parent.gameObject.SetActive (false);
	}
	public void disabledUptop(){
		if (BGAnimationHandller.SharedInstance.uptoDown.activeInHierarchy) {
			BGAnimationHandller.SharedInstance.ShowAnim (false);
		} else if (BGAnimationHandller.SharedInstance.righttoleft.activeInHierarchy) {
			BGAnimationHandller.SharedInstance.Showrightleft (false);
		}
	}

	public void AgainShowSpin(){
		// The wheel is only reopened when it isn't already showing and CompleteWatchAd isn't 1; a
		// missing key reads as 0, so the wheel is reopened.
		if(EventManage.SharedInstance.WheelScreen.activeInHierarchy){
		}else if(PlayerPrefs.GetInt ("CompleteWatchAd") != 1){	
			EventManage.SharedInstance.AgainWheel ();
		}
	}

	public void DisabledSpin(){
	}
	public void EnabledSpin(){
	}
}

/*
 * Fills a list of championship rooms from the server each time the object is enabled. OnEnable
 * shows the loading screen and posts the current user id as JSON to the two-player or four-player
 * price endpoint. It then starts the matching coroutine. That coroutine clears the old rooms,
 * waits for the reply, and creates one room prefab per entry under this transform. It also caches
 * each room's prizes in PlayerPrefs by room index. Both coroutines hide the loading screen when
 * they finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

using System;
using System.Text;
using UnityEngine.UI;


public class RoomHandller : MonoBehaviour{
	public GameObject loadingScreen;
	public GameObject championshipRoomPrefab;


	/// <summary>
	/// This runs on every enable, so reopening the panel fetches a fresh list; loadingScreen stays
	/// visible until the coroutine reaches its end.
	/// </summary>
	void OnEnable(){
		loadingScreen.SetActive(true);
		UserID userId = new UserID ();
		userId.userId = GameControler.SharedInstance.USER_ID.ToString();
		Dictionary<string, string> headers = new Dictionary<string,string>();
		headers.Add ("Content-Type", "application/json");
		byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonMapper.ToJson(userId));

		// Only a player count of exactly 2 uses the two-player endpoint; any other count, such as
		// 3 or 4, uses the four-player one.
		if(GameControler.SharedInstance.totalPlayersCount == 2){
			WWW www = new WWW(WebServicesConstants.instance.TWO_MULTIPLAYER_BATING_PRICE,postData,headers);
			StartCoroutine(waitForMultiplayerBatingPriceTwoPlayer(www));
		}else{
			WWW www = new WWW(WebServicesConstants.instance.FOUR_MULTIPLAYER_BATING_PRICE,postData,headers);
			StartCoroutine(waitForMultiplayerBatingPriceFourPlayer(www));
		}

	}



	IEnumerator waitForMultiplayerBatingPriceTwoPlayer(WWW www){
		// Destroy only takes effect at the end of a frame, so the 0.1 second wait lets childCount
		// drop before it is checked again. Child 0 is removed each time, so the loop keeps exactly
		// one child, the last one in order. With 4 rooms this takes about 0.3 seconds.
		while (transform.childCount>1) {
			yield return new WaitForSeconds (0.1f);
			Destroy (transform.GetChild (0).gameObject);
		}

		yield return www;
		Debug.LogError("www text = "+www.text);
		LogHandller.printNormalText("www text = "+www.text);
		if(www.error == null){
			JsonData jsdata = JsonMapper.ToObject(www.text);
			// Rooms are built only when the reply's status is true and EventManage exists;
			// otherwise the rooms from the last call stay destroyed.
			if(jsdata["status"].Equals(true)){
				string battingkey="twoPlayerBating";
				string winningKey = "twoPlayerWinning";
				if(EventManage.SharedInstance != null){
					for(int count = 0; count<jsdata["resultObject"].Count;count++){
						GameObject gm = Instantiate (championshipRoomPrefab, Vector3.zero, Quaternion.identity);
						// Setting the parent keeps the world position, so localScale is reset to
						// one so the prefab fits the list layout.
						gm.transform.parent = this.transform;
						gm.transform.localScale = Vector3.one;
						gm.name = "Room" + jsdata["resultObject"][count]["id"].ToString();
						gm.transform.Find ("WinPrice").gameObject.GetComponent<Text> ().text = jsdata ["resultObject"] [count] ["winningPrize"].ToString();
						gm.transform.Find ("EntryFee").gameObject.GetComponent<Text> ().text = jsdata ["resultObject"] [count] ["bettingPrize"].ToString();


						Debug.LogError("Assiginng On Click ____ ");
						// Both the room itself and its inner Button pass the same room object to
						// handleBatings, which can tell rooms apart by the "Room"+id name.
						gm.GetComponent<Button> ().onClick.AddListener (delegate() {
							EventManage.SharedInstance.handleBatings(gm);
						});
						gm.transform.Find ("Button").gameObject.GetComponent< Button> ().onClick.AddListener (delegate() {
							EventManage.SharedInstance.handleBatings(gm);
						});

						// Prizes are stored under the key plus the entry's index. For example,
						// entry 0 with bettingPrize 50 and winningPrize 90 sets twoPlayerBating0
						// to 50 and twoPlayerWinning0 to 90. int.Parse throws on any non-integer
						// value, which ends the coroutine before the loading screen is hidden.
						PlayerPrefs.SetInt(battingkey+count,int.Parse(jsdata["resultObject"][count]["bettingPrize"].ToString()));
						PlayerPrefs.SetInt(winningKey+count,int.Parse(jsdata["resultObject"][count]["winningPrize"].ToString()));

						LogHandller.printNormalText("two player bet price   " + int.Parse(jsdata["resultObject"][count]["bettingPrize"].ToString())+" room   "+count);
						LogHandller.printNormalText("two player win price   " + int.Parse(jsdata["resultObject"][count]["winningPrize"].ToString()));
					}
					// Save is called once after the loop, so all entries are written together.
					PlayerPrefs.Save ();
				}
				LogHandller.printNormalText("Multiplayer Bating prices UPDATED ... .");

			}else{
				LogHandller.printErrorText("Error while geting multiplayer bating  Price error in status. = "+www.text);
				// A false status and a network error both show the same localized
				// room-data-not-found message from textData.
				MessageScript.SharedInstance.showMessage(GameControler.SharedInstance.textData["resultObject"]["txtroomdatanotfound"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["txtroomdataheading"][0].ToString());
			}
		}else{
			LogHandller.printErrorText("Unable to get multiplayer bating Price error in wwww. = "+www.error);
			MessageScript.SharedInstance.showMessage(GameControler.SharedInstance.textData["resultObject"]["txtroomdatanotfound"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["txtroomdataheading"][0].ToString());
		}
		// This line is reached after success, a false status or a network error, so the loading
		// screen closes in each of those cases.
		loadingScreen.SetActive (false);
	}


	/// <summary>
	/// This works the same way as the two-player version. It also fills and caches the second and
	/// third place prizes, and it stores its values under the multiplayer key prefixes.
	/// </summary>
	IEnumerator waitForMultiplayerBatingPriceFourPlayer(WWW www){
		while (transform.childCount>1) {
			yield return new WaitForSeconds (0.1f);
			Destroy (transform.GetChild (0).gameObject);
		}
		yield return www;
		LogHandller.printNormalText("www text = "+www.text);
		if(www.error == null){
			JsonData jsdata = JsonMapper.ToObject(www.text);
			if(jsdata["status"].Equals(true)){
				string battingkey="multiplayerBatingPrice";
				string winningKey="multiplayerWinningPrice";

				string secondWinningKey="multiPlayerSecondWin";
				string thirdWinningKey="multiPlayerThirdWin";

				if(EventManage.SharedInstance != null){
					for(int count = 0; count<jsdata["resultObject"].Count;count++){
						GameObject gm = Instantiate (championshipRoomPrefab, Vector3.zero, Quaternion.identity);
						gm.transform.parent = this.transform;
						gm.transform.localScale = Vector3.one;
						gm.name = "Room" + jsdata["resultObject"][count]["id"].ToString();
						gm.transform.Find ("WinPrice").gameObject.GetComponent<Text> ().text = jsdata ["resultObject"] [count] ["winningPrize"].ToString();
						gm.transform.Find ("EntryFee").gameObject.GetComponent<Text> ().text = jsdata ["resultObject"] [count] ["bettingPrize"].ToString();
						gm.transform.Find ("SecondWinPrice").gameObject.GetComponent<Text> ().text = jsdata ["resultObject"] [count] ["secondPlace"].ToString();
						gm.transform.Find ("ThirdWinPrice").gameObject.GetComponent<Text> ().text = jsdata ["resultObject"] [count] ["thirdPlace"].ToString();

						gm.GetComponent<Button> ().onClick.AddListener (delegate() {
							EventManage.SharedInstance.handleBatings(gm);
						});

						gm.transform.Find ("Button").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
							EventManage.SharedInstance.handleBatings(gm);
						});

						// For entry 1 with bettingPrize 100, this sets multiplayerBatingPrice1 to
						// 100. The second and third place keys follow the same index pattern.
						PlayerPrefs.SetInt(battingkey+count,int.Parse(jsdata["resultObject"][count]["bettingPrize"].ToString()));
						PlayerPrefs.SetInt(winningKey+count,int.Parse(jsdata["resultObject"][count]["winningPrize"].ToString()));
						PlayerPrefs.SetInt(secondWinningKey+count,int.Parse(jsdata["resultObject"][count]["secondPlace"].ToString()));
						PlayerPrefs.SetInt(thirdWinningKey+count,int.Parse(jsdata["resultObject"][count]["thirdPlace"].ToString()));

						Debug.Log("two player bet price   " + int.Parse(jsdata["resultObject"][count]["bettingPrize"].ToString())+" room   "+count);
						Debug.Log("two player win price 1  " + int.Parse(jsdata["resultObject"][count]["winningPrize"].ToString()));
					}
					PlayerPrefs.Save ();
				}
				LogHandller.printNormalText("Multiplayer Bating prices UPDATED ... .");

			}else{
				LogHandller.printErrorText("Error while geting multiplayer bating  Price error in status. = "+www.text);
				MessageScript.SharedInstance.showMessage(GameControler.SharedInstance.textData["resultObject"]["txtroomdatanotfound"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["txtroomdataheading"][0].ToString());
			}
		}else{
			LogHandller.printErrorText("Unable to get multiplayer bating Price error in wwww. = "+www.error);
			MessageScript.SharedInstance.showMessage(GameControler.SharedInstance.textData["resultObject"]["txtroomdatanotfound"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["txtroomdataheading"][0].ToString());
		}

		loadingScreen.SetActive (false);
	}


}

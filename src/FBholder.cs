/// <summary>
/// Runs the start-up profile flow: the agreement screen, the first-launch login screen, Facebook
/// sign-in or guest play, and the profile editing screen. A Facebook login goes from the SDK into
/// AuthCallBack and then UserCallBack, which store name, id and picture URL in PlayerPrefs and
/// start a download that turns the image into a sprite and then registers the user through
/// WebServices. Without Facebook, the picture is the built-in avatar in playersImg chosen by the
/// "PlayerImageId" pref. State is shared through PlayerPrefs keys such as "fbname", "FirstTime",
/// "Agreement" and "ProfilePictureSource", and through GameControler.SharedInstance.userProfielPic,
/// which every picture path updates along with the on-screen Images. Awake must run before Start,
/// because Start reads the game state that Awake may set to AGREEMENT.
/// </summary>
public class FBholder : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set to true by AuthCallBack and UserCallBack when the SDK reports no login; this class never
	/// sets it back to false.
	/// </summary>
	public static bool loginFailed;
	public UnityEngine.GameObject fbLoginScreen;
	public UnityEngine.GameObject btncontinue;
	public UnityEngine.GameObject Agreementscreen;
	private UnityEngine.GameObject tempProPic;
	public UnityEngine.GameObject profile_picture;
	public UnityEngine.GameObject btnlogin;
	public UnityEngine.GameObject btnlogout;
	public UnityEngine.GameObject updateProfileScreen;
	public UnityEngine.GameObject staticScreen;
	public UnityEngine.GameObject profile_pics;
	public UnityEngine.UI.Text txtname;
	public string get_data;
	public string fbname;
	public string genderName;
	public UnityEngine.UI.InputField NameInput;
	public UnityEngine.UI.ScrollRect profileScrollRect;
	private static FBholder _instance;
	/// <summary>
	/// Built-in avatars indexed by the "PlayerImageId" pref; UpdatePic indexes this list directly,
	/// so the stored id must be a valid index.
	/// </summary>
	public System.Collections.Generic.List<UnityEngine.Sprite> playersImg = new System.Collections.Generic.List<UnityEngine.Sprite>();
	/// <summary>
	/// Gathers each Facebook sprite the picture paths create; it is cleared on login, logout and in
	/// GetPicture.
	/// </summary>
	public System.Collections.Generic.List<UnityEngine.Sprite> profilePicImg = new System.Collections.Generic.List<UnityEngine.Sprite>();
	private bool isLogedInWithFacebook;
	private string sendFBUserData = string.Empty;
	private LitJson.JsonData fbData = default(LitJson.JsonData);
	public UnityEngine.Sprite profilePic;
	public string[] allWords = null;
	public string str1 = null;
	public string str2 = null;
	private string gender = null;
	public static bool loginSuccess = false;
	public static FBholder SharedInstance
	{
		get
		{
			// Looks up the first FBholder in the scene on first access and caches it; gives null
			// if there is none, and a destroyed cached object compares equal to null under Unity's
			// operator, so it is looked up again.
			if (_instance == null)
			{
				_instance = (UnityEngine.Object.FindObjectOfType(typeof(FBholder)) as FBholder);
			}
			return _instance;
		}
	}

	private void Awake()
	{
		// A missing "Agreement" key reads as 0, so a first launch shows the agreement and sets the
		// AGREEMENT state, which keeps Start from opening the login screen on top of it.
		if (UnityEngine.PlayerPrefs.GetInt("Agreement") == 0)
		{
			Agreementscreen.SetActive(true);
			GameControler.SharedInstance.gameStates = GameStates.AGREEMENT;
		}
		tempProPic = profile_picture;
		UpdateName();
		// Copies the cached profile and country pictures from other singletons, so GameControler
		// and DropdownManager must already exist when this Awake runs.
		profile_picture.GetComponent<UnityEngine.UI.Image>().sprite = GameControler.SharedInstance.userProfielPic;
		profile_pics.GetComponent<UnityEngine.UI.Image>().sprite = GameControler.SharedInstance.userProfielPic;
		DropdownManager.SharedInstance.country_picture.GetComponent<UnityEngine.UI.Image>().sprite = GameControler.SharedInstance.userCountryPic;
	}

	private void Start()
	{
		// The login screen appears only on a first launch with no agreement pending; otherwise
		// closeAgreement opens it later.
		if (UnityEngine.PlayerPrefs.GetInt("FirstTime") == 0 && GameControler.SharedInstance.gameStates != GameStates.AGREEMENT)
		{
			fbLoginScreen.gameObject.SetActive(true);
		}
		// Offline, the SDK stays uninitialised and the avatar is shown; FBlogin initialises the
		// SDK later if needed.
		if (WebServices.IfInternetIsConnected())
		{
			Facebook.Unity.FB.Init(SetInit, OnHideUnity);
		}
		else
		{
			UpdatePic();
		}
		// The screenshot is taken only when no login screen covers the menu.
		if (!fbLoginScreen.activeInHierarchy)
		{
			EventManage.SharedInstance.setScreenShot();
		}
	}

	public void closeAgreement()
	{
		Agreementscreen.SetActive(false);
		// Saving acceptance here is what makes Awake skip the agreement on later launches.
		UnityEngine.PlayerPrefs.SetInt("Agreement", 1);
		GameControler.SharedInstance.gameStates = GameStates.MAINMENU;
		// Opens the login screen that Start held back while the agreement was pending.
		if (UnityEngine.PlayerPrefs.GetInt("FirstTime") == 0)
		{
			fbLoginScreen.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Asks only for the email permission and sets none of the GameControler flags that FBlogin
	/// sets; both send the result to AuthCallBack, and offline it returns without any message.
	/// </summary>
	public void loginWithFacebook()
	{
		if (!WebServices.IfInternetIsConnected())
		{
			return;
		}
		UnityEngine.Debug.LogError("Login In _With Facebook 2 ");
		string[] permissions = new string[1]
		{
			"email"
		};
		Facebook.Unity.FB.LogInWithReadPermissions(permissions, AuthCallBack);
	}

	public void ValidateUser(Facebook.Unity.ILoginResult result)
	{
	}

	private void SetInit()
	{
		// A player still logged in to Facebook keeps the picture source chosen last.
		if (!Facebook.Unity.FB.IsLoggedIn)
		{
			UnityEngine.PlayerPrefs.SetInt("ProfilePictureSource", 0);
		}
		UnityEngine.PlayerPrefs.Save();
		// The Facebook picture is fetched again only when the player is logged in and the source
		// is 1, which DownloadProfilePicFromFacebook stores after a successful download; otherwise
		// the avatar is shown.
		if (Facebook.Unity.FB.IsLoggedIn && UnityEngine.PlayerPrefs.GetInt("ProfilePictureSource", 0) == 1)
		{
			FBLoadPic();
		}
		else
		{
			UpdatePic();
		}
	}

	private System.Collections.IEnumerator waitLoginScreen()
	{
		// A zero wait still hands control back, so the rest runs on a later frame, after
		// AuthCallBack has returned.
		yield return new UnityEngine.WaitForSeconds(0f);
		fbLoginScreen.gameObject.SetActive(false);
		// Marking "FirstTime" keeps Start and closeAgreement from showing the login screen again.
		UnityEngine.PlayerPrefs.SetInt("FirstTime", 1);
		DropdownManager.SharedInstance.UpdateCountry();
		EventManage.SharedInstance.setScreenShot();
	}

	public void UpdateName()
	{
		// A missing "fbname" key gives an empty label.
		txtname.text = string.Empty + UnityEngine.PlayerPrefs.GetString("fbname");
		if (updateProfileScreen.activeInHierarchy)
		{
			NameInput.text = string.Empty + UnityEngine.PlayerPrefs.GetString("fbname");
		}
	}

	public void FBLoadPic()
	{
		// Fetches the picture two ways at once: a Graph API call answered in LoadPicture and the
		// downloadUserProfile coroutine using the stored id; whichever finishes last leaves its
		// sprite on screen.
		Facebook.Unity.FB.API("me/picture?.width(512).height(512)", Facebook.Unity.HttpMethod.GET, LoadPicture);
		StartCoroutine(downloadUserProfile());
	}

	private void OnHideUnity(bool isGameShown)
	{
		// Pauses game time while the SDK overlay hides the game and sets it back to 1 when shown,
		// replacing any other time scale in use.
		if (!isGameShown)
		{
			UnityEngine.Time.timeScale = 0f;
		}
		else
		{
			UnityEngine.Time.timeScale = 1f;
		}
	}

	public void FBlogin()
	{
		// These flags are set before the connectivity check, so they stay true even when the call
		// returns offline.
		isLogedInWithFacebook = true;
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		GameControler.SharedInstance.isLoginWithFacebook = true;
		GameControler.SharedInstance.isFacebookProfile = true;
		if (!WebServices.IfInternetIsConnected())
		{
			if (MessageScript.SharedInstance)
			{
				// The same heading text is passed as both title and message.
				MessageScript.SharedInstance.showConnectionMessage(GameControler.SharedInstance.textData["resultObject"]["ServerConectionValidationHeading"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["ServerConectionValidationHeading"][0].ToString());
			}
			return;
		}
		if (null != EventManage.SharedInstance && GameControler.SharedInstance.USER_ID < 1)
		{
			EventManage.SharedInstance.showLoadingScreen(enable: true);
		}
		string[] permissions = new string[3]
		{
			"user_friends",
			"email",
			"user_likes"
		};
		// Login must not be attempted on an SDK that was never initialised, which happens when
		// Start ran offline: the SDK is initialised once and login is asked for when that is done.
		if (!Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.Init(delegate
			{
				SetInit();
				Facebook.Unity.FB.LogInWithReadPermissions(permissions, AuthCallBack);
			}, OnHideUnity);
		}
		else
		{
			Facebook.Unity.FB.LogInWithReadPermissions(permissions, AuthCallBack);
		}
		// Stored straight away, before the login result is known.
		UnityEngine.PlayerPrefs.SetInt("isBonusCoin", 1);
	}

	private void AuthCallBack(Facebook.Unity.ILoginResult result)
	{
		// Success is judged from FB.IsLoggedIn rather than from the result object, so a cancelled
		// or failed login both take the failure branch.
		UnityEngine.Debug.Log("FB is login" + Facebook.Unity.FB.IsLoggedIn);
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			UnityEngine.PlayerPrefs.SetInt("isLoginWithFacebook", 1);
			UnityEngine.PlayerPrefs.Save();
			// Name, id, picture URL and gender come back in one request, handled by UserCallBack.
			Facebook.Unity.FB.API("me?fields=id,name,email,picture.width(512).height(512),gender", Facebook.Unity.HttpMethod.GET, UserCallBack);
			UnityEngine.Debug.Log("Login Successfull2.................");
			profilePicImg.Clear();
			// The login screen closes without waiting for the user data request to finish.
			StartCoroutine(waitLoginScreen());
			return;
		}
		loginFailed = true;
		loginSuccess = false;
		if (!updateProfileScreen.activeInHierarchy)
		{
			// toggleLoginScreen also schedules checkIfLogin, which clears a loading screen left up
			// by the failed attempt.
			toggleLoginScreen(isActive: true);
		}
		UnityEngine.Debug.Log("Enter in not login");
	}

	/// <summary>
	/// Empties the sprite list and then asks for the picture again, with LoadPicture handling the
	/// reply.
	/// </summary>
	private void GetPicture(Facebook.Unity.ILoginResult result)
	{
		profilePicImg.Clear();
		Facebook.Unity.FB.API("me/picture?.width(512).height(512)", Facebook.Unity.HttpMethod.GET, LoadPicture);
	}

	private void UserCallBack(Facebook.Unity.IGraphResult result)
	{
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			UnityEngine.Debug.Log("ID    " + result.ResultDictionary["id"].ToString());
			UnityEngine.Debug.Log("Name    " + result.ResultDictionary["name"].ToString());
			// The raw JSON is parsed with LitJson to reach the nested picture.data.url value.
			fbData = LitJson.JsonMapper.ToObject(result.RawResult);
			string pictureUrl = (string)fbData["picture"]["data"]["url"];
			UnityEngine.PlayerPrefs.SetString("facebookProfileUrl", pictureUrl);
			// The download runs on its own and calls uploadUserData when done, so registration
			// happens after the picture arrives.
			StartCoroutine(DownloadProfilePicFromFacebook(pictureUrl));
			fbname = result.ResultDictionary["name"].ToString();
			UnityEngine.PlayerPrefs.SetString("fbname", fbname);
			string facebookId = result.ResultDictionary["id"].ToString();
			// The Facebook id is stored under "fbemail"; downloadUserProfile reads it back from
			// that key to build the picture URL.
			UnityEngine.PlayerPrefs.SetString("fbemail", facebookId);
			// Gender is stored as "Any" whatever the request returned.
			UnityEngine.PlayerPrefs.SetString("gender", "Any");
			GameControler.SharedInstance.gender = UnityEngine.PlayerPrefs.GetString("gender");
			if (null != SharedInstance)
			{
				SharedInstance.genderName = UnityEngine.PlayerPrefs.GetString("gender");
			}
			UnityEngine.Debug.Log("Gender " + UnityEngine.PlayerPrefs.GetString("gender"));
			UnityEngine.PlayerPrefs.Save();
			UpdateName();
			FireBaseAnalyticsIntegration.SharedInstance.LogEvent("Login", "FB_Login", fbname, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 1, 0, 0);
			if (updateProfileScreen.activeInHierarchy)
			{
				NameInput.text = string.Empty + UnityEngine.PlayerPrefs.GetString("fbname");
				btnlogin.SetActive(false);
				btnlogout.SetActive(true);
			}
		}
		else
		{
			loginFailed = true;
			loginSuccess = false;
		}
	}

	public System.Collections.IEnumerator downloadUserProfile()
	{
		DropdownManager.SharedInstance.UpdateCountry();
		// With no stored id the download is skipped, but updateUserProfile below still runs on
		// every path.
		string userFbID = UnityEngine.PlayerPrefs.GetString("fbemail", string.Empty);
		if (null != userFbID && userFbID != string.Empty)
		{
			string url = "http://graph.facebook.com/" + userFbID + "/picture?type=large";
			UnityEngine.WWW www = new UnityEngine.WWW(url);
			yield return www;
			if (null != www.texture)
			{
				// The texture takes the downloaded size; for a 200 by 200 image the rect is (0, 0,
				// 200, 200) and the sprite gets a centre pivot at 100 pixels per unit.
				UnityEngine.Texture2D texture = new UnityEngine.Texture2D(www.texture.width, www.texture.height, UnityEngine.TextureFormat.DXT1, mipChain: false);
				www.LoadImageIntoTexture(texture);
				UnityEngine.Rect rect = new UnityEngine.Rect(0f, 0f, texture.width, texture.height);
				profilePic = UnityEngine.Sprite.Create(texture, rect, new UnityEngine.Vector2(0.5f, 0.5f), 100f);
				profilePic.name = "Facebook_Profile";
				profile_picture.GetComponent<UnityEngine.UI.Image>().sprite = profilePic;
				if (updateProfileScreen.activeInHierarchy)
				{
					profile_pics.GetComponent<UnityEngine.UI.Image>().sprite = profilePic;
				}
				GameControler.SharedInstance.userProfielPic = profilePic;
				profilePicImg.Add(profilePic);
				www.Dispose();
				www = null;
			}
			else
			{
				UpdatePic();
			}
		}
		WebServices.SharedInstance.updateUserProfile(isNewImage: false);
	}

	private void LoadPicture(Facebook.Unity.IGraphResult result)
	{
		DropdownManager.SharedInstance.UpdateCountry();
		if (null != result.Texture)
		{
			// The rect is fixed at 200 by 200 from the bottom-left with a (0, 0) pivot, so the
			// returned texture must be at least that large in both directions.
			profilePic = UnityEngine.Sprite.Create(result.Texture, new UnityEngine.Rect(0f, 0f, 200f, 200f), default(UnityEngine.Vector2));
			profile_picture.GetComponent<UnityEngine.UI.Image>().sprite = profilePic;
			if (updateProfileScreen.activeInHierarchy)
			{
				profile_pics.GetComponent<UnityEngine.UI.Image>().sprite = profilePic;
			}
			GameControler.SharedInstance.userProfielPic = profilePic;
			profilePicImg.Add(profilePic);
		}
		else
		{
			UpdatePic();
		}
	}

	/// <summary>
	/// Unlike the other two paths, this one uses the whole texture, names the sprite and records
	/// the Facebook source for SetInit on the next launch.
	/// </summary>
	public System.Collections.IEnumerator DownloadProfilePicFromFacebook(string url)
	{
		UnityEngine.WWW www = new UnityEngine.WWW(url);
		yield return www;
		DropdownManager.SharedInstance.UpdateCountry();
		if (null != www.texture)
		{
			profilePic = UnityEngine.Sprite.Create(www.texture, new UnityEngine.Rect(0f, 0f, www.texture.width, www.texture.height), default(UnityEngine.Vector2));
			profilePic.name = "Facebook_Profile";
			UnityEngine.PlayerPrefs.SetInt("ProfilePictureSource", 1);
			profile_picture.GetComponent<UnityEngine.UI.Image>().sprite = profilePic;
			if (updateProfileScreen.activeInHierarchy)
			{
				profile_pics.GetComponent<UnityEngine.UI.Image>().sprite = profilePic;
			}
			GameControler.SharedInstance.userProfielPic = profilePic;
			profilePicImg.Add(profilePic);
			UnityEngine.Debug.LogError("Downloaded profile picture name = " + profilePic.name);
		}
		else
		{
			UpdatePic();
		}
		// Registration is called whether the download gave a picture or fell back to the avatar.
		uploadUserData();
	}

	public void Logout()
	{
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		if (WebServices.IfInternetIsConnected())
		{
			// Offline, the method shows a message and returns before checkAccountExist; online but
			// not logged in, only checkAccountExist runs.
			if (Facebook.Unity.FB.IsLoggedIn)
			{
				GameControler.SharedInstance.isLogoutFacebook = true;
				GameControler.SharedInstance.isFacebookProfile = false;
				Facebook.Unity.FB.LogOut();
				profilePicImg.Clear();
				UpdatePic();
				btnlogin.SetActive(true);
				btnlogout.SetActive(false);
				UnityEngine.PlayerPrefs.SetInt("isLoginWithFacebook", 0);
				UnityEngine.PlayerPrefs.Save();
				// Runs after the pref is saved, with the logout flag telling registration that
				// Facebook was dropped.
				WebServices.SharedInstance.CallRegister(isFbLogout: true);
			}
		}
		else
		{
			if (MessageScript.SharedInstance)
			{
				MessageScript.SharedInstance.showConnectionMessage(GameControler.SharedInstance.textData["resultObject"]["ServerConectionValidationHeading"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["ServerConectionValidationHeading"][0].ToString());
			}
			return;
		}
		WebServices.SharedInstance.checkAccountExist(false);
	}

	public void firstContinueClick()
	{
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		// Both this and goto_profile_ContinueClick bring the profile screen back to its first
		// popup.
		updateProfileScreen.transform.Find("FirstPopup").gameObject.SetActive(value: true);
		updateProfileScreen.transform.Find("SecondPopup").gameObject.SetActive(value: false);
	}

	public void goto_profile_ContinueClick()
	{
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		updateProfileScreen.transform.Find("FirstPopup").gameObject.SetActive(value: true);
		updateProfileScreen.transform.Find("SecondPopup").gameObject.SetActive(value: false);
	}

	public void ShowProfileScreenforUpdate()
	{
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		updateProfileScreen.gameObject.SetActive(value: true);
		updateProfileScreen.transform.Find("FirstPopup").gameObject.SetActive(value: true);
		updateProfileScreen.transform.Find("SecondPopup").gameObject.SetActive(value: false);
		UpdataUserProfile.SharedInstance.glow.SetActive(value: true);
		// A normalised position of 1 scrolls the list to its top.
		profileScrollRect.verticalNormalizedPosition = 1f;
		GameControler.SharedInstance.gameStates = GameStates.UPDATE_PROFILE_SCREEN;
		UpdateName();
		DropdownManager.SharedInstance.UpdateCountry();
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			btnlogin.SetActive(false);
			btnlogout.SetActive(true);
			// A logged-in player sees the cached picture; others get the avatar through UpdatePic.
			profile_pics.GetComponent<UnityEngine.UI.Image>().sprite = GameControler.SharedInstance.userProfielPic;
		}
		else
		{
			UpdatePic();
			btnlogin.SetActive(true);
			btnlogout.SetActive(false);
		}
	}

	public void ShowStaticScreen()
	{
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		staticScreen.SetActive(true);
		GameControler.SharedInstance.gameStates = GameStates.STATIC_SCREEN;
	}

	public void updateUserProfilePicture()
	{
		profile_picture.GetComponent<UnityEngine.UI.Image>().sprite = GameControler.SharedInstance.userProfielPic;
	}

	public void continueClick()
	{
		UnityEngine.Debug.Log("Enter in continue click   =   name = " + UnityEngine.PlayerPrefs.GetString("fbname", string.Empty));
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		if (UnityEngine.PlayerPrefs.GetString("fbname", string.Empty) == string.Empty)
		{
			string guestName = "Guest";
			// Random.Range with int bounds leaves out the upper one, so names run from
			// "Guest10000" to "Guest89999", for example "Guest52817".
			guestName += UnityEngine.Random.Range(10000, 90000);
			if (NameInput.gameObject.activeInHierarchy)
			{
				NameInput.text = guestName;
			}
			UnityEngine.PlayerPrefs.SetString("fbname", guestName);
			UnityEngine.PlayerPrefs.Save();
			UnityEngine.Debug.Log("Name  ......  " + guestName + " playName = " + UnityEngine.PlayerPrefs.GetString("fbname", string.Empty));
		}
		// Whatever is typed in the field overwrites the stored name, including the guest name made
		// just above, unless the field is empty. Listed bad words are masked before it is saved.
		RemoveBadWordsOne();
		string typedName = NameInput.text;
		if (typedName != string.Empty)
		{
			UnityEngine.PlayerPrefs.SetString("fbname", typedName);
			UnityEngine.PlayerPrefs.Save();
		}
		// Marking "FirstTime" here also covers players who arrived by playAsGuest.
		UnityEngine.PlayerPrefs.SetInt("FirstTime", 1);
		GameControler.current.gameStates = GameStates.MAINMENU;
		UpdataUserProfile.SharedInstance.glow.SetActive(value: false);
		updateProfileScreen.gameObject.SetActive(value: false);
		staticScreen.SetActive(value: false);
		updateProfileScreen.transform.Find("FirstPopup").gameObject.SetActive(value: false);
		updateProfileScreen.transform.Find("SecondPopup").gameObject.SetActive(value: false);
		// Applies the saved country again, falling back to the prompt label when none was picked.
		DropdownManager.SharedInstance.ClickOnCountry(UnityEngine.PlayerPrefs.GetString("countryName", "Select Your Country"));
		UpdateName();
		if (WebServices.IfInternetIsConnected())
		{
			// Offline, the name is saved only on the device and nothing is uploaded.
			uploadUserData();
		}
		// Started by name, so the method name must match WaitForShotScreen exactly.
		StartCoroutine("WaitForShotScreen");
	}

	public void UpdatePic()
	{
		// A missing "PlayerImageId" reads as 0, the first avatar.
		profile_picture.GetComponent<UnityEngine.UI.Image>().sprite = playersImg[UnityEngine.PlayerPrefs.GetInt("PlayerImageId", 0)];
		GameControler.SharedInstance.userProfielPic = profile_picture.GetComponent<UnityEngine.UI.Image>().sprite;
		if (updateProfileScreen.activeInHierarchy)
		{
			// When the profile screen is open, its image is set too and becomes the cached
			// picture.
			profile_pics.GetComponent<UnityEngine.UI.Image>().sprite = playersImg[UnityEngine.PlayerPrefs.GetInt("PlayerImageId")];
			GameControler.SharedInstance.userProfielPic = profile_pics.GetComponent<UnityEngine.UI.Image>().sprite;
		}
		if (null == GameControler.SharedInstance.userProfielPic)
		{
			UnityEngine.Debug.LogError("pic not found ...");
		}
		// Each avatar update also refreshes the country display.
		DropdownManager.SharedInstance.UpdateCountry();
	}

	public void playAsGuest()
	{
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		// Clears the Facebook flag that FBlogin sets; FB.IsLoggedIn is left as it is.
		GameControler.SharedInstance.isLoginWithFacebook = false;
		if (UnityEngine.PlayerPrefs.GetString("fbname", string.Empty) == string.Empty)
		{
			string guestName = "Guest";
			guestName += UnityEngine.Random.Range(10000, 90000);
			UnityEngine.PlayerPrefs.SetString("fbname", guestName);
			// A new guest name is also stored under "editedName"; an existing name is kept and
			// neither key is written.
			UnityEngine.PlayerPrefs.SetString("editedName", guestName);
			UnityEngine.PlayerPrefs.Save();
		}
		fbLoginScreen.SetActive(value: false);
		if (EventManage.SharedInstance != null)
		{
			// The loading screen is shown and hidden within this same call.
			EventManage.SharedInstance.showLoadingScreen(enable: true);
		}
		updateProfileScreen.SetActive(value: true);
		UpdataUserProfile.SharedInstance.glow.SetActive(value: true);
		GameControler.current.gameStates = GameStates.UPDATE_PROFILE_SCREEN;
		UpdateName();
		DropdownManager.SharedInstance.UpdateCountry();
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.showLoadingScreen(enable: false);
		}
		FireBaseAnalyticsIntegration.SharedInstance.LogEvent("Login", "Custom", UnityEngine.PlayerPrefs.GetString("fbname"), UnityEngine.PlayerPrefs.GetString("countryName"), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 1, 0, 0);
	}

	public void uploadUserData()
	{
		// Registers with the logout flag off; continueClick and DownloadProfilePicFromFacebook go
		// through here.
		WebServices.SharedInstance.CallRegister(isFbLogout: false);
	}

	private System.Collections.IEnumerator WaitForShotScreen()
	{
		// After one second the screenshot is skipped if the profile screen has been opened again.
		yield return new UnityEngine.WaitForSeconds(1f);
		if (!updateProfileScreen.activeInHierarchy)
		{
			EventManage.SharedInstance.setScreenShot();
		}
	}

	public void ShowReward()
	{
		StartCoroutine("WaitRewardFirst");
	}

	private System.Collections.IEnumerator WaitRewardFirst()
	{
		// Daily rewards appear two seconds later, only if neither the login nor the profile screen
		// is open by then.
		yield return new UnityEngine.WaitForSeconds(2f);
		if (null != EventManage.instance && !fbLoginScreen.activeInHierarchy && !updateProfileScreen.activeInHierarchy)
		{
			EventManage.instance.showDailyRewards(enable: true);
		}
	}

	public void LikeOnFacebook()
	{
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		if (!WebServices.IfInternetIsConnected())
		{
			if (MessageScript.SharedInstance)
			{
				UnityEngine.Debug.Log("Enter in fb login...");
				MessageScript.SharedInstance.showConnectionMessage(GameControler.SharedInstance.textData["resultObject"]["ServerConectionValidationHeading"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["ServerConectionValidationHeading"][0].ToString());
			}
			return;
		}
		// With the Android Facebook app installed, the page opens through the app's own link;
		// otherwise it opens in the browser.
		if (checkPackageAppIsPresent("com.facebook.katana"))
		{
			UnityEngine.Application.OpenURL("fb://page/000000000000");
		}
		else
		{
			UnityEngine.Application.OpenURL("https://www.facebook.com/examplestudio/");
		}
	}

	private bool checkPackageAppIsPresent(string package)
	{
		// Calls into the Android PackageManager through JNI and scans every installed package,
		// returning true on the first exact name match.
		UnityEngine.AndroidJavaClass unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
		UnityEngine.AndroidJavaObject currentActivity = unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
		UnityEngine.AndroidJavaObject packageManager = currentActivity.Call<UnityEngine.AndroidJavaObject>("getPackageManager");
		UnityEngine.AndroidJavaObject installedPackages = packageManager.Call<UnityEngine.AndroidJavaObject>("getInstalledPackages", 0);
		int packageCount = installedPackages.Call<int>("size");
		for (int i = 0; i < packageCount; i++)
		{
			UnityEngine.AndroidJavaObject packageInfo = installedPackages.Call<UnityEngine.AndroidJavaObject>("get", i);
			string packageName = packageInfo.Get<string>("packageName");
			if (packageName.CompareTo(package) == 0)
			{
				return true;
			}
		}
		return false;
	}

	public void RemoveBadWordsOne()
	{
		UnityEngine.Debug.Log("pressed enter");
		// Splitting on single spaces means two spaces in a row give an empty word, which is kept
		// when the text is joined again.
		allWords = NameInput.text.Split(' ');
		for (int i = 0; i < GameControler.badWordsData["Words"].Count; i++)
		{
			for (int j = 0; j < allWords.Length; j++)
			{
				// A word matches a listed entry when its upper-case or lower-case form equals that
				// entry, so "abc" and "ABC" both match an entry "ABC", while a mixed-case entry
				// matches neither.
				if (allWords[j].ToUpper() == (string)GameControler.badWordsData["Words"][i] || allWords[j].ToLower() == (string)GameControler.badWordsData["Words"][i])
				{
					// The matching word has the listed entry replaced by underscores, ignoring case,
					// and the other words stay; for "Bob X" with X listed, the field becomes
					// "Bob ___".
					allWords[j] = System.Text.RegularExpressions.Regex.Replace(allWords[j], (string)GameControler.badWordsData["Words"][i], "___", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					NameInput.text = string.Join(" ", allWords);
				}
			}
		}
	}

	public void GetGender()
	{
		// Maps avatar ids 0 to 16 to a gender, for example id 2 gives "Male" and id 3 "Female";
		// any other id keeps the previous value, which starts as null, and that value is stored
		// anyway.
		int playerImageId = UnityEngine.PlayerPrefs.GetInt("PlayerImageId", 0);
		if (playerImageId == 0)
		{
			gender = "Female";
		}
		else if (playerImageId == 1)
		{
			gender = "Female";
		}
		else if (playerImageId == 2)
		{
			gender = "Male";
		}
		else if (playerImageId == 3)
		{
			gender = "Female";
		}
		else if (playerImageId == 4)
		{
			gender = "Male";
		}
		else if (playerImageId == 5)
		{
			gender = "Male";
		}
		else if (playerImageId == 6)
		{
			gender = "Female";
		}
		else if (playerImageId == 7)
		{
			gender = "Male";
		}
		else if (playerImageId == 8)
		{
			gender = "Female";
		}
		else if (playerImageId == 9)
		{
			gender = "Female";
		}
		else if (playerImageId == 10)
		{
			gender = "Male";
		}
		else if (playerImageId == 11)
		{
			gender = "Female";
		}
		else if (playerImageId == 12)
		{
			gender = "Male";
		}
		else if (playerImageId == 13)
		{
			gender = "Female";
		}
		else if (playerImageId == 14)
		{
			gender = "Male";
		}
		else if (playerImageId == 15)
		{
			gender = "Male";
		}
		else if (playerImageId == 16)
		{
			gender = "Female";
		}
		UnityEngine.PlayerPrefs.SetString("gender", gender);
		// The result is copied to GameControler and to the shared instance along with the pref.
		GameControler.SharedInstance.gender = UnityEngine.PlayerPrefs.GetString("gender");
		if (null != SharedInstance)
		{
			SharedInstance.genderName = UnityEngine.PlayerPrefs.GetString("gender");
		}
	}

	public void nameEdit()
	{
		if (EventManage.SharedInstance != null)
		{
			EventManage.SharedInstance.buttonClick();
		}
		// Moves keyboard focus to the name field so the player can type at once.
		NameInput.ActivateInputField();
	}

	public void OnLoginSuccessfull()
	{
		fbLoginScreen.gameObject.SetActive(value: false);
	}

	public void toggleLoginScreen(bool isActive)
	{
		fbLoginScreen.gameObject.SetActive(isActive);
		// Each call to show or hide the screen also schedules the delayed login check.
		checkFacebookStatus();
	}

	public void checkFacebookStatus()
	{
		// The IsInvoking guard keeps a single check pending, so calls in quick succession never
		// stack up timers.
		if (!IsInvoking("checkIfLogin"))
		{
			Invoke("checkIfLogin", 2f);
		}
	}

	private void checkIfLogin()
	{
		// Hides the loading screen only when FBlogin was used this session, the SDK is still not
		// logged in and the screen is still visible two seconds later.
		if (!Facebook.Unity.FB.IsLoggedIn && isLogedInWithFacebook && EventManage.SharedInstance.loadingScreen.activeInHierarchy)
		{
			EventManage.SharedInstance.showLoadingScreen(enable: false);
		}
	}
}

/*
 * Connects the game to Google Play Games through Unity's Social API: it signs the player in,
 * submits scores to two leaderboards, reports achievement progress and opens the leaderboard and
 * achievement screens. A "forcecancel" PlayerPrefs flag is shared by login and logout; once it is
 * 1, login no longer tries to sign in on its own. The show methods ignore that flag and sign in on
 * demand before opening their UI. A coroutine downloads an image and cuts it to a circle for a
 * player avatar.
 */
using System.Collections;
using GooglePlayGames;
using RGPlugins.Utilities;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayIntegration : MonoBehaviour
{
	/// <summary>
	/// Raw downloaded image, kept so playerTexture can be rebuilt from it.
	/// </summary>
	public Texture2D newTexture;

	public Texture2D playerTexture;

	public bool isFacebookLogin;

	public int h;

	public int w;

	/// <summary>
	/// Circle radius and centre (cx, cy) in pixels, used by CalculateTexture on an h by w grid;
	/// Awake sets them.
	/// </summary>
	public float r;

	public float cx;

	public float cy;

	private bool isCalledfromScoreUpdate;

	private bool isAchivement1;

	private bool isAchivement2;

	private bool isAchivement3;

	private bool isAchivement4;

	private bool isAchivement5;

	private bool isAchivement6;

	private bool isAchivement7;

	private bool isAchivement8;

	private int score;

	private string mStatus;

	private static GooglePlayIntegration _instance = null;

	private static IUserProfile[] loadedUsers;

	private static IUserProfile[] loadedUsersWeekly;

	private static IUserProfile[] loadedUsersMonthly;

	public Texture2D[] playeremptyTextures;

	public string username;

	public int score1;

	public int collectcoin;

	public int avoidObstacles;

	public int collectShield;

	public int useRocket;

	public int collecttimePowerup;

	public int savemecount;

	public int collectMagnet;

	public string[] leaderboardid = new string[6]
	{
		string.Empty,
		"CgkI9pLH98YQEAIQAQ",
		"CgkI9pLH98YQEAIQAg",
		"CgkI9pLH98YQEAIQAw",
		"CgkI9pLH98YQEAIQBA",
		"CgkI9pLH98YQEAIQBQ"
	};

	/// <summary>
	/// Found lazily in the scene on first access; returns null if no instance exists.
	/// </summary>
	public static GooglePlayIntegration SharedInstance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType(typeof(GooglePlayIntegration)) as GooglePlayIntegration;
			}
			return _instance;
		}
	}

	private void Awake()
	{
		// Sets the flag to 0 only on first run, so an earlier failed or cancelled sign-in still
		// blocks automatic login later.
		if (!PlayerPrefs.HasKey("forcecancel"))
		{
			PlayerPrefs.SetInt("forcecancel", 0);
		}
		// Activated in Awake, before Start calls login, so the Social calls go to Play Games.
		PlayGamesPlatform.Activate();
		r = 47.5f;
		cx = 45f;
		cy = 47.3f;
		h = 96;
		w = 96;
	}

	private void Start()
	{
		login();
		playeremptyTextures = new Texture2D[20];
		for (int i = 0; i < 20; i++)
		{
			// Loads icons from resource paths ending "/0" to "/19"; a missing asset leaves a null
			// entry.
			playeremptyTextures[i] = (Texture2D)Resources.Load("TEXTURES/leaderboardIcons/" + i);
		}
	}

	public void login()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("forcecancel") == 0)
		{
			if (Social.localUser.authenticated)
			{
				return;
			}
			Social.localUser.Authenticate(delegate(bool success)
			{
				if (success)
				{
					username = Social.localUser.userName;
					if (EventManage.SharedInstance)
					{
						EventManage.SharedInstance.showSignOutButton();
					}
				}
				else if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					PlayerPrefs.SetInt("forcecancel", 1);
				}
			});
		}
	}

	public void logout()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable && Social.localUser.authenticated)
		{
			AndroidUtil.ShowToast("Log out Successfully", ToastDuration.Short, ToastPosition.Bottom);
			// Setting the flag before signing out keeps the next login call from signing the
			// player back in.
			PlayerPrefs.SetInt("forcecancel", 1);
			((PlayGamesPlatform)Social.Active).SignOut();
		}
	}

	public bool isValidorNot()
	{
		return Social.localUser.authenticated;
	}

	public void submitScoreComputer(int score)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable && Social.localUser.authenticated)
		{
			Social.ReportScore(score, GPGIds.leaderboard_ludo_supreme_roll__chat_vs_computer, delegate(bool success)
			{
			});
		}
	}

	public void submitScoreMultiplayer(int score)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable && Social.localUser.authenticated)
		{
			Social.ReportScore(score, GPGIds.leaderboard_ludo_supreme_roll__chat_vs_multiplayer, delegate(bool success)
			{
			});
		}
	}

	public void UnlockAchievement(string achievement, float steps)
	{
		// Sent whether or not the player is signed in or online; the result is ignored.
		Social.ReportProgress(achievement, steps, delegate(bool success)
		{
		});
	}

	public void showLeaderboardComputer()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (Social.localUser.authenticated)
			{
				PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGIds.leaderboard_ludo_supreme_roll__chat_vs_computer);
				return;
			}
			// Prompts sign-in even when "forcecancel" is 1, then opens the leaderboard only if
			// sign-in succeeds.
			Social.localUser.Authenticate(delegate(bool success)
			{
				if (success)
				{
					if (EventManage.SharedInstance)
					{
						EventManage.SharedInstance.showSignOutButton();
					}
					PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGIds.leaderboard_ludo_supreme_roll__chat_vs_computer);
				}
			});
		}
	}

	public void showLeaderboardMultiplayer()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (Social.localUser.authenticated)
			{
				PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGIds.leaderboard_ludo_supreme_roll__chat_vs_multiplayer);
				return;
			}
			Social.localUser.Authenticate(delegate(bool success)
			{
				if (success)
				{
					if (EventManage.SharedInstance)
					{
						EventManage.SharedInstance.showSignOutButton();
					}
					PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGIds.leaderboard_ludo_supreme_roll__chat_vs_multiplayer);
				}
			});
		}
	}

	public void showAchievements()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (Social.localUser.authenticated)
			{
				Social.ShowAchievementsUI();
				return;
			}
			Social.localUser.Authenticate(delegate(bool success)
			{
				if (success)
				{
					if (EventManage.SharedInstance)
					{
						EventManage.SharedInstance.showSignOutButton();
					}
					// Calling itself again now finds the user signed in and opens the achievements
					// screen.
					showAchievements();
				}
			});
		}
	}

	public void afterLogin()
	{
	}

	public void afterloginfailed()
	{
	}

	/// <summary>
	/// Returns an h by w texture that keeps the source pixels inside the circle and makes the rest
	/// transparent. The index i is used for both the target position and the source array, so
	/// pixels line up only when the source width equals w. For example, with w = 96, i = 200 gives
	/// y = 2 and x = 8; the squared distance from (45, 47.3) is 1369 + 2052.09 = 3421.09, which is
	/// more than 47.5² = 2256.25, so the pixel is cleared.
	/// </summary>
	private Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
	{
		Color[] pixels = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
		Texture2D result = new Texture2D(h, w);
		for (int i = 0; i < h * w; i++)
		{
			int y = Mathf.FloorToInt((float)i / w);
			int x = Mathf.FloorToInt((float)i - y * w);
			if (r * r >= (x - cx) * (x - cx) + (y - cy) * (y - cy))
			{
				result.SetPixel(x, y, pixels[i]);
			}
			else
			{
				result.SetPixel(x, y, Color.clear);
			}
		}
		// Apply pushes the SetPixel changes to the GPU; without it the texture would not show
		// them.
		result.Apply();
		return result;
	}

	private IEnumerator loadTextre(string url)
	{
		WWW www = new WWW(url);
		// Yielding the WWW waits until the download ends before the texture is read.
		yield return www;
		newTexture = www.texture;
		playerTexture = CalculateTexture(h, w, r, cx, cy, newTexture);
	}

	private void Update()
	{
	}
}

/*
 * Wraps Firebase Analytics for a Unity scene with event-name constants, a lazily found shared
 * instance and several LogEvent overloads. Start runs Firebase's dependency check asynchronously,
 * and only when it reports Available does it set isReady and send a gameLaunch event. Every
 * LogEvent overload checks isReady and silently drops the event while it is false. Callers
 * normally reach the component through SharedInstance, which searches the scene whenever its
 * cached reference is null.
 */
using UnityEngine;
using Firebase.Analytics;
using Firebase;

public class FireBaseAnalyticsIntegration : MonoBehaviour {

    /// <summary>
    /// These constants are passed as event names or as parameter values to the LogEvent overloads
    /// below.
    /// </summary>
    public  const  string Legal_Agreement = "Legal_Agreement";

    //-----------Launch-----------

    public const string gameLaunch = "gameLaunch";
    public const string firstLaunch = "firstLaunch";

    //-----------Login-----------

    public const string Login = "Login";

    //-----------Sessions------------
    public const string Main_Menu = "Main_Menu";
    public const string Comp_play_start = "Comp_play_start";
    public const string Comp_play_End = "Comp_play_End";
    public const string Local_Multiplayer_Start = "Local_Multiplayer_Start";
    public const string Local_Multiplayer_End = "Local_Multiplayer_End";
    public const string Online_Multiplayer_Start = "Online_Multiplayer_Start";
    public const string Online_Multiplayer_End = "Online_Multiplayer_End";
    public const string Share = "Share";
    public const string With_Friends_Start = "With_Friends_Start";
    public const string With_Friends_End = "With_Friends_End";

    //-----Agreement-----
    public const string EULA = "EULA";
    public const string Privacy_Policy = "Privacy_Policy";
    /// <summary>
    /// The logged value is "T&amp;C", not the member name.
    /// </summary>
    public const string TC = "T&C";
    public const string Accept = "Accept";
    public const string FB_Login = "FB_Login";

    //-------
    public const string Custom = "Custom";
    public const string Settings = "Settings";
    public const string Leaderboard = "Leaderboard";

    //-----------Scene----------------

    public const string Free_Spin = "Free Spin";
    public const string Store = "Store";
    public const string Computer = "Computer";
    public const string Local_Multiplayer = "Local_Multiplayer";
    public const string Online_Multiplayer = "Online_Multiplayer";
    public const string Play_With_Friends = "Play_With_Friends";

    //--------------------------------


    private bool isReady = false;
    private static FireBaseAnalyticsIntegration   _instance         = null;
    public  static FireBaseAnalyticsIntegration   SharedInstance
    {
        get
        {
            // Unity's null comparison also matches a destroyed component, so a destroyed instance
            // triggers a new scene search. If no instance exists, null is returned and the search
            // repeats on the next access.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(FireBaseAnalyticsIntegration)) as FireBaseAnalyticsIntegration;
            }
            return _instance;
        }
    }

	// Use this for initialization
	void Start () 
    {
        // Start returns at once and the callback runs when the check completes, so events logged
        // before then are dropped.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                isReady = true;
                Debug.LogError("inside test devuser");
                // Uses the 15-argument overload, so the gameLaunch event carries gameLaunch as its
                // "Parameter" value, empty Param_1 to Param_10, Currency_Id 1 and zero for both
                // amounts.
                LogEvent(gameLaunch, gameLaunch, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 1, 0, 0);
                
            }
            else
            {
                // isReady stays false, so all later LogEvent calls do nothing.
                isReady = false;
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
	}
	
    /// <summary>
    /// A call with no arguments binds here rather than to the all-default overload, because C#
    /// prefers a candidate that needs no default values filled in.
    /// </summary>
    public void LogEvent()
    {
        if (isReady)
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
        }
    }

    /// <summary>
    /// Sends event "progress" with a float "percent" parameter; LogEvent(0.5f) logs percent 0.5,
    /// while LogEvent(5) binds to the int overload instead.
    /// </summary>
    public void LogEvent(float value)
    {
        if (isReady)
        {
            FirebaseAnalytics.LogEvent("progress",//EVENT NAME
                                    "percent",
                                    value);
        }
    }

    public void LogEvent(int value)
    {
        if (isReady)
        {
            // Uses Firebase's predefined post-score event and score parameter names.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPostScore,
                                   FirebaseAnalytics.ParameterScore,
                                   value);
        }
    }

    /// <summary>
    /// A call with exactly three strings binds here rather than to the 15-argument overload,
    /// because this one needs no defaults.
    /// </summary>
    public void LogEvent(string eventname, string parametername, string value)
    {
        if (isReady)
        {
            Debug.LogError(eventname + "--" + parametername + "--" + value);
            FirebaseAnalytics.LogEvent(eventname,
                                   parametername,
                                   value);
        }
    }

    /// <summary>
    /// Every call sends all fourteen parameters under fixed keys, empty strings included. For
    /// example, LogEvent(Store, Share) logs event "Store" with Parameter "Share", Param_1 to
    /// Param_10 empty, Currency_Id 1, Currency_Value 0 and Account_Balance 0.
    /// </summary>
    public void LogEvent(
        string Event             = "",  //custom log event name
        string Parameter         = "",  //custom log parameter key
        string Param_1           = "",  //custom log parameter one value of parameter key
        string Param_2           = "",  //custom log parameter two value of parameter key
        string Param_3           = "",  //custom log parameter three value of parameter key
        string Param_4           = "",  //custom log parameter four value of parameter key
        string Param_5           = "",  //custom log parameter five value of parameter key
        string Param_6           = "",  //custom log parameter six value of parameter key
        string Param_7           = "",  //custom log parameter seven value of parameter key
        string Param_8           = "",  //custom log parameter eight value of parameter key
        string Param_9           = "",  //custom log parameter nine value of parameter key
        string Param_10          = "",  //custom log parameter ten value of parameter key
        int    Currency_Id       = 1,   //currency id
        int    Currency_Value    = 0,   //currency value to earn or debit currency
        int    Account_Balance   = 0)   //final account balance to log
    {
        if (isReady)
       {
            // This console line prints Param_1 to Param_6 only, while the event below still
            // carries Param_7 to Param_10.
            Debug.LogError(Event + "--" + Parameter + "--" + Param_1 + "--" + Param_2 + "--" + Param_3 + "---" + Param_4 + "--" + Param_5 + "--" + Param_6 + "--" + Currency_Id + "--" + Currency_Value + "--" + Account_Balance);
             FirebaseAnalytics.LogEvent(Event,
             new Parameter("Parameter", Parameter),
             new Parameter("Param_1", Param_1),
             new Parameter("Param_2", Param_2),
             new Parameter("Param_3", Param_3),
             new Parameter("Param_4", Param_4),
             new Parameter("Param_5", Param_5),
             new Parameter("Param_6", Param_6),
             new Parameter("Param_7", Param_7),
             new Parameter("Param_8", Param_8),
             new Parameter("Param_9", Param_9),
             new Parameter("Param_10", Param_10),
             new Parameter("Currency_Id", Currency_Id),
             new Parameter("Currency_Value", Currency_Value),
             new Parameter("Account_Balance", Account_Balance));

        }
    }

}

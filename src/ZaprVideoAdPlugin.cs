using System;
using UnityEngine;

/// <summary>
/// Zapr video ad plugin for Unity.
/// </summary>
public class ZaprVideoAdPlugin : MonoBehaviour
{
    /// <summary>
    /// Native Android Activity context.
    /// </summary>
    private AndroidJavaObject activityContext;

    /// <summary>
    /// Java class of ZaprVideoAdPlugin.
    /// </summary>
    private AndroidJavaObject zaprVideoAdPlugin;

    /// <summary>
    /// Zapr test mode flag.
    /// </summary>
    private bool isTestMode = false;

    /// <summary>
    /// User age
    /// </summary>
    private int userAge = -1;

    /// <summary>
    /// ZaprVideoAdListener
    /// </summary>
    private IZaprVideoAdListener listener = null;

    /// <summary>
    /// ZaprAdStatusListener
    /// </summary>
    private IZaprAdStatusListener mAdStatusListener = null;

    /// <summary>
    /// Custom ad server url
    /// </summary>
    private string customAdServerUrl = null;

    /// <summary>
    /// Flag to determine if close button should be visible.
    /// </summary>
    private bool isCloseButtonEnabled = false;

    /// <summary>
    /// Flag to determine to enable runtime permission request or not.
    /// </summary>
    private bool permissionRequestEnabled = false;

    /// <summary>
    /// Flag to determine if pre-caching is enabled or not.
    /// </summary>
    private bool isPreCachingEnabled = true;

    /// <summary>
    /// Gender of user.
    /// </summary>
    private string userGender = null;

    /// <summary>
    /// The native plugin object is created once here, when the engine wakes the component, and
    /// every later call goes through this one Java instance together with the current Unity
    /// activity.
    /// </summary>
    private void Awake()
    {
        AndroidJavaClass classJavaUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activityContext = classJavaUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        zaprVideoAdPlugin = new AndroidJavaObject("com.redbricklane.zapr.unity.video.ZaprVideoPlugin");
    }

    /// <summary>
    /// Loads the video ad.
    /// </summary>
    /// <param name="adUnitId">Ad unit identifier.</param>
    /// <param name="videoAdListener">Video ad listener.</param>
    public void loadVideoAd(string adUnitId, IZaprVideoAdListener videoAdListener)
    {
        // The listener is kept even when the id is null, so the private event methods below always
        // report to the listener from the latest call.
        listener = videoAdListener;

        if (adUnitId != null)
        {
            // The native side sends events back to this object by its name, so the private onZapr
            // methods must keep their names for events to arrive.
            string gameObjectName = gameObject.name;

            // Only values that differ from the field defaults are pushed to the native side.
            // Settings changed after this call take effect only at the next load.
            if (isTestMode)
            {
                zaprVideoAdPlugin.Call("setTestModeEnabled", isTestMode);
            }

            if (!isPreCachingEnabled)
            {
                zaprVideoAdPlugin.Call("setPreCachingEnabled", isPreCachingEnabled);
            }

            if (customAdServerUrl != null)
            {
                zaprVideoAdPlugin.Call("setAdServerUrl", customAdServerUrl);
            }

            if (permissionRequestEnabled)
            {
                zaprVideoAdPlugin.Call("setPermissionRequestEnabled", permissionRequestEnabled);
            }

            // userAge stays -1 unless setUserInfo got an age from 1 to 119, so this call can send
            // -1 together with a gender.
            if (userAge > 0 || userGender != null)
            {
                zaprVideoAdPlugin.Call("setUserInfo", userAge, userGender);
            }

            //Set close button enable value
            zaprVideoAdPlugin.Call("enableVideoAdCloseButton", isCloseButtonEnabled);

            // passes activity context and gameobject name for receiving events
            zaprVideoAdPlugin.Call("loadVideoAd", activityContext, adUnitId, gameObjectName);
        }
        else
        {
            // A null id loads nothing and reports the error through the listener passed in, if
            // there is one.
            Debug.Log("AdUnit Id is invalid");
            if (videoAdListener != null)
            {
                videoAdListener.onVideoAdError("AdUnitId is invalid");
            }
        }

    }

    /// <summary>
    /// Sets the ad status listener.
    /// </summary>
    /// <param name="adStatusListener">Ad status listener.</param>
    public void setAdStatusListener(IZaprAdStatusListener adStatusListener)
    {
        mAdStatusListener = adStatusListener;
    }

    /// <summary>
    /// Cache/preload a video ad.
    /// </summary>
    public void cacheVideoAd()
    {
        zaprVideoAdPlugin.Call("cacheVideoAd");
    }

    /// <summary>
    /// Shows the video ad if loaded.
    /// </summary>
    public void showVideoAd()
    {
        zaprVideoAdPlugin.Call("showVideoAd");
    }

    /// <summary>
    /// Destroys this ad instance if object is not null.
    /// </summary>
    public void destroy()
    {
        if (zaprVideoAdPlugin != null)
        {
            zaprVideoAdPlugin.Call("destroyVideoAd");
        }
    }

    /// <summary>
    /// Sets the log level. Available log levels are: VERBOSE, DEBUG, INFO, WARN, ERROR, NONE.
    /// </summary>
    /// <param name="logLevel">Log level.</param>
    public void setLogLevel(string logLevel)
    {
        if (logLevel != null)
        {
            // Matching ignores case, so "WARN" becomes "warn" and is accepted. Any other value is
            // dropped without a message.
            logLevel = logLevel.ToLower();

            if (logLevel.Equals("verbose") || logLevel.Equals("debug") || logLevel.Equals("info") ||
                logLevel.Equals("warn") || logLevel.Equals("error") || logLevel.Equals("none"))
            {
                zaprVideoAdPlugin.Call("setLogLevel", logLevel);
            }
        }
    }

    /// <summary>
    /// Sets the pre caching enabled.
    /// </summary>
    /// <param name="enablePreCaching">If set to <c>true</c> for pre-caching. By default, pre-caching is enabled.</param>
    public void setPreCachingEnabled(bool enablePreCaching)
    {
        // This is only stored and is sent at the next loadVideoAd.
        isPreCachingEnabled = enablePreCaching;
    }

    /// <summary>
    /// Sets the test mode enabled.
    /// </summary>
    /// <param name="enableTestMode">If set to <c>true</c> enable test mode.</param>
    public void setTestModeEnabled(bool enableTestMode)
    {
        isTestMode = enableTestMode;
    }

    /// <summary>
    /// Sets the ad server URL.
    /// </summary>
    /// <param name="adServerUrl">Ad server URL.</param>
    public void setAdServerUrl(string adServerUrl)
    {
        customAdServerUrl = adServerUrl;
    }

    /// <summary>
    /// This is stored until the next loadVideoAd, which always sends it, even when false.
    /// </summary>
    public void enableVideoAdCloseButton(bool enable)
    {
        isCloseButtonEnabled = enable;
    }

    /// <summary>
    /// This is stored and sent at the next loadVideoAd only when true.
    /// </summary>
    public void enableRuntimePermissionRequest(bool enable)
    {
        permissionRequestEnabled = enable;
    }

    /// <summary>
    /// Sets the user info.
    /// </summary>
    /// <param name="age">Age of the user.</param>
    /// <param name="gender">Gender of the user.</param>
    public void setUserInfo(int age, string gender)
    {
        // An age outside 1 to 119 keeps the previous value, so setUserInfo(150, null) changes
        // nothing. A null gender also keeps the previous gender.
        if (age > 0 && age < 120)
        {
            userAge = age;
        }

        if (gender != null)
        {
            userGender = gender;
        }
    }

    /// <summary>
    /// Raises the zapr video ad response received event.
    /// </summary>
    /// <param name="vastXml">Vast xml.</param>
    private void onZaprVideoAdResponseReceived(string vastXml)
    {
        // The event is dropped when no listener was given to loadVideoAd.
        if (listener != null)
        {
            listener.onResponseReceived(vastXml);
        }
    }

    /// <summary>
    /// Raises the zapr video ad ready event.
    /// </summary>
    /// <param name="vastXml">Vast xml with ad vast url.</param>
    private void onZaprVideoAdReady(string vastXml)
    {
        if (listener != null)
        {
            listener.onVideoAdReady(vastXml);
        }
    }

    /// <summary>
    /// Raises the zapr video ad started event.
    /// </summary>
    /// <param name="message">Message.</param>
    private void onZaprVideoAdStarted(string message)
    {
        if (listener != null)
        {
            listener.onVideoAdStarted();
        }
    }

    /// <summary>
    /// Raises the zapr video ad clicked event.
    /// </summary>
    /// <param name="message">Message.</param>
    private void onZaprVideoAdClicked(string message)
    {
        if (listener != null)
        {
            listener.onVideoAdClicked();
        }
    }

    /// <summary>
    /// Raises the zapr video ad finished event.
    /// </summary>
    /// <param name="message">Message.</param>
    private void onZaprVideoAdFinished(string message)
    {
        if (listener != null)
        {
            listener.onVideoAdFinished();
        }
    }

    /// <summary>
    /// Raises the zapr video player closed event.
    /// </summary>
    /// <param name="message">Message.</param>
    private void onZaprVideoPlayerClosed(string message)
    {
        if (listener != null)
        {
            listener.onVideoPlayerClosed();
        }
    }

    /// <summary>
    /// Raises the zapr video ad error event.
    /// </summary>
    /// <param name="error">Error message.</param>
    private void onZaprVideoAdError(string error)
    {
        if (listener != null)
        {
            listener.onVideoAdError(error);
        }
    }

    /// <summary>
    /// When video ad already loaded (notify developer)
    /// </summary>
    /// <param name="adUnitId">Ad unit identifier.</param>
    private void onZaprVideoAdAlreadyLoaded(string adUnitId)
    {
        // Status events go to the separate listener from setAdStatusListener, not the load
        // listener.
        if (mAdStatusListener != null)
        {
            mAdStatusListener.onAdAlreadyLoaded(adUnitId);
        }
    }

    /// <summary>
    /// When ad request blocked  (no bid etc)
    /// </summary>
    private void onZaprVideoAdRequestBlocked(string response)
    {
        if (mAdStatusListener != null)
        {
            // The response has the form "seconds|adUnitId". For example, "30|unit1" becomes
            // onAdRequestBlocked(30, "unit1"). Int32.Parse throws if the first part is not a
            // number.
            var values = response.Split('|');
            mAdStatusListener.onAdRequestBlocked(Int32.Parse(values[0]), values[1]);
        }
    }
}

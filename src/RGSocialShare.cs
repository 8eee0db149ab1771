/*
 * Connects Unity to an Android social-share plugin and to the system clipboard through JNI calls
 * made on the current UnityPlayer activity. Each share method reads SocialShareConfig.txt through
 * PluginsManager, strips the spaces, makes sure a comma is present, and passes that list to the
 * plugin. Along with it go the text, the title, and either a file path or Base64 image data.
 * Initialize creates a GameObject named RGSocialShare that carries this component.
 * OnSocialShareComplete and OnSocialShareDismiss forward incoming strings to the static
 * onPlatformSelect and onSocialShareClose actions. CaptureScreenShot is a coroutine that grabs the
 * rendered frame and shares it as a PNG.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using RGPlugins;
using RGPlugins.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RGSocialShare: MonoBehaviour
{
    /// <summary>
    /// Config file read through PluginsManager.GetFileData before every share; its contents become
    /// bundlesCsv.
    /// </summary>
    public const string socialFileName = "SocialShareConfig.txt";
    /// <summary>
    /// Holds the list prepared by the most recent share call; each share call overwrites it.
    /// </summary>
    public static String bundlesCsv = string.Empty;
    /// <summary>
    /// When false, Initialize returns without creating the share GameObject.
    /// </summary>
    public static bool SocialShareBackendEnabled = true;

    public static System.Action<String> onPlatformSelect;
    public static System.Action<String> onSocialShareClose;
    public static RGSocialShare pInstance { get { return mInstance; } }

    public Camera UICamera;
    private RenderTexture rTexture;

    static RGSocialShare mInstance;

    /// <summary>
    /// Gets the current activity through AndroidNativeManager and hands it to the plugin's static
    /// OnSocialShareText, together with the text, title and bundle list.
    /// </summary>
    static void _ShareText(string sharetext, string shareTitle, string bundlesArray)
    {
        AndroidJavaObject activity = AndroidNativeManager.GetAndroidJavaObject_Static("com.unity3d.player.UnityPlayer", "currentActivity");
        AndroidNativeManager.CallStatic("com.welvinorgames.plugins.socialshare.SocialClass", "OnSocialShareText", activity, sharetext, shareTitle, bundlesArray);
    }

    /// <summary>
    /// Passes the application context, not the activity. The filepath argument here receives the
    /// Base64 PNG string built by ShareImageToAll.
    /// </summary>
    static void _ShareImage(string filepath, string shareText, string shareTitle, string bundlesArray)
    {


        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");

        AndroidJavaClass jc = new AndroidJavaClass("com.welvinorgames.plugins.socialshare.SocialClass");
        jc.CallStatic("OnSocialShareImageText", context, shareText, shareTitle, filepath, bundlesArray);

    }

    /// <summary>
    /// Takes the same path as _ShareImage but calls OnSocialShareVideoText, passing on the path
    /// from ShareVideoToAll unchanged.
    /// </summary>
    static void _ShareVideo(string filepath, string shareText, string shareTitle, string bundlesArray)
    {


        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");

        AndroidJavaClass jc = new AndroidJavaClass("com.welvinorgames.plugins.socialshare.SocialClass");
        jc.CallStatic("OnSocialShareVideoText", context, shareText, shareTitle, filepath, bundlesArray);

    }

    /// <summary>
    /// Walks the installed package list over JNI one entry at a time. It returns true at the first
    /// packageName for which CompareTo gives 0, and false once the list is exhausted.
    /// </summary>
    static bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject PackageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        // Flag 0 asks for package info without any optional extra fields.
        AndroidJavaObject appList = PackageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int packageCount = appList.Call<int>("size");
        for (int i = 0; i < packageCount; i++)
        {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");
            if (packageNew.CompareTo(package) == 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The copy is posted with runOnUiThread, so it runs on Android's UI thread and this method
    /// does not wait for it to finish.
    /// </summary>
    static void ExportString(string exportData)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject clipboardManager = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
            AndroidJavaClass androidClip = new AndroidJavaClass("android.content.ClipData");
            // The first argument is only a label; exportData is the text placed on the clipboard.
            AndroidJavaObject clipData = androidClip.CallStatic<AndroidJavaObject>("newPlainText", "simple text", exportData);
            clipboardManager.Call("setPrimaryClip", clipData);
        }));
    }


    // === Social Share Functions and Callbacks ===
    public static void Initialize()
    {
        if (!SocialShareBackendEnabled)
            return;

        // Each call adds a new object; calling Initialize twice leaves two RGSocialShare
        // components in the scene.
        GameObject rGSocialShareGameObject = new GameObject("RGSocialShare");
        rGSocialShareGameObject.AddComponent<RGSocialShare>();
    }
    public static void ShareTextToAll(string textMessage, string title)
    {
        // A null config becomes empty, so Replace below never sees null.
        bundlesCsv = PluginsManager.GetFileData(socialFileName) ?? string.Empty;
        bundlesCsv = bundlesCsv.Replace(" ", string.Empty);
        // Makes sure the list contains at least one comma: an empty config becomes ",", a single
        // entry "x" becomes "x,", and "x,y" is left unchanged.
        if (!bundlesCsv.Contains(","))
        {
            bundlesCsv += ",";
        }
        _ShareText(textMessage, title, bundlesCsv);
    }

    public static void ShareVideoToAll(string filePath, string textMessage, string title)
    {
        bundlesCsv = PluginsManager.GetFileData(socialFileName) ?? string.Empty;
        bundlesCsv = bundlesCsv.Replace(" ", string.Empty);
        if (!bundlesCsv.Contains(","))
        {
            bundlesCsv += ",";
        }
        _ShareVideo(filePath, textMessage, title, bundlesCsv);
    }

    public static void ShareImageToAll(byte[] bytesArray, string textMessage, string title)
    {
        // The whole image travels as Base64 text, about 4/3 of its byte size; Convert throws if
        // bytesArray is null.
        string base64Image = Convert.ToBase64String(bytesArray);

        bundlesCsv = PluginsManager.GetFileData(socialFileName) ?? string.Empty;
        bundlesCsv = bundlesCsv.Replace(" ", string.Empty);
        if (!bundlesCsv.Contains(","))
        {
            bundlesCsv += ",";
        }
        _ShareImage(base64Image, textMessage, title, bundlesCsv);
    }

    public static void CopyTextToClipboard(string content)
    {
        ExportString(content);
    }
    /// <summary>
    /// Must be run with StartCoroutine. The capture and the share happen only after the current
    /// frame has rendered.
    /// </summary>
    public static IEnumerator CaptureScreenShot(string textMessage, string title)
    {
        // Waiting until the end of the frame lets ReadPixels copy the finished screen rather than
        // a partly drawn one.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        // RGB24 without mipmaps keeps no alpha. The texture is the size of the screen, so
        // ReadPixels copies the whole frame starting at (0,0).
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();
        // The PNG bytes are already encoded, so the texture can be released before sharing.
        Destroy(tex);
        if (bytes != null)
        {
            ShareImageToAll(bytes, textMessage, title);
        }
    }
    /// <summary>
    /// Writes PNG bytes to SocialShare.png in a Documents/SocialShare folder derived from
    /// persistentDataPath.
    /// </summary>
    void SaveSnapShot(byte[] bytes)
    {
        // Cuts the last 5 characters, then everything from the last '/'. For example,
        // "/a/b/c/Files" becomes "/a/b/c/", then "/a/b/c", and finally
        // "/a/b/c/Documents/SocialShare/".
        string tempPath = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
        tempPath = tempPath.Substring(0, tempPath.LastIndexOf("/"));
        tempPath = tempPath + "/" + "Documents" + "/" + "SocialShare" + "/";

        // CreateDirectory also creates any missing parent folders.
        if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);

        string imageName = "SocialShare.png";
        string savePath = Path.Combine(tempPath, imageName);
        FileStream file = new FileStream(savePath, FileMode.OpenOrCreate, FileAccess.Write);
        file.Write(bytes, 0, bytes.Length);
        file.Close();
    }
    /// <summary>
    /// Ignores null; any other text is passed to every handler on onPlatformSelect.
    /// </summary>
    public void OnSocialShareComplete(string callbackText)
    {
        if (callbackText != null)
        {
            onPlatformSelect(callbackText);
        }
    }
    /// <summary>
    /// Same pattern as OnSocialShareComplete: non-null dismiss messages are passed to the
    /// onSocialShareClose handlers.
    /// </summary>
    void OnSocialShareDismiss(string message)
    {
        if (message != null)
        {
            onSocialShareClose(message);
        }
    }
}

/*
 * Loads a video ad through the ZaprVideoAdPlugin on the same GameObject, registering this object
 * as both the status listener and the video listener. Every callback shown writes a line to the
 * console with an "ad: " prefix.
 */
using UnityEngine;

/// <summary>
/// The video ad library's caller: hands itself in as the listener and prints what the ads report.
/// </summary>
public class ZaprAdsCaller : MonoBehaviour, IZaprVideoAdListener, IZaprAdStatusListener
{
    public void load(string adUnitId)
    {
        // Needs a ZaprVideoAdPlugin on this same GameObject; without one GetComponent gives null
        // and the next line throws.
        ZaprVideoAdPlugin ads = GetComponent<ZaprVideoAdPlugin>();
        ads.setAdStatusListener(this);
        // The string "none" becomes a null ad unit id; any other value is passed on unchanged.
        ads.loadVideoAd(adUnitId == "none" ? null : adUnitId, this);
    }

    static void Report(string what) { System.Console.WriteLine("ad: " + what); }

    public void onResponseReceived(string vastXml) { Report("response " + vastXml); }
    public void onVideoAdReady(string vastXml) { Report("ready " + vastXml); }
    public void onVideoAdStarted() { Report("started"); }
    public void onVideoAdClicked() { Report("clicked"); }
    public void onVideoAdFinished() { Report("finished"); }
    public void onVideoPlayerClosed() { Report("closed"); }
    public void onVideoAdError(string error) { Report("error " + error); }
    public void onAdAlreadyLoaded(string adUnitId) { Report("already loaded " + adUnitId); }
    /// <summary>
    /// Prints the block length in seconds and the ad unit id, separated by a space.
    /// </summary>
    public void onAdRequestBlocked(int seconds, string adUnitId) { Report("blocked " + seconds + " " + adUnitId); }
}

/// <summary>
/// Video ad events that ZaprVideoAdPlugin passes on to the caller of loadVideoAd.
/// </summary>
public interface IZaprVideoAdListener
{
    void onResponseReceived(string vastXml);

    void onVideoAdReady(string vastXml);

    void onVideoAdStarted();

    void onVideoAdClicked();

    void onVideoAdFinished();

    void onVideoPlayerClosed();

    void onVideoAdError(string error);
}

using System.Runtime.CompilerServices;
using UnityEngine;
/// <summary>
///  The video ad status interface.
/// </summary>
public interface IZaprAdStatusListener
{

    /// <summary>
    /// When video ad already loaded (notify developer)
    /// </summary>
    /// <param name="adUnitId">Ad unit identifier.</param>
    void onAdAlreadyLoaded(string adUnitId);

    /// <summary>
    /// When ad request blocked  (no bid etc)
    /// </summary>
    void onAdRequestBlocked(int seconds, string adUnitId);
}

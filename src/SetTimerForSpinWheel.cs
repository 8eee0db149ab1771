using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown to the next free spin. The end time is saved (PlayerPrefs "spinEndTime", unix
/// seconds) so the wait goes on while the game is closed; at zero the spin is free again.
/// </summary>
public class SetTimerForSpinWheel : MonoBehaviour
{
    public const int STANDARD_WAIT_SECONDS = 24 * 60 * 60;
    public static SetTimerForSpinWheel instance;
    public GameObject timerObj;
    public GameObject txtfreeSpin;
    public GameObject txtspinAgain;
    public Text txtTimer;
    public int remainingSeconds;
    public bool isWatchVideo;
    long endTime;
    bool isRunning;

    void Awake()
    {
        instance = this;
        long saved;
        if (long.TryParse(PlayerPrefs.GetString("spinEndTime", string.Empty), out saved))
        {
            Debug.Log("Spin timer resumed, ends at " + saved);
            endTime = saved;
            isRunning = true;
            timerObj.SetActive(true);
            UpdateTimer();
        }
    }

    /// <summary>
    /// -1 means the standard wait.
    /// </summary>
    public void StartTimer(int seconds)
    {
        if (seconds == -1)
        {
            seconds = STANDARD_WAIT_SECONDS;
        }
        endTime = Now() + seconds;
        PlayerPrefs.SetString("spinEndTime", endTime.ToString());
        PlayerPrefs.Save();
        isRunning = true;
        UpdateTimer();
    }

    void Update()
    {
        if (isRunning)
        {
            UpdateTimer();
        }
    }

    static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    void UpdateTimer()
    {
        remainingSeconds = (int)Math.Max(0, endTime - Now());
        txtTimer.text = string.Format("{0:00}:{1:00}:{2:00}", remainingSeconds / 3600, remainingSeconds / 60 % 60, remainingSeconds % 60);
        if (remainingSeconds <= 0)
        {
            TimerFinished();
        }
    }

    void TimerFinished()
    {
        Debug.Log("Spin timer over: free spin again");
        isRunning = false;
        isWatchVideo = false;
        PlayerPrefs.SetString("spinEndTime", string.Empty);
        PlayerPrefs.SetInt("isSpin", 2);
        PlayerPrefs.SetInt("isTime", 2);
        PlayerPrefs.SetInt("CompleteWatchAd", 0);
        PlayerPrefs.SetInt("isActiveAddBtn", 0);
        PlayerPrefs.Save();
        if (timerObj != null)
        {
            timerObj.SetActive(false);
        }
        // When the wait ran out while the game was closed, the wheel reads the prefs in its Start.
        if (FortuneWheelResult.instance != null)
        {
            FortuneWheelResult.instance.spinButton.GetComponent<Button>().interactable = true;
            FortuneWheelResult.instance.isSpinActive = true;
        }
    }
}

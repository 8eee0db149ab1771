/*
 * Runs a prize wheel. TurnWheel picks one of eight preset stop angles, and Update eases the wheel
 * through seven full turns plus that angle over six seconds. GiveAwardByAngle then reads the coin
 * amount from the label at the stop position, and WinCoin shows the result panel and starts the
 * cooldown timer. CollectCoinMenu later adds the prize to the running total and restores the wheel
 * panel. PlayerPrefs keep state between sessions: "isSpin" 1 locks the spin button and 2 unlocks
 * it, and "CompleteWatchAd" records that the rewarded-video spin, granted through WatchVideo and
 * Activebtn, was used.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using NotificationServices;
using RGPlugins;

public class FortuneWheelResult : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; WinCoin runs its timer and ad block only while this is set.
    /// </summary>
    public static FortuneWheelResult instance;
    public GameObject iapScreen;

    /// <summary>
    /// Gates Update: true from TurnWheel until the spin reaches its end time, while isSpinning
    /// stays true until WinCoin clears it.
    /// </summary>
    private bool _isStarted;
    public bool isSpinning;
    public bool isSpinDone;
    private float[] _sectorsAngles;
    /// <summary>
    /// Target z rotation for the current spin, always several full turns in the negative direction.
    /// </summary>
    private float _finalAngle;
    /// <summary>
    /// Angle the next lerp starts from, kept as the previous target modulo 360 so a new spin begins
    /// where the last one visibly stopped.
    /// </summary>
    private float _startAngle;
    private float _currentLerpRotationTime;
    public GameObject Circle;
    public GameObject spinButton;
    public GameObject objTimer;
    public GameObject btnwatchVideo;
    public Animator animbtnSpin;
    private float randomFinalAngle;
    int getCoin;
    public Text txtWinCoin;
    public Text txttimer;
    public Animator animSpinClick;
    public GameObject watchAdContainer;
    public Button backbtn;
    public AudioSource spinSound, coinSound;
    public GameObject WhelScreen;
   
    public bool isSpinActive;
    public Sprite normalSprite, SelectedSprite;
    public float rotationAngle;
    /// <summary>
    /// Lets Update write "isSpin" = 1 only on the first frame of each spin.
    /// </summary>
    private bool callonce;
    public GameObject lightParent;

    void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start()
    {
        isSpinDone = false;
        WhelScreen = EventManage.SharedInstance.WheelScreen;
        // "isSpin" 1 means the free spin is used: the button is locked and, unless the ad spin was
        // already taken, the ad button is offered. A value of 2 means a spin is ready, and any
        // other value leaves the button as set in the scene.
        if (PlayerPrefs.GetInt("isSpin") == 1)
        {
            spinButton.GetComponent<Button>().interactable = false;
            isSpinActive = false;
            if (PlayerPrefs.GetInt("CompleteWatchAd") == 1)
            {
                
            }
            else
            {
                ActiveAdBtn(true);
            }
        }
        else if (PlayerPrefs.GetInt("isSpin") == 2)
        {
            spinButton.GetComponent<Button>().interactable = true;
            isSpinActive = true;
            ActiveAdBtn(false);
        }
        // The click animation runs only when a spin is ready and "isTime" is 2.
        if (isSpinActive && PlayerPrefs.GetInt("isTime") == 2)
        {
            animSpinClick.enabled = true;
        }
        else
        {
            animSpinClick.enabled = false;
        }
        updateValues();
        coinSound = EventManage.SharedInstance.CoinCollect.GetComponent<AudioSource>();
        backbtn.gameObject.SetActive(true);
        Debug.Log("1 showing button value = " + RGAdSupportManager.Free_Spin_cap_value);

        // The watch button shows only while the spin button is locked and an ad is loaded; the cap
        // check below runs last, so a cap of zero or less hides it in every case.
        if (RGAdSupportManager.IsVideoAdAvailable(RGAdSupportManager.AdPlacement.Free_Spin.ToString()) && !spinButton.GetComponent<Button>().interactable)
        {
            Debug.LogError("Video add available showing button ... ");
            btnwatchVideo.SetActive(true);
        }
        else
        {
            Debug.LogError("Video add not available hiding button ... ");
            btnwatchVideo.SetActive(false);
        }

        if (RGAdSupportManager.Free_Spin_cap_value <= 0)
        {
            Debug.LogError("Caping variable is less than 0 thats why hiding watch add button.");
            btnwatchVideo.SetActive(false);
        }
        Debug.Log("2 showing button value = " + RGAdSupportManager.Free_Spin_cap_value);
    }
    /// <summary>
    /// Label TextN is filled from the PlayerPrefs key "spin" plus N-1, so Text1 shows "spin0".
    /// Every index below the wheel's child count needs a matching TextN child, or Find returns
    /// null.
    /// </summary>
    public void updateValues()
    {
        for (int i = 0; i < Circle.transform.childCount; i++)
        {
            string labelName = "Text";

            labelName += (i + 1);

            Circle.transform.Find(labelName).gameObject.GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt("spin" + i);
        }
    }

    /// <summary>
    /// Range with int bounds excludes the upper bound, so this returns 1 to 15.
    /// </summary>
    int GetRandomumbers()
    {
        return UnityEngine.Random.Range(1, 16);
    }

    public void TurnWheel()
    {
        Debug.Log("under in speen wheel  ");
        // Refreshes the cached wheel screen when it is active, so WinCoin and WaitCollect toggle
        // the current one.
        if (EventManage.SharedInstance.WheelScreen.activeInHierarchy)
        {
            Debug.Log("under in speen wheel  1");
            WhelScreen = EventManage.SharedInstance.WheelScreen;
        }
        if (EventManage.SharedInstance != null)
        {
            EventManage.SharedInstance.buttonClick();
        }
        // The back and spin buttons stay off for the whole spin; WinCoin turns the back button on
        // again.
        backbtn.gameObject.SetActive(false);
        Debug.Log("under in speen wheel  2");
        spinButton.GetComponent<Button>().interactable = false;
        Debug.Log("under in speen wheel  3");
        animSpinClick.enabled = false;
        Debug.Log("under in speen wheel  4");
        OnOffLight();
        Debug.Log("under in speen wheel  5");
        _currentLerpRotationTime = 0f;
        // Eight stop angles, one per sector, picked uniformly because Range with int bounds covers
        // 0 to Length-1.
        _sectorsAngles = new float[] { 0, -44, -275, -88, -136, -319, -182, -229, };
        randomFinalAngle = _sectorsAngles[UnityEngine.Random.Range(0, _sectorsAngles.Length)];

        int turnsWheel = 7;
        // Seven full turns plus the sector offset, negated: -44 gives -(2520 - 44) = -2476, which
        // Update reduces to -316 for the payout switch.
        _finalAngle = -(turnsWheel * 360 + randomFinalAngle);
        _isStarted = true;
        isSpinning = true;
        isSpinDone = false;
        callonce = true;

        Debug.Log("under in speen wheel  6");
        // Started by name so the sound schedule runs alongside the six-second rotation.
        StartCoroutine("waitPlaySound");
        Debug.Log("under in speen wheel  7");
    }

    /// <summary>
    /// Starts the pitch schedule at once and the spin sound half a second later.
    /// </summary>
    IEnumerator waitPlaySound()
    {
        StartCoroutine("waitForSetPitchOfSound");
        yield return new WaitForSeconds(0.5f);
        PlaySpinSound();
        StopCoroutine("waitPlaySound");
    }

    void GiveAwardByAngle()
    {
        for (int i = 0; i < lightParent.transform.childCount; i++)
        {
            lightParent.transform.GetChild(i).GetComponent<BulbOnOff>().stopLight();
        }
        Debug.Log("start Angle = " + (int)_startAngle);
        // The rest angle is the target modulo 360 cast to int, and each of the eight sector angles
        // lands on one case. For example, 0 gives 0 (Text6) and -275 gives -2245 % 360 = -85
        // (Text2). int.Parse throws if a label is not a whole number.
        switch ((int)_startAngle)
        {
            case -178:
                getCoin = int.Parse(Circle.transform.Find("Text7").gameObject.GetComponent<Text>().text);
                break;

            case -224:
                getCoin = int.Parse(Circle.transform.Find("Text8").gameObject.GetComponent<Text>().text);
                break;

            case -316:
                getCoin = int.Parse(Circle.transform.Find("Text4").gameObject.GetComponent<Text>().text);
                break;

            case 0:
                getCoin = int.Parse(Circle.transform.Find("Text6").gameObject.GetComponent<Text>().text);
                break;

            case -41:
                getCoin = int.Parse(Circle.transform.Find("Text1").gameObject.GetComponent<Text>().text);
                break;

            case -85:
                getCoin = int.Parse(Circle.transform.Find("Text2").gameObject.GetComponent<Text>().text);
                break;

            case -131:
                getCoin = int.Parse(Circle.transform.Find("Text3").gameObject.GetComponent<Text>().text);
                break;

            case -272:
                getCoin = int.Parse(Circle.transform.Find("Text5").gameObject.GetComponent<Text>().text);
                break;
        }

        // A zero payout adds no coins, but the spin still ends through WinCoin.
        if (getCoin == 0)
        {
            WinCoin();
            return;
        }
        // The reward flag is raised before UpdateCoin and cleared again in WaitCollect.
        GameControler.SharedInstance.isSpinReward = true;
        GameControler.current.UpdateCoin(getCoin);
        WinCoin(); //accordingt to angle getting coin.     
    }
    //Update is called once per frame
    void Update()
    {
        if (!_isStarted)
            return;

        if (isSpinning)
        {
            // Matches the six seconds covered by waitForSetPitchOfSound.
            float MaximumRotationTime = 6f;

            _currentLerpRotationTime += Time.deltaTime;
            if (_currentLerpRotationTime > MaximumRotationTime || Circle.transform.eulerAngles.z == _finalAngle)
            {
                // Clamping the timer makes t exactly 1 below, so this frame snaps the wheel to
                // _finalAngle before the award is given.
                _currentLerpRotationTime = MaximumRotationTime;
                // A whole-turn difference looks identical, so storing the target modulo 360 as the
                // next start avoids a visible jump when the next spin begins.
                _startAngle = _finalAngle % 360;

                randomFinalAngle = _startAngle;
                _isStarted = false;
                spinSound.Stop();
                if (GameControler.SharedInstance.isMusicOn)
                {
                    EventManage.instance.bgSound.Play();
                }
                GiveAwardByAngle();
            }
            float t = _currentLerpRotationTime / MaximumRotationTime;
            // Quintic ease 6t^5 - 15t^4 + 10t^3 has zero speed at both ends, and t = 0.5 maps to
            // 0.5, so the wheel is halfway round at three seconds.
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            float angle = Mathf.Lerp(_startAngle, _finalAngle, t);
            Circle.transform.eulerAngles = new Vector3(0, 0, angle);
            if (callonce)
            {
                PlayerPrefs.SetInt("isSpin", 1);
                callonce = false;
            }
        }
    }

    public void OnOffLight()
    {
        for (int i = 0; i < lightParent.transform.childCount; i++)
        {
            lightParent.transform.GetChild(i).GetComponent<BulbOnOff>().startLight();
        }
    }

    /// <summary>
    /// Pitch runs 0.8 for one second, 1.0 for four, 0.7 for one, then stays at 0.6: six seconds in
    /// all.
    /// </summary>
    IEnumerator waitForSetPitchOfSound()
    {
        spinSound.pitch = 0.8f;
        yield return new WaitForSeconds(1);
        spinSound.pitch = 1f;
        yield return new WaitForSeconds(4);
        spinSound.pitch = 0.7f;
        yield return new WaitForSeconds(1);
        spinSound.pitch = 0.6f;
    }
    public void WinCoin()
    {
        txtWinCoin.text = string.Empty + getCoin;
        // Hides child 0 and shows child 1 of the wheel screen; WaitCollect reverses this and
        // Activebtn re-shows child 0.
        WhelScreen.transform.GetChild(0).gameObject.SetActive(false);
        WhelScreen.transform.GetChild(1).gameObject.SetActive(true);
        isSpinDone = true;
        isSpinning = false;
        if (SetTimerForSpinWheel.instance.timerObj != null)
        {
            SetTimerForSpinWheel.instance.timerObj.SetActive(true);
        }
        if (instance != null)
        {
            // Only while the ad spin is untaken does a finished spin start the cooldown timer and
            // schedule the notification.
            if (PlayerPrefs.GetInt("CompleteWatchAd") == 0)
            {
                if (RGAdSupportManager.IsVideoAdAvailable(RGAdSupportManager.AdPlacement.Free_Spin.ToString()))
                {
                    btnwatchVideo.SetActive(true);
                    SetTimerForSpinWheel.instance.txtfreeSpin.SetActive(false);
                    SetTimerForSpinWheel.instance.txtspinAgain.SetActive(true);
                }
                SetTimerForSpinWheel.instance.StartTimer(-1);
                EventManage.SharedInstance.SetupNotification();
            }
        }
        if (RGAdSupportManager.Free_Spin_cap_value <= 0)
        {
            btnwatchVideo.SetActive(false);
        }

        // Stores the won amount under "gettingCoin", including a zero payout.
        PlayerPrefs.SetInt("gettingCoin", getCoin);
        backbtn.gameObject.SetActive(true);

    }

    IEnumerator WaitCollect()
    {
        yield return new WaitForSeconds(0.2f);
        EventManage.SharedInstance.CoinCollect.gameObject.SetActive(true);
        GameControler.SharedInstance.isSpinReward = false;
        if (GameControler.SharedInstance.isSoundOn)
        {
        }
        // The running total is the saved "TotalCoin" plus this prize, e.g. 500 + 50 = 550;
        // "TotalCoin" itself is not written here.
        int coin = PlayerPrefs.GetInt("TotalCoin") + getCoin;
        PlayerPrefs.SetInt("runningcoin", coin);
        EventManage.SharedInstance.UpdatingCoins();
        WhelScreen.transform.GetChild(0).gameObject.SetActive(true);
        WhelScreen.transform.GetChild(1).gameObject.SetActive(false);
        WhelScreen.gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("isTime") == 1)
        {
            SetTimerForSpinWheel.instance.isWatchVideo = true;
        }
        yield break;
    }

    public void CollectCoinMenu()
    {
        if (EventManage.SharedInstance != null)
        {
            EventManage.SharedInstance.buttonClick();
        }
        // Setting "isActiveAddBtn" to 1 stops ActiveAdBtn from showing the free-spin label in
        // place of the ad button.
        PlayerPrefs.SetInt("isActiveAddBtn", 1);
        // After the ad spin is collected, "isTime" becomes 1 and the timer returns with the
        // free-spin label, which also makes WaitCollect set isWatchVideo.
        if (PlayerPrefs.GetInt("CompleteWatchAd") == 1)
        {
            PlayerPrefs.SetInt("isTime", 1);
            SetTimerForSpinWheel.instance.timerObj.SetActive(true);
            SetTimerForSpinWheel.instance.txtspinAgain.SetActive(false);
            SetTimerForSpinWheel.instance.txtfreeSpin.SetActive(true);
        }
        StartCoroutine("WaitCollect");
    }
    public void WatchVideo()
    {
        // Ignored mid-spin so a second spin cannot start over the running one.
        if (isSpinning)
        {
            return;
        }
        if (EventManage.SharedInstance != null)
        {
            EventManage.SharedInstance.buttonClick();
        }
        // Without a connection, a localized message from the text data is shown and no ad is
        // requested.
        if (!WebServices.IfInternetIsConnected())
        {
            if (MessageScript.SharedInstance != null)
            {
                Debug.Log("Enter in fb login...");
                MessageScript.SharedInstance.showConnectionMessage(GameControler.SharedInstance.textData["resultObject"]["InternetConectionValidation"][0].ToString(), GameControler.SharedInstance.textData["resultObject"]["ServerConectionValidationHeading"][0].ToString());
            }
            return;
        }
        SetTimerForSpinWheel.instance.txtspinAgain.SetActive(true);
        SetTimerForSpinWheel.instance.txtfreeSpin.SetActive(false);
        // Activebtn is passed as the callback that grants the spin.
        RGAdSupportManager.ShowVideoRewardAd(RGAdSupportManager.AdPlacement.Free_Spin.ToString(), Activebtn);
        Debug.Log("Inter in watch video");
    }

    /// <summary>
    /// Re-shows the wheel panel and spins it, then records "CompleteWatchAd" = 1 so the following
    /// WinCoin skips the timer and notification block.
    /// </summary>
    public void Activebtn()
    {
        Debug.Log("Goto speen wheel ");
        WhelScreen.transform.GetChild(0).gameObject.SetActive(true);
        Debug.Log("Goto speen wheel 1 ");
        GameControler.SharedInstance.isrewardFreespinSeen = true;
        TurnWheel();
        PlayerPrefs.SetInt("CompleteWatchAd", 1);
        ActiveAdBtn(false);
        SetTimerForSpinWheel.instance.txtspinAgain.SetActive(false);
        SetTimerForSpinWheel.instance.txtfreeSpin.SetActive(true);
        PlayerPrefs.SetInt("isSpin", 2);
    }

    /// <summary>
    /// With an ad loaded, the free-spin label shows only when the timer has run out and the ad
    /// button was never activated; otherwise the ad is offered when isShow is true and hidden when
    /// it is false. The visibility is checked again 0.2 s later.
    /// </summary>
    public void ActiveAdBtn(bool isShow)
    {
        if (RGAdSupportManager.IsVideoAdAvailable(RGAdSupportManager.AdPlacement.Free_Spin.ToString()) && isShow)
        {
            if (SetTimerForSpinWheel.instance.remainingSeconds <= 0 && PlayerPrefs.GetInt("isActiveAddBtn") == 0)
            {
                SetTimerForSpinWheel.instance.txtfreeSpin.SetActive(true);
                SetTimerForSpinWheel.instance.txtspinAgain.SetActive(false);
            }
            else
            {
                btnwatchVideo.SetActive(true);
                SetTimerForSpinWheel.instance.txtfreeSpin.SetActive(false);
                SetTimerForSpinWheel.instance.txtspinAgain.SetActive(true);
            }
        }
        else if (RGAdSupportManager.IsVideoAdAvailable(RGAdSupportManager.AdPlacement.Free_Spin.ToString()))
        {
            if (SetTimerForSpinWheel.instance.remainingSeconds <= 0 && PlayerPrefs.GetInt("isActiveAddBtn") == 0)
            {
                SetTimerForSpinWheel.instance.txtfreeSpin.SetActive(true);
                SetTimerForSpinWheel.instance.txtspinAgain.SetActive(false);
            }
            else
            {
                btnwatchVideo.SetActive(false);
                SetTimerForSpinWheel.instance.txtfreeSpin.SetActive(false);
                SetTimerForSpinWheel.instance.txtspinAgain.SetActive(true);
            }
        }

        // checkAdAvailable then resets the watch button from the spin button state and the cap,
        // overriding the visibility set above.
        Invoke("checkAdAvailable", 0.2f);
    }

    /// <summary>
    /// The cap test runs after the ad test, so a cap of zero or less hides the button even when an
    /// ad is loaded.
    /// </summary>
    void checkAdAvailable()
    {
        if (RGAdSupportManager.IsVideoAdAvailable(RGAdSupportManager.AdPlacement.Free_Spin.ToString()) && !spinButton.GetComponent<Button>().interactable)
        {
            btnwatchVideo.SetActive(true);
            Debug.Log("watch video::::::::::::::" + RGAdSupportManager.Free_Spin_cap_value);
        }
        else
        {
            btnwatchVideo.SetActive(false);
            Debug.Log("Watch video not::::::::::::::" + spinButton.GetComponent<Button>().interactable);
        }

        if (RGAdSupportManager.Free_Spin_cap_value <= 0)
        {
            btnwatchVideo.SetActive(false);
        }

        Debug.LogError("Free Spin Caps value::::::::::::::" + RGAdSupportManager.Free_Spin_cap_value);

    }
    /// <summary>
    /// Background music stops while the wheel spins, and Update restarts it at the end if music is
    /// on; the spin sound plays only with sound enabled.
    /// </summary>
    public void PlaySpinSound()
    {
        if (GameControler.SharedInstance.isMusicOn)
        {
            EventManage.instance.bgSound.Stop();
        }
        if (GameControler.SharedInstance.isSoundOn)
        {
            spinSound.Play();
        }
        else
        {
            spinSound.Stop();
        }
    }
}

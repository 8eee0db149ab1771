/*
 * Fills the statistics panel each time it is enabled. The coin total and name come from
 * PlayerPrefs, and the match counts and pictures come from GameControler. updateStatistics writes
 * them all to the panel's texts and images and fills the level bar from the multiplayer win and
 * loss counts only.
 */
using UnityEngine;
using UnityEngine.UI;



public class StatisticsScript : MonoBehaviour
{

    public static StatisticsScript instance;


    public int computerWin, computerLose, multiplayerWin, multiplayerLose, totalCoin;
    public string userName;

    public Sprite countrySprite, playerSprite;

    public Image ImgCountry, ImgPlayer;
    public Text txtComputerWin, txtComputerLose, txtMultiplayerWin, txtMultiplayerLose, txtCoin, txtName;

    void Awake()
    {
        instance = this;
    }

    //----------------------------------------------------------------------------
    void OnEnable()
    {
        Debug.Log("Statistics Update.........");
        // Read afresh on every enable, so the panel reflects coins earned since it was last shown.
        totalCoin = PlayerPrefs.GetInt("TotalCoin");
        userName = string.Empty + PlayerPrefs.GetString("fbname");

        computerWin = GameControler.SharedInstance.win_com_MatchesCount;
        computerLose = GameControler.SharedInstance.loss_com_MatchesCount;
        multiplayerWin = GameControler.SharedInstance.winMatchesCount;
        multiplayerLose = GameControler.SharedInstance.lossMatchesCount;
        countrySprite = GameControler.SharedInstance.userCountryPic;
        playerSprite = GameControler.SharedInstance.userProfielPic;
        updateStatistics();

    }
    //----------------------------------------------------------------------------

    //----------------------------------------------------------------------------
    public void updateStatistics()
    {
        txtName.text = string.Empty + userName;
        txtCoin.text = string.Empty + totalCoin;

        txtComputerWin.text = string.Empty + computerWin;
        txtComputerLose.text = string.Empty + computerLose;
        txtMultiplayerWin.text = string.Empty + multiplayerWin;
        txtMultiplayerLose.text = string.Empty + multiplayerLose;

        ImgCountry.sprite = countrySprite;
        ImgPlayer.sprite = playerSprite; 


        // Per the log, entries 0, 1 and 2 are level, score and score needed; only the multiplayer
        // counts are passed, not the computer ones.
        float[] subScore = GameControler.SharedInstance.getPlayerStates(GameControler.SharedInstance.winMatchesCount, GameControler.SharedInstance.lossMatchesCount);
        // Fill is score over needed score: 30 of 120 gives 0.25, and the label below reads
        // "30/120".
        float barValue = subScore[1] / subScore[2];
        Debug.Log("level = " + subScore[0] + "   score = " + subScore[1] + "  needed score = " + subScore[2] + " barValue = " + barValue);
        if (levelBar == null)
        {
            Debug.LogError("level Bar is null");
        }

        levelBar.fillAmount = barValue;
        levelBarText.text = string.Empty + subScore[1] + "/" + subScore[2];

    }
    public Image levelBar;
    public Text levelBarText;
    //----------------------------------------------------------------------------
}

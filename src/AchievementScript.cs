/*
 * Unlocks Google Play achievements when a saved win counter or the current win streak exactly
 * equals a threshold. The two public entry points, one for multiplayer wins and one for wins
 * against the computer, each check one set of thresholds and then call their matching second
 * method to check a further set, so one call covers both. Totals are read from the PlayerPrefs
 * keys "WinMatchCount" and "WinComputerMatchCount", and streaks from GameControler.SharedInstance.
 * The counters must already include the win being reported when these methods run. Every unlock is
 * skipped while GooglePlayIntegration.SharedInstance is null, but the log lines still run.
 */
using UnityEngine;

public class AchievementScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until this component has awakened and then points to
    /// whichever instance awoke last.
    /// </summary>
    public static AchievementScript instance;

    // Use this for initialization
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Checks multiplayer totals of 5, 20, 50 and 300, multiplayer streaks of 3 and 7, and a
    /// combined total of 20, then hands off to totalWinVsMultiplayer2 for the other thresholds.
    /// </summary>
    public void totalWinVsMultiplayer()
    {
        // The test is equality, not "at least": a count of 5 unlocks, but 6 matches no branch, so
        // a threshold is only reached on the call where the counter lands on it exactly.
        if (PlayerPrefs.GetInt("WinMatchCount", 0) == 5) {
            // Without a Google Play integration instance the unlock is silently skipped and is not
            // retried later by this class.
            if (GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement ("ACHIEVEMENT_ID_MULTIPLAYER_WINS_5", 100);
           
            Debug.Log("Enter in 25 win matches multiplayer....");
        }
        else if (PlayerPrefs.GetInt("WinMatchCount", 0) == 20) {
            if (GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_WINS_20", 100);       
            Debug.Log("Enter in 25 win matches multiplayer....");

        }
        else if (PlayerPrefs.GetInt("WinMatchCount", 0) == 50) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_WINS_50", 100);
            Debug.Log("Enter in 100 win matches multiplayer....");

        }
        else if (PlayerPrefs.GetInt("WinMatchCount", 0) == 300) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_WINS_300", 100);
            Debug.Log("Enter in 500 win matches multiplayer....");

        }
        // This chain is separate from the totals chain above, so one call can unlock both a total
        // and a streak achievement.
        if (GameControler.SharedInstance.consecutuiveMultiPlayerWin == 3) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement ("ACHIEVEMENT_ID_MULTIPLAYER_STREAK_3", 100);
            Debug.Log("Enter in 5 win matches consecutive multiplayer....");

        }
        else if (GameControler.SharedInstance.consecutuiveMultiPlayerWin == 7) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_STREAK_7", 100);
            Debug.Log("Enter in 10 win matches consecutive multiplayer....");

        }
        // Adds both modes: for example 12 multiplayer wins plus 8 computer wins gives 20 and
        // unlocks the combined achievement. The same test runs in totalWinVsComputer, so whichever
        // mode's win brings the sum to 20 can trigger it.
        if (PlayerPrefs.GetInt("WinMatchCount", 0) + PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 20) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_TOTAL_WINS_20", 100);
        }


        // Called last so the second set of thresholds is checked on every call, whichever branch
        // above matched.
        totalWinVsMultiplayer2();
    }

    /// <summary>
    /// Second threshold set for multiplayer: totals of 25, 100 and 500, streaks of 5 and 10, and a
    /// combined total of 10.
    /// </summary>
    public void totalWinVsMultiplayer2()
    {
        if (PlayerPrefs.GetInt("WinMatchCount", 0) == 25) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_WINS_25", 100);
            Debug.Log("Enter in 25 win matches multiplayer....");

        }
        else if (PlayerPrefs.GetInt("WinMatchCount", 0) == 100) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_WINS_100", 100);
            Debug.Log("Enter in 100 win matches multiplayer....");

        }
        else if (PlayerPrefs.GetInt("WinMatchCount", 0) == 500) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_WINS_500", 100);
            Debug.Log("Enter in 500 win matches multiplayer....");

        }
        // Streaks 5 and 10 sit here, while 3 and 7 are checked in totalWinVsMultiplayer, so both
        // methods must run to cover every streak value.
        if (GameControler.SharedInstance.consecutuiveMultiPlayerWin == 5) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_STREAK_5", 100);
            Debug.Log("Enter in 5 win matches consecutive multiplayer....");

        }
        else if (GameControler.SharedInstance.consecutuiveMultiPlayerWin == 10) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_MULTIPLAYER_STREAK_10", 100);
            Debug.Log("Enter in 10 win matches consecutive multiplayer....");

        }
        // Combined total of 10, for example 4 multiplayer wins plus 6 computer wins; this is also
        // checked in totalWinVsComputer2.
        if (PlayerPrefs.GetInt("WinMatchCount", 0) + PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 10) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_TOTAL_WINS_10", 100);
        }
    }

    /// <summary>
    /// Mirrors totalWinVsMultiplayer, but reads "WinComputerMatchCount" and
    /// consecutuiveComputerWin, then hands off to totalWinVsComputer2.
    /// </summary>
    public void totalWinVsComputer()
    {
        if (PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 5) {
            if(GooglePlayIntegration.SharedInstance!=null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_WINS_5", 100);
            Debug.Log("Enter in 25 win matches computer....");

        }
        else if (PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 20) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_WINS_20", 100);
            Debug.Log("Enter in 25 win matches computer....");

        }
        else if (PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 50) {
            if(GooglePlayIntegration.SharedInstance!=null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_WINS_50", 100);
            Debug.Log("Enter in 100 win matches computer....");

        }
        else if (PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 300) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_WINS_300", 100);
            Debug.Log("Enter in 500 win matches computer....");

        }
        // The computer streak counter is kept separately from the multiplayer one, so the two
        // modes' streaks never combine.
        if (GameControler.SharedInstance.consecutuiveComputerWin == 3) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_STREAK_3", 100);
            Debug.Log("Enter in 3 win matches consecutive computer player....");

        }
        else if (GameControler.SharedInstance.consecutuiveComputerWin == 7) {
            if(GooglePlayIntegration.SharedInstance!=null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_STREAK_7", 100);
            Debug.Log("Enter in 7 win matches consecutive computer player....");

        }
        // Same combined test as in totalWinVsMultiplayer, so a computer win that brings the sum to
        // 20 also unlocks it.
        if (PlayerPrefs.GetInt("WinMatchCount", 0) + PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 20) {
            if(GooglePlayIntegration.SharedInstance!=null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_TOTAL_WINS_20", 100);
        }
        // Runs the second computer threshold set after the checks above.
        totalWinVsComputer2();
    }

    /// <summary>
    /// Second threshold set for computer wins: totals of 25, 100 and 500, streaks of 5 and 10, and
    /// a combined total of 10.
    /// </summary>
    public void totalWinVsComputer2()
    {
        if (PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 25) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_WINS_25", 100);
            Debug.Log("Enter in 25 win matches computer....");

        }
        else if (PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 100) {
            if(GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_WINS_100", 100);
            Debug.Log("Enter in 100 win matches computer....");

        }
        else if (PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 500) {
            if (GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_WINS_500", 100);
            Debug.Log("Enter in 500 win matches computer....");

        }
        if (GameControler.SharedInstance.consecutuiveComputerWin == 5) {
            if (GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_STREAK_5", 100);
            Debug.Log("Enter in 5 win matches consecutive computer player....");

        }
        else if (GameControler.SharedInstance.consecutuiveComputerWin == 10) {
            if (GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_COMPUTER_STREAK_10", 100);
            Debug.Log("Enter in 10 win matches consecutive computer player....");

        }
        // Combined total of 10 across both modes, the same test as at the end of
        // totalWinVsMultiplayer2.
        if (PlayerPrefs.GetInt("WinMatchCount", 0) + PlayerPrefs.GetInt("WinComputerMatchCount", 0) == 10) {
            if (GooglePlayIntegration.SharedInstance != null)
                GooglePlayIntegration.SharedInstance.UnlockAchievement("ACHIEVEMENT_ID_TOTAL_WINS_10", 100);
        }
    }
}

/*
 * Tracks runs, wickets and balls for the running challenge and decides its outcome.
 * ChallengeManager calls SetChallangeData to copy the chosen challenge's targets and rewards.
 * Gameplay events raised through GameplayCommunication then feed the counters, and every change
 * re-checks the end conditions. Victory or failure, each delayed by two seconds, resets the
 * counters and displays, raises the reset event and updates cash, fans and the unlock count
 * through PFab.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    int runs;
    int wickets;
    int balls;
    int ballsInOver;
    int overs;

    int challengeRuns;
    int challengeWickets;
    int challengeBalls;
    int cashReward;
    public int fanReward;
    /// <summary>
    /// Bonus fans earned from boundaries during the current challenge. They are added to the reward
    /// or penalty at the end and then cleared.
    /// </summary>
    public int extraFans;
    int challengeUnlockNumber;

    public ChallengeManager CM;
   
    public GameObject successPanel;
    public GameObject failurePanel;
    public GameObject UICanvas;
    public GameObject ChallangePanel;
    public GameObject gameplayCanvas;
   
    public Text runsText;
    public Text ballsText;
    public Text wicketsText;
    public Text RunsGameplay;
    public Text WicketsGameplay;
    public Text OversFirstDigit;
    public Text OversSecondDigit;
    public GameObject AdManager;
    string challengeUnlocked;
    /// <summary>
    /// The saved unlock count, read in SetChallangeData. It decides which tutorial objects show and
    /// is the floor for the count sent on victory.
    /// </summary>
    int _challengeUnlocked;
    public GameObject ShotIndicator;
    public GameObject GuageMeterInstruction;
    public GameObject GuageInstruction;
    public GameObject ShotInstruction;
    public GameObject ShotBg;
    public Button ShotMeterBtn;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
       GameplayCommunication.OnScoreResultSuccess += HandleScoreResultSuccess;
       GameplayCommunication.OnUserOutByCatchOrBoldSuccess += HandleUserOutByCatchOrBoldSuccess;
       GameplayCommunication.OnThrowBallSuccess += HandleThrowBallSuccess;
    }
    void OnDisable()
    {
      GameplayCommunication.OnScoreResultSuccess -= HandleScoreResultSuccess;
      GameplayCommunication.OnUserOutByCatchOrBoldSuccess -= HandleUserOutByCatchOrBoldSuccess;
      GameplayCommunication.OnThrowBallSuccess -= HandleThrowBallSuccess;
    }

    public void SetChallangeData()
    {
       
        challengeRuns = CM.GetComponent<ChallengeManager>().challenge.ChallengeRuns;
        challengeWickets = CM.GetComponent<ChallengeManager>().challenge.ChallengeWickets;
        challengeBalls = CM.GetComponent<ChallengeManager>().challenge.ChallengeBalls;
        cashReward = CM.GetComponent<ChallengeManager>().challenge.ChallangeCashAward;
        fanReward = CM.GetComponent<ChallengeManager>().challenge.ChallangeFanAward;
        challengeUnlockNumber = CM.GetComponent<ChallengeManager>().challenge.ChallangeUnlockNumber;
        runsText.text = challengeRuns.ToString();
        ballsText.text = challengeBalls.ToString();
        wicketsText.text = challengeWickets.ToString();
       PF_PlayerData.titleData.TryGetValue("ChallengeUnlocked", out challengeUnlocked);
                    int.TryParse(challengeUnlocked, out _challengeUnlocked);
      
        disableTutorial();
        // Loads the current Fans statistic into PFab, so decrementFans compares against it on
        // failure.
        PFab.Instance.getFansVariable();

    }
   
    public void isGameOver()
    {
       
        // Runs are checked first and cancel any pending failure. If the ball that ends the innings
        // is counted before its runs arrive, reaching the target within two seconds still turns
        // the result into a win.
        if (runs >= challengeRuns)
        {
            CancelInvoke("failure");
            Invoke("victory", 2);
        }
        else if (wickets == challengeWickets)
        {
            // Wickets must equal the target exactly, while runs and balls only need to reach
            // theirs.
            Invoke("failure", 2);
        }
        else if(balls>= challengeBalls)
        {
            Invoke("failure", 2);
        }
        
       
        
    }
    public void victory()
    {
        ShotMeterBtn.interactable = false;
        UICanvas.SetActive(true);
        ChallangePanel.SetActive(false);
        successPanel.SetActive(true);
        gameplayCanvas.GetComponent<Canvas>().enabled = false;
        WicketsGameplay.text = "" + 0;
        RunsGameplay.text = "" + 0;
        OversFirstDigit.text = "" + 0;
        OversSecondDigit.text = "" + 0;
        runs = 0;
        wickets =0;
        balls=0;
        overs=0;
        GameplayCommunication.RaiseResetGameplayValuesOnGameEnd();
        // Cash is added locally before incrementFans, whose upload sends the money too; in the
        // other order the reward would wait for the next upload.
        PFab.Instance.incrementCash(cashReward);
        // fanReward itself grows: a reward of 10 with three extra fans sends 13. The unlock count
        // sent is the larger of the saved count and this challenge's number plus one, so saved 3
        // with number 1 sends 3, and saved 1 with number 1 sends 2.
        fanReward = fanReward+extraFans;
        // A replayed challenge keeps the challenges already unlocked.
        PFab.Instance.incrementFans(fanReward, Mathf.Max(_challengeUnlocked, challengeUnlockNumber+=1));
        extraFans = 0;
       
    }

    public void failure()
    {
        ShotMeterBtn.interactable = false;
        UICanvas.SetActive(true);
        ChallangePanel.SetActive(false);
        failurePanel.SetActive(true);
        gameplayCanvas.GetComponent<Canvas>().enabled = false;
        WicketsGameplay.text = "" + 0;
        RunsGameplay.text = "" + 0;
        OversFirstDigit.text = "" + 0;
        OversSecondDigit.text = "" + 0;
        runs = 0;
        wickets = 0;
        balls = 0;
        overs = 0;
        GameplayCommunication.RaiseResetGameplayValuesOnGameEnd();
        // The penalty is this challenge's fan reward plus boundary bonuses: 10 plus 2 asks PFab to
        // remove 12.
        PFab.Instance.decrementFans(fanReward + extraFans);
        extraFans = 0;
       
    }
    void HandleScoreResultSuccess(int score)
    {
        incrementRuns(score);
    }

    void HandleUserOutByCatchOrBoldSuccess(string result)
    {
        incrementWickets();
    }
    void HandleThrowBallSuccess()
    {
        incrementBalls();
    }
    public void incrementRuns(int x)
    {
        runs = runs + x;
        RunsGameplay.text = "" + runs;

        extraFansCheck(x);
        isGameOver();
    }
    public void incrementWickets()
    {
        wickets++;
        WicketsGameplay.text = "" + wickets;
        isGameOver();
    }
    public void incrementBalls()
    {
        balls++;
        ballsInOver = balls;
        overs = 0;
        // Splits balls into completed overs and balls of the current over by repeated subtraction:
        // 14 balls gives 2 and 2, and 6 balls gives 1 and 0.
        while (ballsInOver / 6 != 0)
        {
            ballsInOver = ballsInOver - 6;
            overs++;
        }
        OversFirstDigit.text = "" + overs;
        OversSecondDigit.text = "" + ballsInOver;
        disableTutorial();
        isGameOver();
    }
    void disableTutorial()
    {
        // ShotIndicator is shown whatever the count. The guide objects appear only when the count
        // is 0 and hide for any positive count; a negative count leaves them as they were.
        if (_challengeUnlocked <= 4)
        {
            ShotIndicator.SetActive(true);
        }
        else if (_challengeUnlocked > 4)
        {
            ShotIndicator.SetActive(true);
        }
        if (_challengeUnlocked == 0)
        {
          
            GuageInstruction.SetActive(true);
            ShotInstruction.SetActive(true);
            ShotBg.SetActive(true);
        }
        else if (_challengeUnlocked > 0)
        {
            GuageInstruction.SetActive(false);
            ShotInstruction.SetActive(false);
            ShotBg.SetActive(false);
        }
        if (_challengeUnlocked == 0)
        {
            GuageMeterInstruction.SetActive(true);
        }
        else if (_challengeUnlocked > 0)
        {
            GuageMeterInstruction.SetActive(false);
        }

    }
    void extraFansCheck(int x)
    {
        // A four adds one bonus fan and a six adds two; other scores add none.
        if (x == 4)
        {
            extraFans = extraFans + 1;
        }
        else if (x == 6)
        {
            extraFans = extraFans + 2;
        }

    }
}

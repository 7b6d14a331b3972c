/*
 * Holds a table of challenge definitions, enables their buttons from the saved unlock count, and
 * starts the chosen challenge when the player has enough energy. setChallange must pick the
 * challenge before Play runs. Play charges the challenge's energy cost, removes any object tagged
 * Baller, opens the gameplay canvas, raises the new-game event and hands the challenge to
 * ScoreManager.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Challenge
{
    public int ChallengeBalls;
    public int ChallengeRuns;
    public int ChallengeWickets;
    public int ChallangeFanAward;
    public int ChallangeCashAward;
    public int ChallangeFansPenalty;
    public int ChallangeEnergy;
    public int ChallangeUnlockNumber;
   
}
public class ChallengeManager : MonoBehaviour
{
    public GameObject AdManager;
    public Challenge [] CHALLENGES;
    public Challenge challenge;
	public AuthenticationController AC;
    public GameObject outOfEnergyPopup;
    int energy;
    public GameObject scoreManager;
    int challengesUnlocked;
    public GameObject gameplayCanvas;
    public Button ShotMeterBtn;
    public Button[] challangeButtons;
    string challengeUnlocked;
    public void enableChallenges()
    {
        PF_PlayerData.titleData.TryGetValue("ChallengeUnlocked", out challengeUnlocked);
        int.TryParse(challengeUnlocked, out challengesUnlocked);
        // Enables buttons 0 through the saved count inclusive, so a count of 2 enables three
        // buttons. A missing or non-numeric count parses to 0 and enables only the first button.
        for (int i = 0; i <= challengesUnlocked;i++ )
        { 
                challangeButtons[i].interactable = true;
        }
     
    }
    public void setChallange(int x)
    { 
        challenge = CHALLENGES[x];
        
    }
    public void Play()
    {
        energy = AC.GetComponent<AuthenticationController>()._energy;
        if(energy < challenge.ChallangeEnergy)
        {
            outOfEnergyPopup.SetActive(true);
           
        }

        if(energy >= challenge.ChallangeEnergy)
        {
            if (GameObject.FindGameObjectWithTag("Baller"))
            {
                Destroy(GameObject.FindGameObjectWithTag("Baller").gameObject);
            }
           gameplayCanvas.GetComponent<Canvas>().enabled = true;
            ShotMeterBtn.interactable = true;
            GameplayCommunication.RaiseStartNewGame();
            AC.SubVC(challenge.ChallangeEnergy);
            scoreManager.GetComponent<ScoreManager>().SetChallangeData();


        }

    }
}

/*
 * Fills in the failure popup each time it is shown: it turns the lobby on, shows an interstitial
 * ad, displays the current challenge's fan award with a minus sign, and switches to background
 * music.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailurePopup : MonoBehaviour
{

    public GameObject AdsManager;
	public GameObject SoundManager;
    public GameObject challangeManager;
    public GameObject LobbyScreen;

	int fans;
    public Text fansTxt;
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        LobbyScreen.SetActive(true);//needed to show Cash
	    AdsManager.GetComponent<Ads>().showInterstitialAd();
		this.fans = this.challangeManager.GetComponent<ChallengeManager> ().challenge.ChallangeFanAward;
        fansTxt.text = "- " + fans;
		this.SoundManager.GetComponent<SoundManager> ().PlayBgMusicOnGameOver ();

    }
}

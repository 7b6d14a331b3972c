/*
 * Fills in the success popup whenever it is shown: it turns the lobby on, shows an interstitial
 * ad, displays the fan reward, bonus fans and challenge cash award, and switches to background
 * music.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessPopup : MonoBehaviour
{

	public GameObject AdsManager;
	public GameObject SoundManager;
	public GameObject challangeManager,ScoreManager;
	public GameObject LobbyScreen;

	int fans,cash,bonusFans;
	public Text fansTxt,cashTxt,bonusFansTxt;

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
		// Values are read at enable time, so ScoreManager must hold the final rewards before this
		// popup is activated.
		this.fans = this.ScoreManager.GetComponent<ScoreManager> ().fanReward;
        this.bonusFans = this.ScoreManager.GetComponent<ScoreManager>().extraFans;
		this.cash = this.challangeManager.GetComponent<ChallengeManager> ().challenge.ChallangeCashAward;
		fansTxt.text = "+ " + fans;
        cashTxt.text = "+ " + cash;
        bonusFansTxt.text = "+ " + bonusFans;
        this.SoundManager.GetComponent<SoundManager> ().PlayBgMusicOnGameOver ();
	}
}

/*
 * Plays match audio and effects in response to gameplay events, and shows the tutorial panel on
 * the first launch only. A score of 6 or 4 spawns a celebration particle, plays its shot clip with
 * crowd chatter, triggers four light animators and plays the impact sound; any other score plays
 * only the lighter impact clip. Outs play the out clip, with an extra bowled impact. The bat woosh
 * is skipped while its source is already playing. A new game swaps background music for gameplay
 * audio, and PlayBgMusicOnGameOver swaps back.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource GameplayAS,BGMusicAS,ShotSoundAS,CrowdChatterOnShotAS,BallImpactAS,BatWooshAS;

	public AudioClip ShotSoundSixClip,ShotSoundFourClip,ShotSoundOutClip,CrowdChatterOnShotClip,BallImpactShot,BallImpactShotOneToThree,BallImpactBold,BatWooshClip;

	public GameObject CelebrationParticle;

	public Animator lights1,lights2,lights3,lights4;

	public GameObject tutorialPanel;
	// Use this for initialization
	void Start () {
		if(!PlayerPrefs.HasKey("tutorial"))
		{
			tutorialPanel.SetActive (true);
			// The saved key keeps the tutorial from showing again on later launches.
			PlayerPrefs.SetInt ("tutorial", 1);
		}
	}

	void OnEnable()
	{
		GameplayCommunication.OnScoreResultSuccess += HandleScoreResultSuccess;
		GameplayCommunication.OnBatWooshSoundSuccess += HandleBatWooshSoundSuccess;
		GameplayCommunication.OnStartNewGameSuccess += HandleStartNewGameSuccess;
		GameplayCommunication.OnUserOutByCatchOrBoldSuccess += HandleUserOutByCatchOrBoldSuccess;
	}

	void OnDisable()
	{
		GameplayCommunication.OnScoreResultSuccess -= HandleScoreResultSuccess;
		GameplayCommunication.OnBatWooshSoundSuccess -= HandleBatWooshSoundSuccess;
		GameplayCommunication.OnStartNewGameSuccess -= HandleStartNewGameSuccess;
		GameplayCommunication.OnUserOutByCatchOrBoldSuccess -= HandleUserOutByCatchOrBoldSuccess;
	}

	void HandleScoreResultSuccess (int score)
	{
		if (score == 6) {
			Instantiate (CelebrationParticle, new Vector3 (2.0f, 5.0f, -6.48f), Quaternion.identity);
			ShotSoundAS.PlayOneShot (ShotSoundSixClip);
			CrowdChatterOnShotAS.PlayOneShot (CrowdChatterOnShotClip);

			lights1.SetTrigger("Activate");
			lights2.SetTrigger("Activate");
			lights3.SetTrigger("Activate");
			lights4.SetTrigger("Activate");
			BallImpactAS.PlayOneShot(BallImpactShot);
			
		} else if (score == 4) {
			Instantiate (CelebrationParticle, new Vector3 (2.0f, 5.0f, -6.48f), Quaternion.identity);
			ShotSoundAS.PlayOneShot (ShotSoundFourClip);
			CrowdChatterOnShotAS.PlayOneShot (CrowdChatterOnShotClip);

			lights1.SetTrigger("Activate");
			lights2.SetTrigger("Activate");
			lights3.SetTrigger("Activate");
			lights4.SetTrigger("Activate");
			BallImpactAS.PlayOneShot(BallImpactShot);
		}else{
			BallImpactAS.PlayOneShot(BallImpactShotOneToThree);
		}
	}

	void HandleBatWooshSoundSuccess ()
	{
		if (!BatWooshAS.isPlaying) {
			BatWooshAS.PlayOneShot (BatWooshClip);
		}
	}

	void HandleUserOutByCatchOrBoldSuccess (string result)
	{
		// Only the exact string "BoldWickets" adds the bowled impact; the out clip plays for every
		// result.
		if (result == "BoldWickets") {
			BallImpactAS.PlayOneShot (BallImpactBold);
		}
		ShotSoundAS.PlayOneShot (ShotSoundOutClip);
	}

	void HandleStartNewGameSuccess()
	{
		CustomStart();
	}

	void CustomStart(){

		BGMusicAS.Stop();
		GameplayAS.Play();
	}


	public void PlayBgMusicOnGameOver()
	{
		BGMusicAS.Play();
		GameplayAS.Stop();
	}

	// Update is called once per frame
	void Update () {

	}
}

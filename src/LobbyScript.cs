/*
 * Lobby screen hooks: on enable it tells the authentication controller the lobby is showing and
 * cancels its timer invoke, and on disable it cancels that invoke again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyScript : MonoBehaviour
{
    public GameObject AC;
	public GameObject CM;

	public Button GlobalLBButton;
    // Use this for initialization
    void Start()
    {
       	// Gives the global leaderboard button initial UI focus.
       	GlobalLBButton.Select();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        AC.GetComponent<AuthenticationController>().onLobbyEnable();
        AC.GetComponent<AuthenticationController>().cancelTimerInvoke();
    }

    void OnDisable()
    {
        AC.GetComponent<AuthenticationController>().cancelTimerInvoke();
    }

	void unlockChallenges() {
		CM.GetComponent<ChallengeManager>().enableChallenges();
	}
}

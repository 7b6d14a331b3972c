/*
 * Plays the matching on-screen animation for each ball's runs or dismissal, using a flag so that
 * an out does not also show a zero.
 */
using UnityEngine;

public class UIScoreFlowIndication : MonoBehaviour {

	public Animator Zero,One,Two,Three,Four,Six,Out,CatchOut;

	bool isPlayerOut;

	void OnEnable () {
		GameplayCommunication.OnScoreResultSuccess += HandleScoreResultSuccess;
		GameplayCommunication.OnUserOutByCatchOrBoldSuccess += HandleUserOutByCatchOrBoldSuccess;
	}

	void OnDisable()
	{
		GameplayCommunication.OnScoreResultSuccess -= HandleScoreResultSuccess;
		GameplayCommunication.OnUserOutByCatchOrBoldSuccess -= HandleUserOutByCatchOrBoldSuccess;
	}

	void HandleUserOutByCatchOrBoldSuccess (string result)
	{
		if (result == "BoldWickets") {
			Out.SetTrigger("Activate");
		}else if(result == "CatchOut"){
			CatchOut.SetTrigger("Activate");
		}
		// Set by an out event and cleared after the next score. A bowled followed by a score of 0
		// shows only Out, while 0 with no out shows Zero.
		isPlayerOut = true;
	}

	void HandleScoreResultSuccess (int score)
	{
		// Scores other than 0, 1, 2, 3, 4 and 6 trigger nothing but still clear the flag.
		if (score == 6) {
			Six.SetTrigger("Activate");

		}else if(score == 4){
			Four.SetTrigger("Activate");

		}else if(score == 3){
			Three.SetTrigger("Activate");

		}else if(score == 2){
			Two.SetTrigger("Activate");
			
		}else if(score == 1){
			One.SetTrigger("Activate");

		}else if(score == 0 && !isPlayerOut){
			Zero.SetTrigger("Activate");

		}

		isPlayerOut = false;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Hides the assigned UI canvas whenever a new game starts, listening only while this component is
 * enabled.
 */
using UnityEngine;

public class UICanvasTurnOff : MonoBehaviour {

    public GameObject UICanvas;
    void OnEnable()
    {
        GameplayCommunication.OnStartNewGameSuccess += HandleStartNewGameSuccess;
    }
    void OnDisable()
    {
        GameplayCommunication.OnStartNewGameSuccess -= HandleStartNewGameSuccess;
    }

    void HandleStartNewGameSuccess()
    {
        UICanvas.SetActive(false);
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Gates the kit-purchase buttons on the player's cash each time the panel opens: below 1000, all
 * four kits are disabled and a buy-cash panel appears; otherwise they are enabled. Buying a kit
 * subtracts 1000.
 */
using UnityEngine;
using UnityEngine.UI;

public class KitsChange : MonoBehaviour {

    public AuthenticationController AC;

    int _money;
    public Button redkit, greenkit, bluekit, yellowkit;
    public GameObject buycashPanel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // If money does not parse, TryParse leaves _money at 0, so the kits end up locked.
        int.TryParse(AC.GetComponent<AuthenticationController>().money, out _money);
        if (_money < 1000)
        {
            redkit.interactable = false;
            greenkit.interactable = false;
            bluekit.interactable = false;
            yellowkit.interactable = false;
            buycashPanel.SetActive(true);
        }
        else if(_money >= 1000)
        {
            redkit.interactable = true;
            greenkit.interactable = true;
            bluekit.interactable = true;
            yellowkit.interactable = true;
        }
        
    }

    void OnDisable()
    {
        buycashPanel.SetActive(false);
    }

    public void buyKit()
    {
        AC.subtractCash(1000);
    }
}

/*
 * Trades 50 cash for one unit of energy once the parsed money balance reaches 50; otherwise it
 * does nothing.
 */
using UnityEngine;

public class BuyEnergy : MonoBehaviour
{
    public AuthenticationController AC;
	
    int cash;
    public void BuyEnergyForCash()
    {
        int.TryParse(AC.GetComponent<AuthenticationController>().money, out cash);
        if(cash >=50)
        {
            AC.AddVC(1);
            AC.subtractCash(50);
        }
    }
}

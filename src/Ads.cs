using UnityEngine;

/// <summary>
/// Ads manager: shows an interstitial ad unless the player has removed ads.
/// </summary>
public class Ads : MonoBehaviour
{
    public void showInterstitialAd()
    {
        if (PlayerPrefs.GetInt("IsAdRemoved") == 1)
        {
            return;
        }
        AdNetwork.ShowInterstitial();
    }
}

// Stand-in for the ad network: showing an interstitial prints that one was shown.
using UnityEngine;

public static class AdNetwork
{
    public static void ShowInterstitial()
    {
        Engine.Print("[ad] interstitial shown");
    }
}

// Stand-ins for the ad services: no ad network here, they only log the calls the game makes.
using UnityEngine;

public class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();

    public static AdmobAd Instance()
    {
        return instance;
    }

    public void LoadInterstitialAd(bool show)
    {
        Debug.Log("AdmobAd: interstitial ad loaded");
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("AdmobAd: interstitial ad shown");
    }
}

public class AdsHandler
{
    public static readonly AdsHandler Instance = new AdsHandler();

    public void LoadAd()
    {
        Debug.Log("AdsHandler: ad loaded");
    }
}

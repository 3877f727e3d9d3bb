// Stand-in for the AdMob ad service, which is not rebuilt here: it only logs that an ad was
// asked for.
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public static AdMob Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdMob: interstitial asked for");
    }

    public void ShowInterstitialBanner()
    {
        Debug.Log("AdMob: interstitial banner asked for");
    }
}

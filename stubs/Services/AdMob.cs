// Stand-in for the AdMob wrappers (admobAds, UI_GoogleADShow), an ad service: they only log.
using UnityEngine;

public class admobAds
{
    public static admobAds Instance = new admobAds();

    public void cShow() { Debug.Log("AdMob stand-in: interstitial"); }
    public void JShow() { Debug.Log("AdMob stand-in: rewarded video"); }
}

public class UI_GoogleADShow
{
    public static UI_GoogleADShow Instence = new UI_GoogleADShow();

    public void RequestInterstitial(string unitId) { Debug.Log("AdMob stand-in: request interstitial"); }
    public void RequestRewardBasedVideo(string unitId) { Debug.Log("AdMob stand-in: request rewarded video"); }
}

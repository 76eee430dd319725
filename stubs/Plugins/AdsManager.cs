// Stand-in for the ad plug-in, which is not rebuilt here: no network and no ads; it prints each
// call and keeps whether the banner and the interstitial would be showing.
using UnityEngine;

public class AdsManager
{
    static AdsManager shared = new AdsManager();
    public bool BannerShowing;
    public bool InterstitialShowing;

    public static AdsManager SharedObject() { return shared; }
    public void ShowBanner() { BannerShowing = true; MonoBehaviour.print("Ads: ShowBanner"); }
    public void HideBanner() { BannerShowing = false; MonoBehaviour.print("Ads: HideBanner"); }
    public void ShowAdmobInterstitial() { InterstitialShowing = true; MonoBehaviour.print("Ads: ShowAdmobInterstitial"); }
    public void HideAdmobInterstitial() { InterstitialShowing = false; MonoBehaviour.print("Ads: HideAdmobInterstitial"); }
}

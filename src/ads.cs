/*
 * Sets up Appodeal ads at start and records ad outcomes in static flags that other code can poll.
 * Interstitials are initialized only when ads are not disabled in player settings, but rewarded
 * video is always initialized. RewardedVideoFinished is written when a rewarded video closes.
 * INTERSTITIALFinished becomes false while an interstitial is shown and true when one fails to
 * load, closes or is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class ads : MonoBehaviour, IRewardedVideoAdListener,IInterstitialAdListener
{
    private string appKey;
    public static float adsInterval=60f;
    public static float nextAdsshowingTime;
    public static bool RewardedVideoFinished;
    public static bool INTERSTITIALFinished;

    void Start()
    {
        appKey = "YOUR_APPODEAL_APP_KEY";
        initAds();
    }

    void initAds()
    {
        Appodeal.setTesting(false);
        Appodeal.disableLocationPermissionCheck();
        if (!MyPlayerSettings.instance.AdsDisabled)
        {
            Appodeal.initialize(appKey, Appodeal.INTERSTITIAL);
            Appodeal.setInterstitialCallbacks(this);
        }

        // This runs outside the AdsDisabled check, so rewarded video stays available even when
        // interstitials are turned off.
        Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);
        Appodeal.setRewardedVideoCallbacks(this);
    }
    public void onRewardedVideoFailedToLoad()
    {
    }
    public void onRewardedVideoShown()
    {
    }
    public void onRewardedVideoClosed(bool finished)
    {
        RewardedVideoFinished = finished;
    }
    public void onRewardedVideoLoaded(bool precache)
    {
    }
    public void onRewardedVideoFinished(double amount, string name)
    {
    }

    public void onInterstitialLoaded(bool isPrecache)
    {
    }

    public void onInterstitialFailedToLoad()
    {
        INTERSTITIALFinished = true;
    }

    public void onInterstitialShown()
    {
        INTERSTITIALFinished = false;
    }

    public void onInterstitialClosed()
    {
        INTERSTITIALFinished = true;
    }

    public void onInterstitialClicked()
    {
        INTERSTITIALFinished = true;
    }


}

// Stand-in for the Appodeal ad SDK (AppodealAds.Unity.Api and .Common), an ad service that is not
// rebuilt: initialize makes ad types loaded, show prints the ad and calls back as a watched ad does.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 1, REWARDED_VIDEO = 2;
        internal static int loaded;
        static IInterstitialAdListener interstitialListener;
        static IRewardedVideoAdListener rewardedVideoListener;

        public static void setTesting(bool test) { }
        public static void disableLocationPermissionCheck() { }
        public static void initialize(string appKey, int adTypes) => loaded |= adTypes;
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitialListener = listener;
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedVideoListener = listener;
        public static bool isLoaded(int adTypes) => (loaded & adTypes) != 0;

        public static bool show(int adTypes, string placement)
        {
            if (!isLoaded(adTypes)) return false;
            Console.WriteLine($"ad: {(adTypes == INTERSTITIAL ? "INTERSTITIAL" : "REWARDED_VIDEO")} at {placement}");
            if (adTypes == INTERSTITIAL)
            {
                interstitialListener.onInterstitialShown();
                interstitialListener.onInterstitialClosed();
            }
            else
            {
                rewardedVideoListener.onRewardedVideoShown();
                rewardedVideoListener.onRewardedVideoFinished(1, placement);
                rewardedVideoListener.onRewardedVideoClosed(true);
            }
            return true;
        }
    }
}

// Stand-in for the Heyzap ads SDK, an ad service: shows nothing; every call is logged and recorded.
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static readonly List<string> Calls = new List<string>();

        public static void Record(string call)
        {
            Debug.Log("Heyzap stand-in: " + call);
            Calls.Add(call);
        }

        public static void SetGdprConsent(bool consent) { Record("SetGdprConsent"); }
        public static void Start(string publisherId, int options) { Record("Start"); }
        public static void AddFacebookTestDevice(string device) { Record("AddFacebookTestDevice"); }
        public static void ShowMediationTestSuite() { Record("ShowMediationTestSuite"); }
    }

    public static class HZVideoAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        public static void Fetch() { HeyzapAds.Record("HZVideoAd.Fetch"); }
        public static void Show() { HeyzapAds.Record("HZVideoAd.Show"); }
        /// <summary>
        /// The listener is dropped here, so no ad state ever reaches it; the SDK passes ad states
        /// to it.
        /// </summary>
        public static void SetDisplayListener(AdDisplayListener listener) { HeyzapAds.Record("HZVideoAd.SetDisplayListener"); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        public static void Fetch() { HeyzapAds.Record("HZIncentivizedAd.Fetch"); }
        public static void Show() { HeyzapAds.Record("HZIncentivizedAd.Show"); }
        /// <summary>
        /// Dropped as well, so no ad state, the incentivized result included, reaches this
        /// listener.
        /// </summary>
        public static void SetDisplayListener(AdDisplayListener listener) { HeyzapAds.Record("HZIncentivizedAd.SetDisplayListener"); }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions options) { HeyzapAds.Record("HZBannerAd.Show " + options.Position); }
        public static void Hide() { HeyzapAds.Record("HZBannerAd.Hide"); }
        public static void Destroy() { HeyzapAds.Record("HZBannerAd.Destroy"); }
    }
}

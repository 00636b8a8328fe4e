/*
 * Starts the Heyzap SDK with consent set and preloads its plain and incentivized videos, and asks
 * UI_GoogleADShow for an admob interstitial and a rewarded video. Other code reaches it through
 * the static Instance to show, hide or destroy a banner and to open either video kind. Two display
 * listeners turn SDK events into calls of the callbacks held in Ads. A failed play fetches again
 * and falls back to admobAds, and a close runs the pending callback and then clears it.
 */
using Heyzap;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    private static readonly string m_key = "YOUR_HEYZAP_PUBLISHER_ID";

    /// <summary>
    /// Set by the first Awake only; a later instance logs an error and stays unregistered.
    /// </summary>
    public static AdsManager Instance;
    /// <summary>
    /// Created on the first showBanner call and then reused, so a position set once carries over to
    /// later calls.
    /// </summary>
    private HZBannerShowOptions showOptions;

    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("AdsManager Instance != null");
            return;
        }

        Instance = this;
    }

    void Start()
    {
        HeyzapAds.SetGdprConsent(true);
        HeyzapAds.Start(m_key, HeyzapAds.FLAG_NO_OPTIONS);
        HeyzapAds.AddFacebookTestDevice("YOUR_FACEBOOK_TEST_DEVICE_ID");

        Debug.Log("初始化广告");

        // Both video kinds are fetched once at startup; after that, the listeners fetch again only
        // in their "failed" cases.
        HZVideoAd.Fetch();
        HZIncentivizedAd.Fetch();

        UI_GoogleADShow.Instence.RequestInterstitial("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        UI_GoogleADShow.Instence.RequestRewardBasedVideo("YOUR_ADMOB_REWARDED_UNIT_ID");
    }

    public void textAds()
    {
        Debug.Log("测试广告");
        HeyzapAds.ShowMediationTestSuite();
    }

    #region banner

    public void showBanner(EnumBannerPos pos)
    {
        if (showOptions == null)
        {
            showOptions = new HZBannerShowOptions();
        }

        // Any other pos leaves the earlier Position in place, or the default of a freshly created
        // options object.
        if (pos == EnumBannerPos.e_top)
        {
            showOptions.Position = HZBannerShowOptions.POSITION_TOP;
        }
        else if (pos == EnumBannerPos.e_bottom)
        {
            showOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;
        }

        HZBannerAd.ShowWithOptions(showOptions);

        Debug.Log("显示 <插屏> 广告!");
    }

    public void hideBanner()
    {
        HZBannerAd.Hide();

        Debug.Log("隐藏 <插屏> 广告!");
    }

    public void destroyBanner()
    {
        HZBannerAd.Destroy();

        Debug.Log("销毁 <插屏> 广告!");
    }

    #endregion

    #region videoAds

    /// <summary>
    /// Listener for plain videos, attached by openVideoAds; it captures no instance state.
    /// </summary>
    HZVideoAd.AdDisplayListener hzvListener = delegate (string adState, string adTag)
    {
        switch (adState)
        {
            case "show":
                Debug.Log("播放! 普通视频广告");
                // Records in GameGlobal.AdsCd the moment a plain video began showing.
                GameGlobal.AdsCd = System.DateTime.Now;
                break;
            case "click":
                Debug.Log("点击! 普通视频广告");
                break;
            case "failed":
                // A failed play fetches again for the next call and shows the admob plain ad right
                // away instead.
                HZVideoAd.Fetch();
                Debug.Log("失败! 普通视频广告");
                admobAds.Instance.cShow();
                break;
            case "fetch_failed":
                // A background fetch that fails shows nothing unasked; the next play fails and fetches.
                Debug.Log("获取失败! 普通视频广告");
                break;
            case "hide":
                Debug.Log("关闭! 普通视频广告");
                // The callback is called once and then cleared, so a later close with no new
                // callback set does nothing.
                if (Ads.CVideoCallBack != null)
                {
                    Ads.CVideoCallBack();
                    Ads.CVideoCallBack = null;
                    Debug.Log("普通广告关闭 回调");
                }

                break;
        }
    };

    /// <summary>
    /// The two result events only record the outcome in Ads.m_incentivizedAdState; the "hide" case
    /// reads that value to pick which callback to run.
    /// </summary>
    HZIncentivizedAd.AdDisplayListener hziListener = delegate (string adState, string adTag)
    {
        switch (adState)
        {
            case "show":
                Debug.Log("播放! 激励视频广告");
                break;
            case "click":
                Debug.Log("点击! 激励视频广告");
                break;
            case "failed":
                // Same fallback as the plain listener: fetch again for the next open, then call
                // admobAds.Instance.JShow.
                HZIncentivizedAd.Fetch();
                Debug.Log("失败! 激励视频广告");
                admobAds.Instance.JShow();
                break;
            case "fetch_failed":
                Debug.Log("获取失败! 激励视频广告");
                break;
            case "hide":
                Debug.Log("隐藏! 激励视频广告");
                switch (Ads.m_incentivizedAdState)
                {
                    case IncentivizedAdState.e_complete:
                        // Only the matching callback runs, and both are cleared together so the
                        // unused one cannot fire on a later close; if the matching callback is
                        // null, neither is cleared.
                        if (Ads.IVideoCompleteCallBack != null)
                        {
                            Ads.IVideoCompleteCallBack();
                            Ads.IVideoCompleteCallBack = null;
                            Ads.IVideoInCompleteCallBack = null;
                            Debug.Log("激励广告 完成后 关闭 回调");
                        }

                        break;
                    case IncentivizedAdState.e_incomplete:
                        if (Ads.IVideoInCompleteCallBack != null)
                        {
                            Ads.IVideoInCompleteCallBack();
                            Ads.IVideoCompleteCallBack = null;
                            Ads.IVideoInCompleteCallBack = null;
                            Debug.Log("激励广告 未完成 关闭 回调");
                        }

                        break;
                    // With no recorded result, the pending pair is dropped without being called.
                    case IncentivizedAdState.e_none:
                        Ads.IVideoCompleteCallBack = null;
                        Ads.IVideoInCompleteCallBack = null;
                        Debug.Log("激励广告 即不是完成也不是未完成(失效)");
                        break;
                    default:
                        break;
                }

                // Reset so that the next close starts from no result.
                Ads.m_incentivizedAdState = IncentivizedAdState.e_none;

                break;
            case "incentivized_result_complete":
                Debug.Log("完成! 激励视频广告");
                Ads.m_incentivizedAdState = IncentivizedAdState.e_complete;
                break;
            case "incentivized_result_incomplete":
                Debug.Log("未完成! 激励视频广告");
                Ads.m_incentivizedAdState = IncentivizedAdState.e_incomplete;
                break;
        }
    };


    /// <summary>
    /// 打开普通视频广告
    /// </summary>
    public void openVideoAds()
    {
        HZVideoAd.Show();
        // The listener is attached on every open, and UI_GoogleADShow is asked for a new
        // interstitial each time, as in Start.
        HZVideoAd.SetDisplayListener(hzvListener);

        UI_GoogleADShow.Instence.RequestInterstitial("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

        Debug.Log("打开 <普通视频广告> 广告!");
    }

    /// <summary>
    /// 打开激励视频广告
    /// </summary>
    public void openIncentivizedVideoAds()
    {
        HZIncentivizedAd.Show();
        // Same order as openVideoAds: show, attach the listener, then request a new rewarded
        // video.
        HZIncentivizedAd.SetDisplayListener(hziListener);

        UI_GoogleADShow.Instence.RequestRewardBasedVideo("YOUR_ADMOB_REWARDED_UNIT_ID");

        Debug.Log("打开 <激励视频广告> 广告!");
    }

    #endregion
}

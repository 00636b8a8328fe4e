/*
 * Opens ads and keeps the callbacks in static fields. On mobile platforms it goes through
 * AdsManager, and elsewhere through UIMng's ads panel. A normal video ad is skipped while fewer
 * than m_videoAdsCdTime seconds have passed since GameGlobal.AdsCd.
 */
using System;
using UnityEngine;

/// <summary>
/// 广告入口：保存回调并播放广告。手机上交给 AdsManager，其它平台用游戏自己的 AdsPanel。
/// </summary>
public static class Ads
{
    public static Action CVideoCallBack;
    public static Action IVideoCompleteCallBack;
    public static Action IVideoInCompleteCallBack;
    public static IncentivizedAdState m_incentivizedAdState = IncentivizedAdState.e_none;

    // 普通视频广告冷却时间（秒），从 GameGlobal.AdsCd 算起
    public static float m_videoAdsCdTime = 60f;

    /// <summary> 打开普通视频广告，冷却中则直接回调 </summary>
    public static void OpenVideoAds(Action cb = null)
    {
        // With a 60 s cooldown and AdsCd 45 s ago, 45 < 60, so cb runs at once and CVideoCallBack
        // is left as it was.
        if ((DateTime.Now - GameGlobal.AdsCd).TotalSeconds < m_videoAdsCdTime)
        {
            if (cb != null)
            {
                cb();
            }
            return;
        }

        CVideoCallBack = cb;
        if (Application.isMobilePlatform)
        {
            AdsManager.Instance.openVideoAds();
        }
        else
        {
            GameGlobal.AdsCd = DateTime.Now;
            UIMng.Instance.openAdsPanel();
        }
    }

    /// <summary> 打开激励视频广告 </summary>
    public static void OpenIncentivizedVideoAds(Action complete, Action incomplete)
    {
        IVideoCompleteCallBack = complete;
        IVideoInCompleteCallBack = incomplete;
        // The incentivized state is reset before every new ad.
        m_incentivizedAdState = IncentivizedAdState.e_none;
        if (Application.isMobilePlatform)
        {
            AdsManager.Instance.openIncentivizedVideoAds();
        }
        else
        {
            UIMng.Instance.openAdsPanel();
        }
    }

    public static void textAds()
    {
        AdsManager.Instance.textAds();
    }
}

using System.Collections.Generic;
using GameCfg;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's config: tables read from GameCfg/GameCfg.json in Awake, and fixed values.
/// </summary>
public class GameCfgInst : MonoBehaviour
{
    public static GameCfgInst Instance = null;

    public MapCfg m_mapCfg;
    public List<LevelCfg> m_levelCfgList;
    public ItemCfg m_itemCfg;
    public BattleCfg m_battleCfg;
    public BlockCfg m_blockCfg;
    public SkillCfg m_skillCfgList;
    public BlockLevelDmgCfg m_blockLevelDmgCfg;
    public ShopGoodsCfg m_shopGoodsCfg;
    public List<SignInProperty> m_signInPropertyList;
    public List<PrizeProperty> m_prizePropertyList;

    // Plate colour-change stages, HP bar show and move times
    public static float m_discChangeTime_stage1 = 1f;
    public static float m_discChangeTime_stage2 = 0.5f;
    public static float m_discHpShowTime = 2f;
    public static float m_discHpMoveTime = 0.5f;
    // Damage factor when bullet and plate colours differ
    public static float m_diffColorDmg = 0.5f;

    // Ads: every n levels, after n minutes away, fail-ad tries and reward factor, victory multipliers
    // (cumulative percentages)
    public static int m_adsLevel = 3;
    public static int m_homeAdsTime = 3;
    public static int m_failAdsNum = 3;
    public static float m_failAdsNumReward = 2f;
    public static int[] m_victoryAdsRate = { 50, 80, 95, 100 };
    public static int[] m_victoryAdsReward = { 2, 3, 4, 5 };

    public static int[] m_luckRotatingNums = { 3, 4, 5 };
    public static int m_facebook_reward = 200;
    public static int totalStages = 6;

    // Messages when an ad was not watched to the end
    public static string m_goodsAdsCompleteEn = "Watch the whole ad to unlock it.";
    public static string m_goodsAdsCompleteCn = "完整观看广告才能解锁。";
    public static string m_victoryAdsCompleteEn = "Watch the whole ad to multiply the reward.";
    public static string m_victoryAdsCompleteCn = "完整观看广告才能获得倍数奖励。";
    public static string m_failAdsCompleteEn = "Watch the whole ad to get the coins.";
    public static string m_failAdsCompleteCn = "完整观看广告才能获得金币。";
    public static string m_shopAdsCompleteEn = "Watch the whole ad to get the coins.";
    public static string m_shopAdsCompleteCn = "完整观看广告才能获得金币。";
    public static string m_onHookAdsCompleteEn = "Watch the whole ad to double the earnings.";
    public static string m_onHookAdsCompleteCn = "完整观看广告才能获得双倍收益。";
    public static string m_luckAdsCompleteEn = "Watch the whole ad to spin the wheel.";
    public static string m_luckAdsCompleteCn = "完整观看广告才能转动转盘。";

    void Awake()
    {
        if (Instance != null) { Debug.LogError("Instance != null"); return; }
        Instance = this;

        // Each key of the file fills the field of the same name.
        foreach (JProperty p in JObject.Parse(Resources.Load<TextAsset>("GameCfg/GameCfg").text).Properties())
        {
            var f = GetType().GetField(p.Name);
            f.SetValue(this, p.Value.ToObject(f.FieldType));
        }
        PlayerData.initSignIn();
    }

    // The level being played
    public LevelCfg getCurrentLevelCfg()
    {
        return m_levelCfgList[PlayerData.GetCurrentLevel()];
    }
}

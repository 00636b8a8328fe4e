using System;
using System.Collections.Generic;
using GameCfg;
using GameDeclare;
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs (every change is saved at once).
/// </summary>
public static class PlayerData
{
    public static float m_luckTime;          // seconds until the next lucky draw
    public static int m_curDiscAddCoin;      // extra coins a plate gives, from the owned disc skins
    public static bool m_openSignIn;         // today's sign-in reward is not claimed yet
    public static int m_cursign_index = 1;   // today's sign-in day, 1-7
    public static bool m_first_seven;        // the first seven-day round is done

    static int get(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }
    static void set(string key, int v) { PlayerPrefs.SetInt(key, v); PlayerPrefs.Save(); }
    static bool owned(ESkipGoodsState s) { return s == ESkipGoodsState.e_own || s == ESkipGoodsState.e_used; }
    static ShopGoodsCfg shop { get { return GameCfgInst.Instance.m_shopGoodsCfg; } }

    // Unsaved goods: the first of a kind is in use, goods given by default are owned.
    static ESkipGoodsState goodsState(string key, List<GoodsProperty> list, int idx, bool first)
    {
        ESkipGoodsState def = first ? ESkipGoodsState.e_used
            : idx >= 0 && idx < list.Count && list[idx].m_accessType == EnumGoodsAccess.e_ga_default ? ESkipGoodsState.e_own : ESkipGoodsState.e_notOwn;
        return (ESkipGoodsState)get(key, (int)def);
    }

    /// <summary>
    /// Called once the config is loaded: the disc coin bonus and today's sign-in. A new calendar
    /// day moves on one day; after day 7 the round starts again and m_first_seven is set.
    /// </summary>
    public static void initSignIn()
    {
        getCurDiscAddCoin();
        string today = DateTime.Now.Date.ToString("yyyy-MM-dd");
        string last = PlayerPrefs.GetString("SignDate", "");
        m_cursign_index = get("SignIndex", 1);
        m_first_seven = get("FirstSeven") == 1;
        if (last != today)
        {
            if (last != "" && ++m_cursign_index > 7)
            {
                m_cursign_index = 1;
                m_first_seven = true;
                set("FirstSeven", 1);
                for (int i = 0; i < 7; i++) set("Sign" + i, 0);
            }
            PlayerPrefs.SetString("SignDate", today);
            set("SignIndex", m_cursign_index);
        }
        List<SignInProperty> list = GameCfgInst.Instance.m_signInPropertyList;
        for (int i = 0; i < 7; i++)
        {
            list[i].m_state = get("Sign" + i) == 1 ? EnumSignState.e_Ess_Geted
                : i == m_cursign_index - 1 ? EnumSignState.e_Ess_Get : EnumSignState.e_Ess_Lock;
        }
        m_openSignIn = list[m_cursign_index - 1].m_state == EnumSignState.e_Ess_Get;
    }

    // Pays sign-in day `day` (0-6) and marks it claimed; day 7 gives roles only in the first round.
    public static void getSign(int day)
    {
        SignInProperty pro = GameCfgInst.Instance.m_signInPropertyList[day];
        changeCoinCount(pro.m_coin);
        foreach (var item in pro.m_items) SetItemCount(item.Key, GetItemCount(item.Key) + item.Value);
        if (day != 6 || !m_first_seven)
        {
            foreach (ECharacterType t in pro.m_characteres) if (!owned(GetCharacterState(t))) SetCharacterState(t, ESkipGoodsState.e_own);
        }
        foreach (ESkinType t in pro.m_scenes) if (!owned(GetSkinState(t))) SetSkinState(t, ESkipGoodsState.e_own);
        set("Sign" + day, 1);
        pro.m_state = EnumSignState.e_Ess_Geted;
        m_openSignIn = false;
    }

    public static int getPlayerCoin() { return get("Coin"); }
    public static void changeCoinCount(int delta) { set("Coin", getPlayerCoin() + delta); }

    // The level being played, and the highest cleared level (-1 before any)
    public static int GetCurrentLevel() { return get("CurrentLevel"); }
    public static void SetCurrentLevel(int level) { set("CurrentLevel", level); }
    // The key keeps the highest cleared level (-1 for none); the unlocked level is the one after it.
    public static int GetUnlockLevel() { return get("UnlockLevel", -1) + 1; }
    public static void SetUnlockLevel(int level) { set("UnlockLevel", level); }

    // Items: count, and state 1 = selected for play
    public static int GetItemCount(EItemType t) { return get("ItemCount" + t); }
    public static void SetItemCount(EItemType t, int count) { set("ItemCount" + t, count); }
    public static int GetItemState(EItemType t) { return get("ItemSel" + t); }
    public static void SetSelectionItem(EItemType t, int state) { set("ItemSel" + t, state); }

    public static ESkipGoodsState GetCharacterState(ECharacterType t) { return goodsState("Role" + t, shop.m_goodsRolePros, (int)t - 1, t == ECharacterType.e_man); }
    public static void SetCharacterState(ECharacterType t, ESkipGoodsState s) { set("Role" + t, (int)s); }
    public static ECharacterType GetCurrentCharacterType() { return (ECharacterType)get("CurRole", (int)ECharacterType.e_man); }
    public static void SetCurrentCharacterType(ECharacterType t) { set("CurRole", (int)t); }

    public static ESkipGoodsState GetSkinState(ESkinType t) { return goodsState("Scene" + t, shop.m_goodsScenePros, (int)t - 1, t == ESkinType.e_jingdu); }
    public static void SetSkinState(ESkinType t, ESkipGoodsState s) { set("Scene" + t, (int)s); }
    public static ESkinType GetCurrentSkinType() { return (ESkinType)get("CurScene", (int)ESkinType.e_jingdu); }
    public static void SetCurrentSkinType(ESkinType t) { set("CurScene", (int)t); }

    // Foods: e_sanwenyu is not sold and is always owned
    public static ESkipGoodsState getFoodState(EFoodGeneralAndBoss t) { return goodsState("Food" + t, shop.m_goodsFoodPros, (int)t - 1, t == EFoodGeneralAndBoss.e_sanwenyu); }
    public static void setFoodState(EFoodGeneralAndBoss t, ESkipGoodsState s) { set("Food" + t, (int)s); }
    // Owned common foods (values 0-6) and boss foods (values 7-10, as indexes 0-3)
    public static List<int> getHavedCommonFoodList() { return havedFood(0, 7); }
    public static List<int> getHavedBossFoodList() { return havedFood(7, 4); }
    static List<int> havedFood(int first, int count)
    {
        List<int> ret = new List<int>();
        for (int i = 0; i < count; i++)
        {
            if (owned(getFoodState((EFoodGeneralAndBoss)(first + i)))) ret.Add(i);
        }
        return ret;
    }

    public static ESkipGoodsState getDiscState(EDiscSkin t) { return goodsState("Disc" + t, shop.m_goodsDiscPros, (int)t, t == EDiscSkin.e_default); }
    public static void setDiscState(EDiscSkin t, ESkipGoodsState s) { set("Disc" + t, (int)s); getCurDiscAddCoin(); }
    public static EDiscSkin getCurDiscSkin() { return (EDiscSkin)get("CurDisc"); }
    public static void setCurDiscSkin(EDiscSkin t) { set("CurDisc", (int)t); }
    public static int getCurDiscAddCoin()
    {
        float sum = 0;
        for (int i = 0; i < shop.m_goodsDiscPros.Count; i++)
        {
            if (owned(getDiscState((EDiscSkin)i))) sum += shop.m_goodsDiscPros[i].m_add_num;
        }
        return m_curDiscAddCoin = (int)sum;
    }

    public static ESoundState getSoundSetting() { return (ESoundState)get("Sound"); }
    public static void setSoundSetting(ESoundState s) { set("Sound", (int)s); }
    public static ESoundState getEffectSoundSetting() { return (ESoundState)get("EffectSound"); }
    public static void setEffectSoundSetting(ESoundState s) { set("EffectSound", (int)s); }

    // Unsaved, the language is the one the game starts in
    public static ELanguage GetCurrentLan() { return (ELanguage)get("Lan", (int)GameGlobal.GetSysLan()); }
    public static void SetCurrentLan(ELanguage lan) { set("Lan", (int)lan); }

    public static int GetCurTeachingStage() { return get("TeachingStage"); }
    public static void AddTeachingStage() { set("TeachingStage", GetCurTeachingStage() + 1); }

    public static int GetColorBlockLevel(EDiscAndBlockColor c) { return get("BlockLevel" + c); }
    public static void SetBlockLevel(EDiscAndBlockColor c, int level) { set("BlockLevel" + c, level); }
    public static int GetBlockCurrentDmg(EDiscAndBlockColor c) { return get("BlockDmg" + c, GameCfgInst.Instance.m_blockLevelDmgCfg.m_dmgLevelList[0]); }
    public static void SetBlockDmg(EDiscAndBlockColor c, int dmg) { set("BlockDmg" + c, dmg); }

    // Skill level, -1 = not learned
    public static int GetColorSkillLevel(ESkillColorType t) { return get("SkillLevel" + t, -1); }
    public static void SetSkillLevel(ESkillColorType t, int level) { set("SkillLevel" + t, level); }

    // Ads watched towards a good, by its English name
    public static int GetWatchAdsNum(string name) { return get("WatchAds" + name); }
    public static int AddWatchAdsNum(string name) { set("WatchAds" + name, GetWatchAdsNum(name) + 1); return GetWatchAdsNum(name); }

    public static ESkipGoodsState GetSkipLevelType(ESkipLevelType t) { return (ESkipGoodsState)get("SkipLevel" + t, (int)ESkipGoodsState.e_notOwn); }
    public static void SetSkipLevelState(ESkipLevelType t, ESkipGoodsState s) { set("SkipLevel" + t, (int)s); }

    public static bool GetFirstFacebook() { return get("FirstFacebook") == 1; }
    public static void SetFirstFacebook(bool b) { set("FirstFacebook", b ? 1 : 0); }
    public static bool IsFirstBeginGame() { return get("FirstBeginGame") == 1; }
    public static void setFirstBeginGame() { set("FirstBeginGame", 1); }
    public static bool IsFirstLookMain() { return get("FirstLookMain") == 1; }
    public static void setFirstLookMain() { set("FirstLookMain", 1); }

    public static void GetLuckTime() { m_luckTime = PlayerPrefs.GetFloat("LuckTime", 0f); }
    public static void SetLuckTime() { PlayerPrefs.SetFloat("LuckTime", m_luckTime); PlayerPrefs.Save(); }
}

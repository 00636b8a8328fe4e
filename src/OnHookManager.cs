/*
 * Grants offline income when the game starts and keeps a luck timer running across sessions.
 * OnDestroy saves the exit time under "Downline". The next Start opens the sign-in UI, if enabled,
 * when that key is absent or the absence was shorter than m_minTime minutes. Otherwise it opens
 * the on-hook UI with money scaled by level, capped minutes and owned shop items. The luck timer
 * is loaded, reduced by the offline seconds, counted down each frame and saved again on destroy.
 */
using System;
using UnityEngine;

public class OnHookManager : MonoBehaviour
{
    public static OnHookManager Instance = null;

    #region Member Var
    public int m_minTime;
    public int m_maxTime;
    public float m_levelRatio;
    #endregion

    void Awake()
    {
        // A later instance only logs and leaves Instance pointing at the first one.
        if (Instance != null) {
            Debug.LogError("Instance != null");
            return;
        }

        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        string lastTime = PlayerPrefs.GetString("Downline");
        if (string.IsNullOrEmpty(lastTime))
        {
            //第一次进入，打开签到页面
            if (PlayerData.m_openSignIn) {
                UIMng.Instance.openSignInUI();
            }
        }
        else
        {
            // Parsed with the current culture, which DateTime.ToString also used when OnDestroy
            // wrote it.
            DateTime lastExitTime = System.Convert.ToDateTime(lastTime);
            DateTime now = System.DateTime.Now;
            TimeSpan ts = now - lastExitTime;

            //离线时间少于最小时间，不进行挂机
            if (ts.TotalMinutes < m_minTime)
            {
                //打开签到
                if (PlayerData.m_openSignIn) {
                    UIMng.Instance.openSignInUI();
                }
            }
            else
            {
                //时间限制在一定范围内，再乘以时间系数，在乘以等级倍率，得到最终期望金钱
                double timeValue = ts.TotalMinutes;
                float maxTime = m_maxTime + GetShopRoleAddTime();
                if (timeValue > maxTime) {
                    timeValue = maxTime;
                }

                //等级取值为零则为1
                int curLevel = PlayerPrefs.GetInt("UnlockLevel", -1) + 1;
                double money = curLevel * m_levelRatio * timeValue * GetShopAttireRatio();

                UIMng.Instance.openOnHookUI((int)money, now.ToString());
            }
        }

        PlayerData.GetLuckTime();
        if (PlayerData.m_luckTime == 0) {
            return;
        }
        //计算幸运刷新时间
        if (!string.IsNullOrEmpty(lastTime))
        {
            DateTime lastExitTime = System.Convert.ToDateTime(lastTime);
            DateTime now = System.DateTime.Now;
            TimeSpan ts = now - lastExitTime;
            // Offline seconds are subtracted only when an exit time exists, and the result is
            // clamped at zero.
            float left = PlayerData.m_luckTime - (float)ts.TotalSeconds;
            if (left <= 0.0f)
            {
                left = 0.0f;
            }
            PlayerData.m_luckTime = left;

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerData.m_luckTime > 0.0f)
        {
            PlayerData.m_luckTime -= Time.deltaTime;
            if (PlayerData.m_luckTime <= 0.0f)
            {
                PlayerData.m_luckTime = 0.0f;
            }
        }
    }

    void OnDestroy()
    {
        //退出游戏，记录时间,保存玩家进入挂机的数据
        DateTime now = System.DateTime.Now;
        PlayerPrefs.SetString("Downline", now.ToString());
        PlayerData.SetLuckTime();
    }


    float GetShopAttireRatio()
    {
        //正常收益为100%
        float ratio = 100.0f;
        for (int index = 0; index < GameCfgInst.Instance.m_shopGoodsCfg.m_goodsScenePros.Count; index++)
        {
            // Skin types start at 1, so config entry i matches skin type i + 1. Each owned or used
            // skin adds its m_add_num percent to the 100 base. Example: bonuses of 10 and 15 give
            // 125, returned as 1.25.
            GameDeclare.ESkinType skinType = (GameDeclare.ESkinType)(index + 1);
            GameDeclare.ESkipGoodsState state = PlayerData.GetSkinState(skinType);
            if (state == GameDeclare.ESkipGoodsState.e_own|| state == GameDeclare.ESkipGoodsState.e_used)
            {
                ratio += GameCfgInst.Instance.m_shopGoodsCfg.m_goodsScenePros[index].m_add_num;
            }
        }
        return ratio * 0.01f;
    }

    float GetShopRoleAddTime()
    {
        float addTime = 0.0f;
        for (int index = 0; index < GameCfgInst.Instance.m_shopGoodsCfg.m_goodsRolePros.Count; index++)
        {
            // Uses the same i + 1 mapping for characters. The summed minutes raise the offline cap
            // m_maxTime.
            GameDeclare.ECharacterType type = (GameDeclare.ECharacterType)(index + 1);
            GameDeclare.ESkipGoodsState state = PlayerData.GetCharacterState(type);
            if (state == GameDeclare.ESkipGoodsState.e_own || state == GameDeclare.ESkipGoodsState.e_used)
            {
                addTime += GameCfgInst.Instance.m_shopGoodsCfg.m_goodsRolePros[index].m_add_num;
            }
        }
        return addTime;
    }
}

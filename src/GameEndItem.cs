/*
 * Drives one end-of-level result card; the same component serves the victory and failure layouts.
 * Which buttons exist is set in the inspector, and adsBtnOnClick treats a card without m_nextBtn
 * as the failure card. init fills in the level number and coins, rolls a reward multiplier for the
 * victory ad, and computes a fixed coin bonus for the failure ad. The incentivized-ad callbacks
 * add coins through PlayerData, refresh the level-up panel's coin display, and hide the ad button
 * once it has no uses left. The navigation buttons close the end UI and hand control to
 * BattleLogic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameEndItem : MonoBehaviour
{
    public Text m_levelNumText;     //关卡
    public Text m_rewardText;       //获得金币
    public Button m_adsBtn;         //看广告按钮
    public Button m_nextBtn;        //下一关按钮
    public Button m_homeBtn;        //回主界面按钮
    public Button m_againBtn;       //重玩关卡按钮
    public Button m_selBtn;         //关卡选择按钮

    public Text m_failAds_Text;    //失败广告
    public MultiLanText m_victoryAds_Text   ;    //胜利广告

    /// <summary>
    /// Reset to GameCfgInst.m_failAdsNum on each init; the failure ad button hides when this
    /// reaches zero.
    /// </summary>
    private int m_failAdsLeft;       //本关卡剩余广告次数
    /// <summary>
    /// Zero means no bucket matched the roll, and a completed victory ad then grants nothing.
    /// </summary>
    private int m_multiples; //胜利奖励倍数 从设定的倍数中产生

    private int m_levelCoinNum;

    // Use this for initialization
    void Start()
    {
        if (m_adsBtn != null)
        {
            m_adsBtn.onClick.AddListener(() => {
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
                adsBtnOnClick();
            });
        }
        if (m_nextBtn != null)
        {
            m_nextBtn.onClick.AddListener(() => {
                // Pressing next also opens a plain video ad before advancing to the next level.
                Ads.OpenVideoAds();
                MyUmeng.AnalyticsEvent_Common("Event_Code_5");
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
                nextBtnOnClick();
            });
        }
        if (m_homeBtn != null)
        {
            m_homeBtn.onClick.AddListener(()=> {
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
                homeBtnOnClick();
            });
        }
        if (m_againBtn != null)
        {
            m_againBtn.onClick.AddListener(()=> {
                MyUmeng.AnalyticsEvent_Common("Event_Code_4");
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
                againBtnOnClick();
            });
        }
        if (m_selBtn != null)
        {
            m_selBtn.onClick.AddListener(() => {
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
                selBtnOnClick();
            });
        }
    }

    //初始化
    public void init()
    {
        if (m_levelNumText != null)
        {
            // att_currentLevel is zero-based, so level 0 displays as "1".
            m_levelNumText.text = (BattleLogic.Instance.att_currentLevel + 1).ToString();
        }
        if (m_rewardText != null)
        {
            m_rewardText.text = BattleLogic.Instance.att_curlevelCoin.ToString();
        }

        if (m_adsBtn != null)
        {
            m_adsBtn.gameObject.SetActive(true);
        }
        m_failAdsLeft = GameCfgInst.m_failAdsNum;

        m_multiples = 0;

        //倍数随机 广告时完成修改
        int randNum = UnityEngine.Random.Range(1, 101);
        // Random.Range on ints excludes the upper bound, so the roll is 1–100. The loop treats
        // m_victoryAdsRate as ascending cumulative upper bounds, each bucket spanning
        // lastRate..curRate. Example: rates {50, 80, 100}, rewards {2, 3, 5} and a roll of 63. The
        // roll misses 1–50, so lastRate becomes 51; it then falls in 51–80, giving m_multiples =
        // 3.
        int lastRate = 1;
        for (int i = 0; i < GameCfgInst.m_victoryAdsRate.Length; i++)
        {
            int curRate = GameCfgInst.m_victoryAdsRate[i];
            if (randNum >= lastRate && randNum <= curRate)
            {
                m_multiples = GameCfgInst.m_victoryAdsReward[i];
                break;
            }
            else {
                lastRate = curRate + 1;
            }
        }

        if (m_victoryAds_Text != null)
        {
            m_victoryAds_Text.setText(new List<string> { "Reward" + "x" + m_multiples, "盈利" + "x" + m_multiples });
        }
        m_levelCoinNum = 0;
        // The failure bonus uses the highest unlocked level, clamped to the last configured level,
        // rather than the level just played.
        int levelNum = PlayerData.GetUnlockLevel();
        if (levelNum >= GameCfgInst.Instance.m_levelCfgList.Count) {
            levelNum = GameCfgInst.Instance.m_levelCfgList.Count - 1 ;
        }
        // Example: a disc value of 10, 20 discs and a reward factor of 1.5 give 300 coins; the
        // cast drops any fraction.
        m_levelCoinNum = (int) (GameCfgInst.Instance.m_levelCfgList[levelNum].m_discCoinValue *
                                GameCfgInst.Instance.m_levelCfgList[levelNum].m_discCount *
                                GameCfgInst.m_failAdsNumReward);  //本关卡获得金币数


        if (m_failAds_Text != null)
        {
            m_failAds_Text.text = "+" + m_levelCoinNum;
        }
    }

    //胜利后 广告
    private void victoryAdsCompleted()
    {
        // Only the difference is added: a base of 120 at x3 displays 360 and adds 240 coins.
        // Hiding the button then limits the victory ad to one use per init.
        if (m_multiples > 0)
        {
            int upReward = BattleLogic.Instance.att_curlevelCoin * m_multiples;
            m_rewardText.text = upReward.ToString();
            int extraReward = (upReward - BattleLogic.Instance.att_curlevelCoin);
            PlayerData.changeCoinCount(extraReward);
            UIMng.Instance.att_lvUpUIPanel.setCoin();
            m_adsBtn.gameObject.SetActive(false);
        }
    }

    private void victoryAdsInCompleted()
    {
        UIMng.Instance.openMsgPanel(GameCfgInst.m_victoryAdsCompleteEn, GameCfgInst.m_victoryAdsCompleteCn);
    }

    //失败后 广告
    private void failAdsCompleted()
    {
        // Each completed failure ad adds the same m_levelCoinNum; with m_failAdsNum at 2, the
        // button hides after the second.
        if (m_levelCoinNum > 0)
        {
            PlayerData.changeCoinCount(m_levelCoinNum);
            UIMng.Instance.att_lvUpUIPanel.setCoin();
            m_failAdsLeft--;
            if (m_failAdsLeft <= 0)
            {
                m_adsBtn.gameObject.SetActive(false);
            }
        }
    }

    private void failAdsInCompleted()
    {
        UIMng.Instance.openMsgPanel(GameCfgInst.m_failAdsCompleteEn, GameCfgInst.m_failAdsCompleteCn);
    }
    
    //广告按钮
    public void adsBtnOnClick()
    {
        // The failure card has no next button, so a null m_nextBtn selects the failure callbacks.
        if (m_nextBtn == null)
        {
            //失败
            Ads.OpenIncentivizedVideoAds(failAdsCompleted,failAdsInCompleted);
        }
        else
        {
            //胜利
            Ads.OpenIncentivizedVideoAds(victoryAdsCompleted, victoryAdsInCompleted);
        }
    }

    private void _nextBtnOnClick()
    {
        UIMng.Instance.closeGameEndUI();
        BattleLogic.Instance.nextLevel();
    }
    //下一关按钮
    public void nextBtnOnClick()
    {
        _nextBtnOnClick();
    }

    //主界面按钮
    public void homeBtnOnClick()
    {
        UIMng.Instance.closeGameEndUI();
        BattleLogic.Instance.backToMain();
        UIMng.Instance.att_teachingPanel.gameObject.SetActive(false);
        // After returning to the main screen, the teaching panel is hidden, and
        // handleTeachingPanel runs on a 0.7-second one-shot timer.
        TimerManager.Instance.AddTimer(0.7f,false,0,(para) => {
            UIMng.Instance.handleTeachingPanel();
        });
    }

    private void _againBtnOnClick()
    {
        UIMng.Instance.closeGameEndUI();
        BattleLogic.Instance.replayBattle();
    }

    //重玩当前关卡
    public void againBtnOnClick()
    {
        _againBtnOnClick();
    }

    //打开关卡列表
    public void selBtnOnClick()
    {
        UIMng.Instance.openLevelSelectPanel();
    }
}

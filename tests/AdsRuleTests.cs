using System;
using System.Collections.Generic;
using System.Linq;
using GameDeclare;
using UnityEngine;
using Xunit;

// The rules under ads, purchases and the launch: the 30 s reward, the plain-video cooldown, paid
// purchases, offline earnings, the tutorial, the saved language and the level list.
public class AdsRuleTests
{
    static string Panels() { return TestGame.Show().Split('\n')[0]; }
    static void Wait(float s) { EngineLoop.Run(s, 0.5f); }   // the ad's seconds, in long frames
    static void Click(string path) { Assert.StartsWith("clicked", TestGame.Do("click " + path)); }

    [Fact]
    public void RewardedAdPaysOnlyWhenClosedAfterItsThirtySeconds()
    {
        TestGame.Start();
        TestGame.Do("call Canvas/m_mainPanel openShopUIBtn");
        Click("Canvas/m_shopPanel/m_watchADBtn");
        Assert.Contains("m_adsPanel", Panels());
        Wait(16);
        Click("Canvas/m_adsPanel/m_closeBtn");
        string s = Panels();
        Assert.DoesNotContain("m_adsPanel", s);
        Assert.Contains("m_msgPanel", s);
        Assert.Equal(0, PlayerData.getPlayerCoin());
        Click("Canvas/m_shopPanel/m_watchADBtn");
        Wait(31);
        Click("Canvas/m_adsPanel/m_closeBtn");
        Assert.Equal(30, PlayerData.getPlayerCoin());
        Assert.Contains("m_coinShowText: 30", TestGame.Show());
    }

    [Fact]
    public void PlainVideoCallsBackOnCloseAndAtOnceDuringItsCooldown()
    {
        TestGame.Start();
        int calls = 0;
        Ads.OpenVideoAds(() => calls++);    // the cooldown runs from the launch
        Assert.Equal(1, calls);
        Assert.DoesNotContain("m_adsPanel", Panels());
        GameGlobal.AdsCd = DateTime.Now.AddMinutes(-2);
        Ads.OpenVideoAds(() => calls++);
        Assert.Contains("m_adsPanel", Panels());
        Wait(16);
        Assert.Equal(1, calls);
        Click("Canvas/m_adsPanel/m_closeBtn");
        Assert.Equal(2, calls);
        Ads.OpenVideoAds(() => calls++);    // shown just now: cooling down again
        Assert.Equal(3, calls);
        Assert.DoesNotContain("m_adsPanel", Panels());
    }

    [Fact]
    public void OfflineEarningsPayAfterARestart()
    {
        TestGame.Start();
        PlayerData.SetUnlockLevel(1);
        PlayerData.changeCoinCount(70);
        Application.Quit();
        PlayerPrefs.SetString("Downline", DateTime.Now.AddHours(-1).ToString());
        PlayerPrefs.Save();
        TestGame.Restart();
        string s = TestGame.Show();
        Assert.Contains("m_onHookPanel", s.Split('\n')[0]);
        int earned = int.Parse(s.Split('\n').Single(l => l.Contains("m_revenueNumText")).Split(": ")[1]);
        Assert.True(earned > 0);
        TestGame.Do("call Canvas/m_onHookPanel getBtnOnClick");
        Assert.Equal(70 + earned, PlayerData.getPlayerCoin());
    }

    [Fact]
    public void TutorialStageShowsOnlyUntilItEnds()
    {
        TestGame.Start();
        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        TestGame.Do("wait 3.5");
        Assert.Contains("m_teachingPanel/m_desText/cn: 教程 1.1", TestGame.Show());
        Click("Canvas/m_teachingPanel/m_pressBtn");
        Assert.Contains("教程 1.2", TestGame.Show());
        Click("Canvas/m_teachingPanel/m_pressBtn");
        Assert.DoesNotContain("m_teachingPanel", Panels());
        UIMng.Instance.openTeachingPanel(0);
        Assert.DoesNotContain("m_teachingPanel", Panels());
        Assert.Equal(1, PlayerData.GetCurTeachingStage());
    }

    [Fact]
    public void ChosenLanguageIsKeptAfterARestart()
    {
        TestGame.Start();
        TestGame.Do("call Canvas/m_mainPanel openSettingBtn");
        TestGame.Do("call Canvas/m_settingPanel toggleLan");
        TestGame.Restart();
        Assert.Equal(ELanguage.e_en, GameGlobal.GetSysLan());
        Assert.Contains("m_signInItemList0/m_des/en: 100 coins", TestGame.Show());
    }

    [Fact]
    public void ClearedLevelUnlocksItsButtonInTheBuiltList()
    {
        TestGame.Start();
        PlayerData.AddTeachingStage();      // past the first tutorial stage
        string btn = "Canvas/m_levelSelectPanel/m_content/Level1/Button";
        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        Click("Canvas/BattleLogic/m_pauseBtn");
        Click("Canvas/m_gamePausePanel/m_continueBtn");    // it opens the level list
        string s = TestGame.Show();
        Assert.Contains("m_levelSelectPanel", s.Split('\n')[0]);
        Assert.DoesNotContain(btn, s);
        TestGame.Do("call Canvas/m_levelSelectPanel closePanel");
        Click("Canvas/m_gamePausePanel/m_closeBtn");       // play on
        var plates = (List<Disc>)GameScene.Get(BattleMng.Instance, "m_genDiscList");
        for (int i = 0; i < 40 && !Panels().Contains("m_gameEndPanel"); i++)
        {
            TestGame.Do("wait 0.5");
            foreach (Disc d in plates.ToArray()) d.changeHp(d.att_hp);
        }
        TestGame.Do("wait 0.5");
        Click("Canvas/m_gameEndPanel/m_victoryPanel_noads/m_selBtn");
        Assert.Contains(btn, TestGame.Show());
    }
}

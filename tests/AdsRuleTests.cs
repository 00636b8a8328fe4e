using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules under ads and the level list: the plain-video cooldown, a cleared level's button.
public class AdsRuleTests
{
    static void Wait(float s) { EngineLoop.Run(s, 0.5f); }   // the ad's seconds, in long frames
    static void Click(string path) { Assert.StartsWith("clicked", TestGame.Do("click " + path)); }

    [Fact]
    public void PlainVideoCallsBackOnCloseAndAtOnceDuringItsCooldown()
    {
        TestGame.Start();
        int calls = 0;
        Ads.OpenVideoAds(() => calls++);    // the cooldown runs from the launch
        Assert.Equal(1, calls);
        Assert.DoesNotContain("m_adsPanel", TestGame.Panels());
        GameGlobal.AdsCd = DateTime.Now.AddMinutes(-2);
        Ads.OpenVideoAds(() => calls++);
        Assert.Contains("m_adsPanel", TestGame.Panels());
        Wait(16);
        Assert.Equal(1, calls);
        Click("Canvas/m_adsPanel/m_closeBtn");
        Assert.Equal(2, calls);
        Ads.OpenVideoAds(() => calls++);    // shown just now: cooling down again
        Assert.Equal(3, calls);
        Assert.DoesNotContain("m_adsPanel", TestGame.Panels());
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
        var plates = TestGame.Plates;
        for (int i = 0; i < 40 && !TestGame.Panels().Contains("m_gameEndPanel"); i++)
        {
            TestGame.Do("wait 0.5");
            foreach (Disc d in plates.ToArray()) d.changeHp(d.att_hp);
        }
        TestGame.Do("wait 0.5");
        Click("Canvas/m_gameEndPanel/m_victoryPanel_noads/m_selBtn");
        Assert.Contains(btn, TestGame.Show());
    }
}

/*
 * Checks the game's side jobs end to end by driving it through TestGame commands (call, click,
 * wait, tap, key, focus, drag, quit) and reading TestGame.Show's text, PlayerData, PlayerPrefs and
 * the store, Facebook and analytics records. Each test calls TestGame.Start first, and some call
 * TestGame.Restart to see what survives a relaunch. Play paints the bottom row red and taps it
 * every 0.3 s until the result panel opens, handing any tutorial panel to Press, which records the
 * stage text and steps through it. EndBtn builds the click for whichever victory panel, with or
 * without ads, is showing; UI and On look panels up under UIMng's transform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GameDeclare;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

// The game's other jobs, from coin packs to analytics, one test each.
public class JobTestsMore
{
    /// <summary>
    /// Looked up under UIMng's transform, so these paths lack the Canvas/ prefix that the Do
    /// commands carry.
    /// </summary>
    static Transform UI(string path) { return UIMng.Instance.transform.Find(path); }
    /// <summary>
    /// activeSelf, so a panel counts as on even while a parent is off.
    /// </summary>
    static bool On(string path) { return UI(path).gameObject.activeSelf; }

    // Taps the bottom row (made red) until the result screen shows, pressing through tutorial stages.
    static void Play(List<string> stages = null, string at = "")
    {
        for (int i = 0; i < 400 && !On("m_gameEndPanel"); i++)
        {
            // After a tutorial stage the loop goes round again without tapping, so the end panel
            // is checked first.
            if (On("m_teachingPanel")) { Press(stages, at); continue; }
            for (int x = 0; x < 5; x++)
                if (TestGame.At(x, 0) is ColorBlock b) b.setBlockColor(EDiscAndBlockColor.e_red);
            TestGame.Do("tap 0 0");
            // 0.3 s between taps lets the board settle; 400 rounds give about 120 s of play before
            // the loop gives up.
            TestGame.Do("wait 0.3");
        }
    }

    // The tutorial stage on screen: paused while it shows, each press moves a step, the last closes it.
    static void Press(List<string> stages, string at)
    {
        // The stage text is the second Text in the description's list.
        Text t = UIMng.Instance.att_teachingPanel.m_desText.m_textCmpList[1];
        stages?.Add(at + t.text);
        // Each stage has two steps; the text's ending names the current step, and the game stays
        // paused through both.
        for (int step = 1; step <= 2; step++)
        {
            Assert.True(GameLogicalCenter.m_paused);
            Assert.EndsWith("." + step + ": 点击继续", t.text);
            TestGame.Do("click Canvas/m_teachingPanel/m_pressBtn");
        }
        Assert.False(On("m_teachingPanel"));
    }

    static string EndBtn(string btn)
    {
        // The victory panel comes in an ads and a noads form; the click goes to whichever is
        // showing.
        return "click Canvas/m_gameEndPanel/m_victoryPanel_" + (On("m_gameEndPanel/m_victoryPanel_ads") ? "ads/" : "noads/") + btn;
    }

    [Fact]
    public void CoinPackPaysOnlyWhenTheStoreSaysPaid()
    {
        TestGame.Start();
        TestGame.Do("call Canvas/m_mainPanel openShopUIBtn");
        TestGame.Do("wait 0.5");
        string buy = "click Canvas/m_shopPanel/m_shopPanelList0/m_content/ShopCoinItem1/m_buyBtn";
        // Only events after this count are checked, so earlier ones do not affect the assertions.
        int events = Umeng.Analytics.Events.Count;
        TestGame.Do(buy);
        // The store gets the request for coin_pack_1 while it still answers unpaid, so no coins
        // and no Pay event follow.
        Assert.Equal("coin_pack_1", AppStore.Requests.Last());
        Assert.Equal(0, PlayerData.getPlayerCoin());
        Assert.DoesNotContain(Umeng.Analytics.Events.Skip(events), e => e.StartsWith("Pay:"));
        AppStore.SetAnswerPaidForTest(true);
        TestGame.Do(buy);
        Assert.Equal(5500, PlayerData.getPlayerCoin());
        // 4.99f is widened to double before the string is built, so the expected text carries the
        // float's digits rather than a plain 4.99.
        Assert.Contains(Umeng.Analytics.Events.Skip(events), e => e == "Pay:" + (double)4.99f + ":5500");
        // 5500 coins show as 5.5K.
        Assert.Contains("m_coinShowText: 5.5K", TestGame.Show());
    }

    [Fact]
    public void ShopWidgetsUpgradeBuyEquipAndSkip()
    {
        TestGame.Start();
        PlayerData.changeCoinCount(2000);
        PlayerData.SetUnlockLevel(4);
        string w = "Canvas/ShopWidgets/";
        // The widgets root is switched on first: the stub Button.Click and Toggle.Click do nothing
        // while their object is not active in the hierarchy.
        TestGame.Do("call Canvas/ShopWidgets SetActive true");
        TestGame.Do("call " + w + "ShopLevelUpBlock_e_red initUpgrade");
        TestGame.Do("call " + w + "ShopLevelUpBlock_e_red openBlockUpgradeUI");
        TestGame.Do("call Canvas/m_blockUpgradePanel upgradeBtn");
        TestGame.Do("call " + w + "ShopSkillGoods_e_redFlameSkill initUpgrade");
        Assert.Contains("ShopSkillGoods_e_redFlameSkill/m_btnMultiLan/cn: 学习", TestGame.Show());
        TestGame.Do("call " + w + "ShopSkillGoods_e_redFlameSkill openSkillUpUI");
        TestGame.Do("call Canvas/m_skillUpgradePanel upgradeBtn");
        // Two presses: the first learns the skill and the second raises it, both charged at the
        // first skill cost in the coin check below, leaving the stored level at 1.
        TestGame.Do("call Canvas/m_skillUpgradePanel upgradeBtn");
        // The English text gives the rate as the percentage the Chinese one does.
        Assert.Contains("<color=red>15%</color> chance", UIMng.Instance.transform.Find("m_skillUpgradePanel").GetComponent<ShopSkillUpgradeUI>().m_topInforn.m_textCmpList[0].text);
        TestGame.Do("call " + w + "ShopItemGoods_e_qingjiu initItemFunc false");
        TestGame.Do("call " + w + "ShopItemGoods_e_qingjiu buyItem");
        foreach (string g in new[] { "e_glassesMan", "e_niaoju" })
        {
            TestGame.Do("call " + w + "ShopSkinGoods_" + g + " initSkinFunc false false");
            TestGame.Do("click " + w + "ShopSkinGoods_" + g + "/m_toggle");
        }
        w += "ShopSkipLevelGoods_e_skip10";
        TestGame.Do("call " + w + " initSkipLevel null");
        // The first click buys the 10-level skip and sets the current level to 10; the second
        // click below reverses it, leaving the skip owned and the level 0.
        TestGame.Do("click " + w + "/m_btn");
        string s = TestGame.Show();
        // Shown levels run one above the stored ones: the red block stored at 1 shows 2.
        Assert.Contains("ShopLevelUpBlock_e_red/m_currentLevelText: 2", s);
        Assert.Contains("ShopLevelUpBlock_e_red/m_coinCost: 150", s);
        Assert.Contains("ShopSkillGoods_e_redFlameSkill/m_coinCost: 200", s);
        Assert.Contains("m_blockUpgradePanel/m_topInforn/cn: 红色方块当前攻击力：2", s);
        Assert.Contains("ShopSkillGoods_e_redFlameSkill/m_btnMultiLan/cn: 升级", s);
        Assert.Contains("ShopItemGoods_e_qingjiu/m_currentCountText: 1", s);
        Assert.Contains("ShopSkinGoods_e_glassesMan/m_btnText/cn: 使用中", s);
        Assert.Contains("ShopSkinGoods_e_niaoju/m_btnText/cn: 使用中", s);
        Assert.Contains("ShopSkipLevelGoods_e_skip10/m_btnMultiLan/cn: 取消", s);
        Assert.Equal((1, 1, 1, 1), (PlayerData.GetColorBlockLevel(EDiscAndBlockColor.e_red), PlayerData.GetColorSkillLevel(ESkillColorType.e_redFlameSkill),
            PlayerData.GetItemCount(EItemType.e_qingjiu), PlayerData.GetItemState(EItemType.e_qingjiu)));
        Assert.Equal((ECharacterType.e_glassesMan, ESkinType.e_niaoju, 10), (PlayerData.GetCurrentCharacterType(), PlayerData.GetCurrentSkinType(), PlayerData.GetCurrentLevel()));
        var c = GameCfgInst.Instance.m_shopGoodsCfg;
        // 2000 less one block upgrade, two skill steps at the first skill cost, the item priced at
        // index 1 and the skip priced at index 1.
        Assert.Equal(2000 - c.m_blockUpgradeCostList[0] - 2 * c.m_skillUpgradeCostList[0] - c.m_itemCostList[1] - c.m_skipLevelCostList[1], PlayerData.getPlayerCoin());
        TestGame.Do("click " + w + "/m_btn");
        Assert.Equal((ESkipGoodsState.e_own, 0), (PlayerData.GetSkipLevelType(ESkipLevelType.e_skip10), PlayerData.GetCurrentLevel()));
    }

    [Fact]
    public void SettingsSwitchSoundEffectsAndEveryTextAndKeepThem()
    {
        TestGame.Start();
        TestGame.Do("call Canvas/m_mainPanel openSettingBtn");
        TestGame.Do("call Canvas/m_settingPanel toggleSound");
        TestGame.Do("call Canvas/m_settingPanel toggleEffectSound");
        TestGame.Do("call Canvas/m_settingPanel toggleLan");
        // The second pass runs after a restart, so it checks that the sound, effect and language
        // choices were kept.
        for (int run = 0; run < 2; run++)
        {
            TestGame.Do("call Canvas/m_mainPanel openShopUIBtn");
            TestGame.Do("wait 0.5");
            string s = TestGame.Show();
            Assert.Contains("m_shopPanel/m_DescribeLanText/en:", s);
            Assert.DoesNotContain("/cn:", s);
            Assert.False(AudioMng.Instance.m_mainAudioSource.isPlaying);
            // No AudioElement exists, so no effect sound was played.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<AudioElement>());
            TestGame.Restart();
        }
        TestGame.Do("call Canvas/m_mainPanel openSettingBtn");
        TestGame.Do("call Canvas/m_settingPanel toggleSound");
        TestGame.Do("call Canvas/m_settingPanel toggleLan");
        // Toggling sound back on enables the main audio source again, and the language toggle
        // returns every text to cn.
        Assert.True(AudioMng.Instance.m_mainAudioSource.enabled);
        Assert.Contains("/cn:", TestGame.Show());
        Assert.DoesNotContain("/en:", TestGame.Show());
    }

    [Fact]
    public void AdPanelPaysOnlyAfterThirtySecondsAndPlainVideoComesBeforeNextLevel()
    {
        TestGame.Start();
        TestGame.Do("call Canvas/m_mainPanel openShopUIBtn");
        TestGame.Do("wait 0.5");
        AdsPanel ad = UIMng.Instance.att_adsPanel;
        TestGame.Do("click Canvas/m_shopPanel/m_watchADBtn");
        // At 14.9 s the countdown reads 15 and the close button is still hidden; by 15.1 s it can
        // be clicked.
        TestGame.Do("wait 14.9");
        Assert.Equal("15", ad.m_time.text);
        Assert.False(ad.m_closeBtn.gameObject.activeSelf);
        TestGame.Do("wait 0.2");
        TestGame.Do("click Canvas/m_adsPanel/m_closeBtn");
        Assert.False(On("m_adsPanel"));
        // Closing before the full 30 s shows the m_shopAdsCompleteCn message and pays nothing; the
        // full 30 s below pays 30 coins.
        Assert.Contains("m_msgPanel/m_msg/cn: " + GameCfgInst.m_shopAdsCompleteCn, TestGame.Show());
        Assert.Equal(0, PlayerData.getPlayerCoin());
        TestGame.Do("click Canvas/m_msgPanel/m_closeBtn");
        TestGame.Do("click Canvas/m_shopPanel/m_watchADBtn");
        TestGame.Do("wait 30");
        TestGame.Do("click Canvas/m_adsPanel/m_closeBtn");
        Assert.Equal(30, PlayerData.getPlayerCoin());
        TestGame.Do("click Canvas/m_shopPanel/m_closeBtn");
        PlayerData.SetCurrentLevel(1);
        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        Play();
        // Setting AdsCd back by the whole cooldown makes the plain video due, so Next opens it,
        // with the level already moved on to 2.
        GameGlobal.AdsCd = DateTime.Now.AddSeconds(-Ads.m_videoAdsCdTime);
        TestGame.Do(EndBtn("m_nextBtn"));
        Assert.True(On("m_adsPanel"));
        Assert.Equal(2, BattleLogic.Instance.att_currentLevel);
    }

    [Fact]
    public void FacebookLogInRewardsOnceLogOutAndShare()
    {
        TestGame.Start();
        // Starts logged out, so the first click logs in.
        MyFacebook.UnLogin();
        TestGame.Do("call Canvas openFacebookPanel");
        // Four clicks alternate log in and log out; the coins stay at one m_facebook_reward
        // throughout, so only the first login pays.
        for (int i = 0; i < 4; i++)
        {
            TestGame.Do("click Canvas/m_facebookPanel/m_btn");
            TestGame.Do("wait 0.1");
            Assert.Equal(i % 2 == 0, FB.IsLoggedIn);
            Assert.Contains("m_facebookPanel/m_des/cn: " + (i % 2 == 0 ? "注 销" : "登 陆"), TestGame.Show());
            Assert.Equal(GameCfgInst.m_facebook_reward, PlayerData.getPlayerCoin());
        }
        int shared = FB.SharedLinks.Count;
        TestGame.Do("call Canvas/m_signInGetPanel share");
        Assert.Equal(shared + 1, FB.SharedLinks.Count);
    }

    [Fact]
    public void TutorialStagesShowOnceAtTheirLevels()
    {
        TestGame.Start();
        var seen = new List<string>();
        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        // The second 0 replays level 0 and adds nothing to seen, so each stage shows once; a stage
        // is seen either during play or after the result screen, labelled after.
        foreach (int level in new[] { 0, 0, 2, 3, 4, 6 })
        {
            if (On("m_gameEndPanel"))
            {
                PlayerData.SetCurrentLevel(level);
                TestGame.Do(EndBtn("m_againBtn"));
            }
            if (level == 6) break;
            Play(seen, level + " ");
            TestGame.Do("wait 0.5");
            if (On("m_teachingPanel")) Press(seen, level + " after ");
        }
        // Level 6's stage comes up within 2 s of starting, with no tap needed.
        TestGame.Do("wait 2");
        Press(seen, "6 ");
        Assert.Equal(new[] { "0 教程 1.1: 点击继续", "0 after 教程 2.1: 点击继续", "2 教程 3.1: 点击继续", "3 after 教程 4.1: 点击继续",
            "4 after 教程 5.1: 点击继续", "6 教程 6.1: 点击继续" }, seen);
    }

    [Fact]
    public void EscapeAsksToQuitAndOkSavesTheOfflineTime()
    {
        TestGame.Start();
        TestGame.Do("key escape");
        Assert.True(On("m_quitPanel"));
        TestGame.Do("call Canvas/m_quitPanel onClickCancel");
        Assert.False(On("m_quitPanel"));
        TestGame.Do("key escape");
        TestGame.Do("call Canvas/m_quitPanel onClickOk");
        Assert.True(EngineLoop.HasQuit);
        // Quitting stores the current time under Downline.
        Assert.InRange(DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("Downline")), TimeSpan.Zero, TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void TimeAwayShortensLuckyDrawAndLongAbsenceShowsAnAd()
    {
        TestGame.Start();
        // The ad cooldown has run out, so only the length of the absence decides whether the home
        // ad shows.
        GameGlobal.AdsCd = DateTime.Now.AddSeconds(-Ads.m_videoAdsCdTime);
        PlayerData.m_luckTime = 900;
        FieldInfo outTime = typeof(UIMng).GetField("m_out_time", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (int minutes in new[] { 1, GameCfgInst.m_homeAdsTime + 1 })
        {
            TestGame.Do("focus off");
            // Overwrites the time recorded at focus off, faking an absence of that many minutes.
            outTime.SetValue(UIMng.Instance, DateTime.Now.AddMinutes(-minutes));
            TestGame.Do("focus on");
            Assert.Equal(minutes > GameCfgInst.m_homeAdsTime, On("m_adsPanel"));
        }
        // Both absences come off the luck time: 1 + (m_homeAdsTime + 1) = m_homeAdsTime + 2
        // minutes, in seconds, with up to 1 s of slack.
        Assert.InRange(PlayerData.m_luckTime, 900 - 60 * (GameCfgInst.m_homeAdsTime + 2) - 1, 900 - 60 * (GameCfgInst.m_homeAdsTime + 2));
    }

    [Fact]
    public void OtherScreensOpenAndClose()
    {
        TestGame.Start();
        TestGame.Do("call Canvas/m_mainPanel openOurGameBtn");
        TestGame.Do("call Canvas/m_ourGamePanel openPathURL");
        Assert.Single(Application.OpenedUrls);
        TestGame.Do("call Canvas/m_ourGamePanel closeUI");
        // Waits for the panel's close to finish before checking that it is off.
        TestGame.Do("wait 1.1");
        Assert.False(On("m_ourGamePanel"));
        TestGame.Do("call Canvas openMsgPanel Hello 你好");
        Assert.Contains("m_msgPanel/m_msg/cn: 你好", TestGame.Show());
        TestGame.Do("click Canvas/m_msgPanel/m_closeBtn");
        TestGame.Do("call Canvas openWaitPanel");
        Assert.True(On("m_waitPanel"));
        TestGame.Do("call Canvas closeWaitPanel");
        PlayerData.SetCurrentLevel(1);
        TestGame.Do("call Canvas openGameStartUI");
        TestGame.Do("call Canvas/m_gameStartPanel startGameOnClick");
        TestGame.Do("call Canvas openLevelFinishUI");
        TestGame.Do("call Canvas/m_levelFinishPanel startNextLevel");
        Assert.Equal(2, PlayerData.GetCurrentLevel());
        TestGame.Do("call Canvas openGameoverUI");
        // The stored level 2 shows as 3 on the game-over panel.
        Assert.Contains("m_gameFinishPanel/m_levelText: 3", TestGame.Show());
        TestGame.Do("call Canvas openAllSuccessUI");
        Assert.True(On("m_gameFinishPanel/m_allRightObj") && !On("m_gameFinishPanel/m_uaualObj"));
        TestGame.Do("call Canvas/m_gameFinishPanel backToMainUI");
        Assert.Equal("m_battleUIPanel, m_mainPanel, m_signInPanel, BattleLogic", TestGame.Panels().Substring(8));
    }

    [Fact]
    public void LogViewShowsColouredLinesClearsTogglesAndWritesTheFile()
    {
        TestGame.Start();
        TestGame.Restart();
        Transform view = GameScene.Roots.Last(r => r.name == "LogScrollView").transform.Find("m_logScrollView");
        for (int open = 1; open >= 0; open--)
        {
            // The same drag, ending at Screen.height / 3 + 1 (361 on a 1080-pixel screen), opens
            // the view on the first pass and closes it on the second.
            TestGame.Do("drag 3 " + (Screen.height / 3 + 1));
            Assert.Equal(open == 1, view.gameObject.activeSelf);
            if (open == 0) break;
            Debug.Log("probe log");
            Debug.LogWarning("probe warning");
            Debug.LogError("probe error");
            // One frame lets the view add the three lines.
            EngineLoop.Step();
            var lines = view.GetComponentsInChildren<Text>().Where(t => t.text.Contains("probe")).ToList();
            // Each line takes its colour from its log type, in the order logged: log green,
            // warning yellow, error red.
            Assert.Equal(new[] { Color.green, Color.yellow, Color.red }, lines.Select(t => t.color));
            TestGame.Do("click LogScrollView/m_logScrollView/m_clearBtn");
            Assert.DoesNotContain(view.GetComponentsInChildren<Text>(), t => t.text.Contains("probe"));
        }
        TestGame.Do("quit");
        // On quit the log goes to productName plus _log.txt in TestGame.Dir, each warning prefixed
        // "Warning : ".
        Assert.Contains("Warning : probe warning", File.ReadAllText(Path.Combine(TestGame.Dir, Application.productName + "_log.txt")));
    }

    [Fact]
    public void AnalyticsRecordLevelsEventsPaymentsAndQuit()
    {
        TestGame.Start();
        var adjust = new List<string>();
        // Collects Adjust log messages from any thread; the run should produce exactly one.
        Application.logMessageReceivedThreaded += (m, t, l) => { if (m.Contains("Adjust")) adjust.Add(m); };
        Umeng.Analytics.Events.Clear();
        PlayerData.SetCurrentLevel(3);
        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        // SetCurrentLevel(3) plays what the events call Level_4; 60 s without a tap ends it in
        // failure.
        TestGame.Do("wait 60");
        TestGame.Do("click Canvas/m_gameEndPanel/m_failPanel/m_againBtn");
        Play();
        TestGame.Do(EndBtn("m_nextBtn"));
        TestGame.Do("call Canvas openShopUIPanel");
        TestGame.Do("wait 0.5");
        AppStore.SetAnswerPaidForTest(true);
        TestGame.Do("click Canvas/m_shopPanel/m_shopPanelList0/m_content/ShopCoinItem0/m_buyBtn");
        TestGame.Do("quit");
        // The events follow the order played, with 1-based level names, a failed and a finished
        // try of Level_4, then the start of Level_5 and the coin purchase's Pay entry at the first
        // price for 1000 coins.
        Assert.Equal(new[] { "StartLevel:Level_4", "FailLevel:Level_4", "Event_Code_4", "StartLevel:Level_4", "FinishLevel:Level_4", "Event_Code_5",
            "StartLevel:Level_5", "Pay:" + (double)GameCfgInst.Instance.m_shopGoodsCfg.m_purchasePrices[0] + ":1000", "Event_Code_8", "Event_Code_17" }, Umeng.Analytics.Events);
        Assert.Single(adjust);
        Assert.Equal(new[] { "AnalyticsSum" }, AnalyticsTracker.TriggeredEvents);
    }
}

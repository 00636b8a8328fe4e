/*
 * Plays the game's player-facing jobs end to end through TestGame: each test starts a fresh
 * install, writes PlayerPrefs to set up progress, then sends command strings (call, click, tap,
 * wait, show) and asserts on the show text, on PlayerData and on live objects. The helpers build
 * on each other: Three paints a three-block group with Paint and taps it, and Win repeats Three
 * against the first plate not yet marked to die until the end panel opens. Board cells are (x, y)
 * with row 0 at the bottom, so Paint and Three work only once a battle has built the board.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using GameDeclare;
using UnityEngine;
using Xunit;

// The game's jobs from the start to the shop, one test each, played through the host's commands.
public class JobTestsPlay
{
    const string Play = "call Canvas/m_mainPanel playGameBtn";
    /// <summary>
    /// Ends in a slash so button names append directly, as in WinNoAds + "m_nextBtn".
    /// </summary>
    const string WinNoAds = "Canvas/m_gameEndPanel/m_victoryPanel_noads/";
    /// <summary>
    /// activeInHierarchy is false when any parent is hidden; a path that Find cannot resolve gives
    /// null and throws here, failing the test instead of reading as off.
    /// </summary>
    static bool On(string path) { return UIMng.Instance.transform.Find(path).gameObject.activeInHierarchy; }

    // A new player past the tutorial with `cleared` levels cleared, sign-in closed, on the main screen.
    static void Begin(int cleared = -1)
    {
        // Start comes first so the prefs written next belong to the new install.
        TestGame.Start();
        PlayerPrefs.SetInt("TeachingStage", GameCfgInst.totalStages);
        // The default -1 means nothing cleared; Begin(2) clears levels 0 to 2, which level select
        // shows as buttons up to Level3.
        PlayerPrefs.SetInt("UnlockLevel", cleared);
        // The sign-in panel opens at launch, so it is closed here to leave the main screen on top.
        TestGame.Do("call Canvas/m_signInPanel closeOnClick");
    }

    // Colours board row y from column 0 with the letters show prints (R B Y G P W).
    static void Paint(int y, string colours)
    {
        // IndexOf + 1 maps R to 1 up to W to 6, the same order Win uses to turn a plate colour
        // back into a letter; an empty cell gives null and setBlockColor throws.
        for (int x = 0; x < colours.Length; x++)
            ((ColorBlock)TestGame.At(x, y)).setBlockColor((EDiscAndBlockColor)("RBYGPW".IndexOf(colours[x]) + 1));
    }

    // Makes exactly three blocks of colour c at the bottom left (fenced by another colour) and taps them.
    static void Three(char c)
    {
        // The fence colour must differ from c, so red groups get a blue fence and every other
        // colour a red one.
        char o = c == 'R' ? 'B' : 'R';
        Paint(0, new string(c, 3) + o);
        // Row 0 is c c c o and row 1 is o o o, so the group cannot join its neighbours; Three('B')
        // paints BBBR over RRR.
        Paint(1, new string(o, 3));
        // Column 0 of row 0 lies at the group's left end.
        TestGame.Do("tap 0 0");
    }

    // Plays level 0, killing each plate with three blocks of its colour, until the victory screen shows.
    static void Win()
    {
        TestGame.Do(Play);
        // At most 30 rounds, each with at most 30 waits of 0.03 s, so a level that never ends
        // fails after about 27 s of game time.
        for (int i = 0; i < 30 && !On("m_gameEndPanel"); i++)
        {
            // Plates already marked to die are skipped so a match is not spent on them; with none
            // left the round only waits.
            Disc d = TestGame.Plates.Find(p => !p.getIsWillDead());
            if (d != null) Three("RBYGPW"[(int)d.getDiscColor() - 1]);
            // Frame by frame, so the next click lands on the frame after the victory screen opens.
            for (int f = 0; f < 30 && !On("m_gameEndPanel"); f++) TestGame.Do("wait 0.03");
        }
        // Fails both when the rounds run out and when the fail panel opened instead.
        Assert.True(On("m_gameEndPanel/m_victoryPanel_noads"));
    }

    [Fact]
    public void StartShowsMainScreenWithMusicAndOpensSignIn()
    {
        TestGame.Start();
        string s = TestGame.Show();
        // Show lists the active panels on its first line, in this order.
        Assert.StartsWith("panels: m_battleUIPanel, m_mainPanel, m_signInPanel", s);
        Assert.Contains("m_signInItemList0/m_des/cn: 100金币", s);
        AudioSource music = AudioMng.Instance.m_mainAudioSource;
        Assert.True(music.isPlaying);
        Assert.Equal("e_mainui_bgn", music.clip.name);
    }

    [Fact]
    public void SignInClaimPaysTodayMarksItAndMovesOnNextDay()
    {
        TestGame.Start();
        TestGame.Do("call Canvas/m_signInPanel signInOnClick");
        Assert.Contains("m_signInGetPanel/m_des/cn: 获得金币", TestGame.Show());
        TestGame.Do("call Canvas/m_signInGetPanel get");
        // The wait lets the claim finish before the coins are read.
        TestGame.Do("wait 1.5");
        Assert.Equal(100, PlayerData.getPlayerCoin());
        // A restart on the same day keeps the panel closed.
        TestGame.Restart();
        Assert.False(On("m_signInPanel"));
        // Moving SignDate back one day, in yyyy-MM-dd form, makes the next launch count as a new
        // day.
        PlayerPrefs.SetString("SignDate", DateTime.Now.Date.AddDays(-1).ToString("yyyy-MM-dd"));
        TestGame.Restart();
        Assert.True(On("m_signInPanel/m_signInItemList0/m_signIcon"));
        TestGame.Do("call Canvas/m_signInPanel signInOnClick");
        Assert.Contains("m_signInGetPanel/m_des/cn: 获得道具", TestGame.Show());
        TestGame.Do("call Canvas/m_signInGetPanel get");
        // The total rises from 100 to 250 with the second day's claim.
        Assert.Equal(250, PlayerData.getPlayerCoin());
        Assert.Equal(1, PlayerData.GetItemCount(EItemType.e_qingjiu));
        // Counting before the share keeps earlier shares out of the check.
        int shared = FB.SharedLinks.Count;
        TestGame.Do("call Canvas/m_signInGetPanel share");
        Assert.Equal(shared + 1, FB.SharedLinks.Count);
    }

    [Fact]
    public void OfflineEarningsShowLevelRatioCappedMinutesAndCollectPays()
    {
        TestGame.Start();
        // Quitting saves now, so the prefs written next are not overwritten; Restart then skips a
        // second quit because one has already happened.
        TestGame.Do("quit");
        // Cleared level 4 (level 5 unlocked) and away 10 hours: capped at 480 minutes, no scene bonus.
        PlayerPrefs.SetInt("UnlockLevel", 4);
        PlayerPrefs.SetString("Downline", DateTime.Now.AddHours(-10).ToString());
        PlayerPrefs.Save();
        TestGame.Restart();
        // 1200 coins over the 480-minute cap comes to 2.5 per minute.
        Assert.Contains("m_onHookPanel/m_revenueNumText: 1200", TestGame.Show());
        TestGame.Do("call Canvas/m_onHookPanel getBtnOnClick");
        Assert.Equal(1200, PlayerData.getPlayerCoin());
        TestGame.Do("wait 1.5");
        Assert.False(On("m_onHookPanel"));
        // After collecting, the sign-in panel follows.
        Assert.True(On("m_signInPanel"));
    }

    [Fact]
    public void PlayLevelMatchesKillPlatesWinsAndGoesToNextLevel()
    {
        Begin();
        TestGame.Do(Play);
        // The first plate is out after 2.5 s.
        TestGame.Do("wait 2.5");
        Disc first = Assert.Single(TestGame.Plates);
        // Two red blocks do not match.
        Paint(4, "RRB");
        // Yellow under the two reds leaves them with no third block of their colour.
        Paint(3, "YY");
        Block lone = TestGame.At(0, 4);
        TestGame.Do("tap 0 4");
        // The same object still in the cell shows the tap removed nothing.
        Assert.Same(lone, TestGame.At(0, 4));
        Assert.Equal(2f, first.att_hp);
        // Three of the plate's colour: the blocks go, bullets fly, the plate dies and pays 5 coins.
        Three("RBY"[(int)first.getDiscColor() - 1]);
        // The group is gone on the tap itself, before any wait.
        Assert.Null(TestGame.At(1, 0));
        TestGame.Do("wait 1");
        // Unity's == treats a destroyed object as null.
        Assert.True(first == null);
        Assert.Equal(5, PlayerData.getPlayerCoin());
        Assert.Contains("BattleLogic/m_coinText: 5", TestGame.Show());
        Win();
        string s = TestGame.Show();
        Assert.Contains("m_victoryPanel_noads/m_levelNumText: 1", s);
        // The 15-coin reward is the same amount the lucky-draw test adds its prize to.
        Assert.Contains("m_victoryPanel_noads/m_rewardText: 15", s);
        foreach (string b in new[] { "home", "again", "sel" }) Assert.Contains(WinNoAds + "m_" + b + "Btn", s);
        TestGame.Do("click " + WinNoAds + "m_nextBtn");
        Assert.False(On("m_gameEndPanel"));
        Assert.Contains("BattleLogic/m_waveText: 2", TestGame.Show());
        // Levels are zero-based: the second level is index 1.
        Assert.Equal(1, PlayerData.GetCurrentLevel());
        Assert.Equal(1, PlayerData.GetUnlockLevel());
    }

    [Fact]
    public void LoseLevelWhenPlatesSlipPastTheLimitOffersAdCoinsAndAgain()
    {
        Begin();
        PlayerPrefs.SetInt("CurrentLevel", 1);   // five plates, five may slip
        TestGame.Do(Play);
        // No taps for 45 s lets all five plates slip.
        TestGame.Do("wait 45");
        string s = TestGame.Show(), fail = "Canvas/m_gameEndPanel/m_failPanel/";
        Assert.Contains("slipped: 5/5", s);
        Assert.Contains("m_failPanel/m_failAds_Text: +30", s);
        Assert.Contains(fail + "m_homeBtn", s);
        TestGame.Do("click " + fail + "m_adsBtn");
        // The ad runs 30 s before the close button pays.
        TestGame.Do("wait 30.1");
        TestGame.Do("click Canvas/m_adsPanel/m_closeBtn");
        Assert.Equal(30, PlayerData.getPlayerCoin());
        TestGame.Do("click " + fail + "m_againBtn");
        Assert.False(On("m_gameEndPanel"));
        TestGame.Do("wait 2");
        s = TestGame.Show();
        Assert.Contains("slipped: 0/5", s);
        // Again restarts the same level with its counters reset.
        Assert.Contains("plates: while hp 2.5", s);
    }

    [Fact]
    public void LearnedSkillFiresOnMatchOfItsColour()
    {
        Begin();
        PlayerPrefs.SetInt("CurrentLevel", 3);   // plates with 3.5 HP
        PlayerData.SetSkillLevel(ESkillColorType.e_blueFreezeSkill, 4);   // top level: 40 % chance, speed x 0.3
        TestGame.Do(Play);
        TestGame.Do("wait 2.5");
        Disc d = Assert.Single(TestGame.Plates);
        // A red plate with blue blocks means the freeze comes from the skill.
        d.att_discColor = EDiscAndBlockColor.e_red;
        // Seeding just before the match fixes the chance roll that follows.
        UnityEngine.Random.InitState(3);   // the chance roll comes out under 40
        Three('B');
        TestGame.Do("wait 1");
        // 3.5 HP minus the blue hit leaves 2.
        Assert.Equal(2f, d.att_hp);
        Assert.True(d.att_isFreeze);
        // 0.33 × 0.3 = 0.099, compared to three decimals.
        Assert.Equal(0.33f * 0.3f, d.getCurrentSpeed(), 3);
    }

    [Fact]
    public void ItemChosenInLevelUpPanelAppearsAndRecoloursTheBoard()
    {
        Begin(2);
        PlayerData.SetItemCount(EItemType.e_dansehuli, 2);
        Win();
        TestGame.Do("click Canvas/m_lvUpUIPanel/m_toggleList1");
        TestGame.Do("click Canvas/m_lvUpUIPanel/m_scrollRectList1/Content/m_lvUpItemList3/m_useBtn");   // single colour
        TestGame.Do("click " + WinNoAds + "m_nextBtn");
        // Using one of the two items leaves 1.
        Assert.Equal(1, PlayerData.GetItemCount(EItemType.e_dansehuli));
        // The wait gives the item time to appear on the board.
        TestGame.Do("wait 16.5");
        int n = 0;
        while (n < 25 && !(TestGame.At(n % 5, n / 5) is DanseHuItem)) n++;
        Assert.True(n < 25);
        // The grid is kept because its block is gone after the tap.
        GameGrid at = GameMap.Instance.getGrid(n % 5, n / 5);
        TestGame.Do("tap " + n % 5 + " " + n / 5);
        var colours = new HashSet<EDiscAndBlockColor>();
        foreach (GameGrid g in GameMap.Instance.getAllGrids()) if (g.getOnSurfaceBlock() is ColorBlock cb) colours.Add(cb.getBlockColor());
        // One colour across every colour block shows the board was recoloured.
        Assert.Single(colours);
        TestGame.Do("wait 1");
        // One second after the tap blocks are paused and the used cell is empty.
        Assert.True(Block.att_isPause);
        Assert.Null(at.getOnSurfaceBlock());
        TestGame.Do("wait 1.5");
        Assert.False(Block.att_isPause);
        // After 1.5 s more, blocks move again and the cell is refilled.
        Assert.NotNull(at.getOnSurfaceBlock());
    }

    [Fact]
    public void PauseStopsBattleCloseContinuesReplayAndBackToMain()
    {
        Begin();
        TestGame.Do(Play);
        TestGame.Do("wait 2.5");
        TestGame.Do("click Canvas/BattleLogic/m_pauseBtn");
        Assert.True(On("m_gamePausePanel"));
        float x = TestGame.Plates[0].transform.position.x;
        TestGame.Do("wait 1");
        // The position unchanged after a second shows the plate is stopped.
        Assert.Equal(x, TestGame.Plates[0].transform.position.x);
        TestGame.Do("click Canvas/m_gamePausePanel/m_soundMainBtn");
        Assert.Equal(ESoundState.e_close, PlayerData.getSoundSetting());
        // Turning sound off also stops the music already playing.
        Assert.False(AudioMng.Instance.m_mainAudioSource.isPlaying);
        TestGame.Do("click Canvas/m_gamePausePanel/m_closeBtn");
        TestGame.Do("wait 1.1");
        Assert.False(On("m_gamePausePanel"));
        // A larger x shows the plate moved on after closing.
        Assert.True(TestGame.Plates[0].transform.position.x > x);
        TestGame.Do("click Canvas/BattleLogic/m_pauseBtn");
        TestGame.Do("click Canvas/m_gamePausePanel/m_rePlayBtn");
        // Replay removes the plates at once; one returns within 2 s.
        Assert.Empty(TestGame.Plates);
        TestGame.Do("wait 2");
        Assert.Single(TestGame.Plates);
        TestGame.Do("click Canvas/BattleLogic/m_pauseBtn");
        TestGame.Do("click Canvas/m_gamePausePanel/m_backMainBtn");
        TestGame.Do("wait 1.1");
        Assert.StartsWith("panels: m_battleUIPanel, m_mainPanel, BattleLogic", TestGame.Show());
    }

    [Fact]
    public void LevelSelectListsClearedLevelsAndStartsTheChosenOne()
    {
        Begin(2);
        TestGame.Do(Play);
        TestGame.Do("wait 2.5");   // level 1's first plate is out, its next due at 4.8 s
        TestGame.Do("click Canvas/BattleLogic/m_pauseBtn");
        // In this panel the continue button opens level select.
        TestGame.Do("click Canvas/m_gamePausePanel/m_continueBtn");
        string s = TestGame.Show();
        Assert.Contains("m_levelSelectPanel/m_content/Level3/Text: 3", s);
        Assert.Contains("Canvas/m_levelSelectPanel/m_content/Level3/Button", s);
        // Levels past the unlocked one get no button.
        Assert.DoesNotContain("Level4/Button", s);
        TestGame.Do("click Canvas/m_levelSelectPanel/m_content/Level3/Button");
        TestGame.Do("wait 1.1");
        s = TestGame.Show();
        Assert.StartsWith("panels: m_battleUIPanel, BattleLogic", s);
        Assert.Contains("BattleLogic/m_waveText: 3", s);
        // Level3 in the list is index 2.
        Assert.Equal(2, PlayerData.GetCurrentLevel());
        TestGame.Do("wait 0.8");   // the chosen level's own first plate, at 1.8 s
        Assert.Single(TestGame.Plates);
    }

    [Fact]
    public void LevelUpPanelUpgradesBlocksBuysItemsAndLearnsSkills()
    {
        Begin(2);
        PlayerData.changeCoinCount(300);
        Win();
        string p = "Canvas/m_lvUpUIPanel/", block = p + "m_scrollRectList0/Content/m_lvUpBlockList0/";
        // 300 given plus the level's 15.
        Assert.Contains("m_lvUpUIPanel/m_coinCountText: 315", TestGame.Show());
        TestGame.Do("click " + block + "m_upBtn");
        string s = TestGame.Show();
        Assert.Contains("m_lvUpBlockList0/m_lvText: LV 2", s);
        Assert.Contains("m_lvUpBlockList0/m_currentLevelDes/cn: 攻击力:        <color=black>200%</color>", s);
        // The stored level is one below the displayed LV.
        Assert.Equal(1, PlayerData.GetColorBlockLevel(EDiscAndBlockColor.e_red));
        TestGame.Do("click " + p + "m_toggleList1");
        string item = p + "m_scrollRectList1/Content/m_lvUpItemList0/";
        Assert.Contains("m_lvUpItemList0/m_costText: 70", TestGame.Show());   // 50, x 1.4 at unlocked level 3
        TestGame.Do("click " + item + "m_buyBtn");
        // 315 − 100 for the block upgrade − 70 for the item = 145.
        Assert.Equal(145, PlayerData.getPlayerCoin());
        TestGame.Do("click " + item + "m_useBtn");
        Assert.Equal(1, PlayerData.GetItemState(EItemType.e_qingjiu));
        TestGame.Do("click " + p + "m_toggleList2");
        TestGame.Do("click " + p + "m_scrollRectList2/Content/m_lvUpSkillList0/m_upBtn");
        Assert.Equal(0, PlayerData.GetColorSkillLevel(ESkillColorType.e_redFlameSkill));
        // Learning the skill costs 50: 145 − 50 = 95.
        Assert.Contains("m_lvUpUIPanel/m_coinCountText: 95", TestGame.Show());
    }

    [Fact]
    public void LuckyDrawAfterAdGrantsPrizeAndRestartsCountdown()
    {
        Begin();
        Win();
        TestGame.Do("call Canvas/m_lvUpUIPanel luckDrawBtnOnClick");
        Assert.True(On("m_luckPanel"));
        TestGame.Do("call Canvas/m_luckPanel goLuck");
        TestGame.Do("wait 30");
        // Seeding just before the ad closes fixes the prize roll.
        UnityEngine.Random.InitState(1);   // the roll lands on a coin prize
        TestGame.Do("click Canvas/m_adsPanel/m_closeBtn");
        TestGame.Do("wait 10");
        string s = TestGame.Show();
        Assert.Contains("m_luckGetPanel/m_des/cn: 获得金币", s);
        Assert.Equal(115, PlayerData.getPlayerCoin());   // 100 coins on top of the level's 15
        // The countdown restarts just under 15 minutes.
        Assert.Contains("m_lvUpUIPanel/m_time: 14:", s);
        int shared = FB.SharedLinks.Count;
        TestGame.Do("call Canvas/m_luckGetPanel share");
        Assert.Equal(shared + 1, FB.SharedLinks.Count);
        TestGame.Do("call Canvas/m_luckGetPanel closePanel");
        Assert.False(On("m_luckPanel"));
        TestGame.Do("call Canvas/m_lvUpUIPanel luckDrawBtnOnClick");
        // While the countdown runs, the button no longer opens the panel.
        Assert.False(On("m_luckPanel"));
    }

    [Fact]
    public void ShopBuysAndUsesRoleShowsTabBonusPaysAdCoinsAndCloses()
    {
        Begin();
        PlayerData.changeCoinCount(600);
        TestGame.Do("call Canvas/m_mainPanel openShopUIBtn");
        // The wait lets the shop finish opening.
        TestGame.Do("wait 0.5");
        string s = TestGame.Show(), tab = "Canvas/m_shopPanel/m_shopPanelList1/m_content/m_shopRoleItems1/";
        Assert.Contains("m_shopPanel/m_DesNumText: 50%", s);
        Assert.Contains("m_shopPanel/m_coinShowText: 600", s);
        TestGame.Do("click Canvas/m_shopPanel/m_shopToggleList1/m_toggle");
        TestGame.Do("click " + tab + "m_buyBtn");
        s = TestGame.Show();
        Assert.Contains("m_shopPanel/m_DesNumText: +10", s);
        // The role costs 500: 600 − 500 = 100.
        Assert.Contains("m_shopPanel/m_coinShowText: 100", s);
        TestGame.Do("click " + tab + "m_useBtn");
        // The role just used becomes the current character, and the first one stays owned.
        Assert.Equal(ECharacterType.e_man + 1, PlayerData.GetCurrentCharacterType());
        Assert.Equal(ESkipGoodsState.e_own, PlayerData.GetCharacterState(ECharacterType.e_man));
        TestGame.Do("click Canvas/m_shopPanel/m_watchADBtn");
        TestGame.Do("wait 30.1");
        TestGame.Do("click Canvas/m_adsPanel/m_closeBtn");
        // The ad adds 30: 100 + 30 = 130.
        Assert.Contains("m_shopPanel/m_coinShowText: 130", TestGame.Show());
        TestGame.Do("click Canvas/m_shopPanel/m_closeBtn");
        TestGame.Do("wait 1.1");
        Assert.False(On("m_shopPanel"));
    }
}

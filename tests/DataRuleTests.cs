using System;
using System.Collections.Generic;
using System.Linq;
using GameDeclare;
using UnityEngine;
using Xunit;

// The rules the saved data and the config keep: sign-in days, plate foods and coins, restarts, counts.
public class DataRuleTests
{
    // Each sign-in day's state in order: 0 locked, 1 claimed, 2 claimable today.
    static string Days() { return string.Concat(GameCfgInst.Instance.m_signInPropertyList.Select(p => (int)p.m_state)); }

    // Today's reward as the player claims it: the sign-in button, then the reward panel's button.
    static void Claim()
    {
        TestGame.Do("call Canvas/m_signInPanel signInOnClick");
        TestGame.Do("call Canvas/m_signInGetPanel get");
    }

    // The game is launched again on a later calendar day.
    static void NextDay()
    {
        PlayerPrefs.SetString("SignDate", DateTime.Now.Date.AddDays(-1).ToString("yyyy-MM-dd"));
        TestGame.Restart();
    }


    [Fact]
    public void SignInMovesOnEachNewDayAndStartsANewRoundAfterDaySeven()
    {
        TestGame.Start();
        Assert.Contains("m_signInPanel", TestGame.Panels());
        Assert.Equal("2000000", Days());
        Claim();
        Assert.Equal(100, PlayerData.getPlayerCoin());
        TestGame.Restart();                 // the same day: nothing more to claim
        Assert.Equal("1000000", Days());
        Assert.DoesNotContain("m_signInPanel", TestGame.Panels());
        NextDay();                          // day 2, left unclaimed
        Assert.Equal("1200000", Days());
        NextDay();                          // day 3: day 2 stays locked
        Assert.Equal("1020000", Days());
        Claim();
        Assert.Equal(300, PlayerData.getPlayerCoin());

        PlayerPrefs.SetInt("SignIndex", 6);
        NextDay();                          // day 7 of the first round gives its role
        Assert.Equal("1010002", Days());
        Claim();
        Assert.Equal(800, PlayerData.getPlayerCoin());
        Assert.Equal(ESkipGoodsState.e_own, PlayerData.GetCharacterState(ECharacterType.e_brawler));

        NextDay();                          // a new round starts at day 1
        Assert.True(PlayerData.m_first_seven);
        Assert.Equal("2000000", Days());
        PlayerData.SetCharacterState(ECharacterType.e_brawler, ESkipGoodsState.e_notOwn);
        PlayerPrefs.SetInt("SignIndex", 6);
        NextDay();
        Claim();                            // its day 7 pays coins but no role
        Assert.Equal(1300, PlayerData.getPlayerCoin());
        Assert.Equal(ESkipGoodsState.e_notOwn, PlayerData.GetCharacterState(ECharacterType.e_brawler));
    }

    [Fact]
    public void PlateCarriesAnOwnedFoodAndPaysTheDiscSkinBonus()
    {
        TestGame.Start();
        Assert.Equal(new[] { 0 }, PlayerData.getHavedCommonFoodList());
        Assert.Equal(new[] { 0 }, PlayerData.getHavedBossFoodList());
        Assert.Equal(0, PlayerData.getCurDiscAddCoin());
        PlayerData.setFoodState(EFoodGeneralAndBoss.e_sanwenyu, ESkipGoodsState.e_notOwn);
        PlayerData.setFoodState(EFoodGeneralAndBoss.e_mian, ESkipGoodsState.e_own);
        PlayerData.setFoodState(EFoodGeneralAndBoss.e_longxia, ESkipGoodsState.e_used);
        Assert.Equal(new[] { 5 }, PlayerData.getHavedCommonFoodList());
        Assert.Equal(new[] { 0, 3 }, PlayerData.getHavedBossFoodList());
        PlayerData.setDiscState(EDiscSkin.e_square, ESkipGoodsState.e_own);
        PlayerData.setDiscState(EDiscSkin.e_octagon, ESkipGoodsState.e_used);
        Assert.Equal(3, PlayerData.getCurDiscAddCoin());

        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        TestGame.Do("wait 3.5");
        Disc d = TestGame.Plates.First();
        Assert.Equal(EFoodGeneralAndBoss.e_mian, d.att_foodType);
        d.changeHp(d.att_hp);               // the plate is shot down
        Assert.Equal(GameCfgInst.Instance.m_levelCfgList[0].m_discCoinValue + 3, PlayerData.getPlayerCoin());
    }

    [Fact]
    public void LuckTimeIsReadBackAfterARestart()
    {
        TestGame.Start();
        PlayerData.m_luckTime = 600f;
        Application.Quit();                 // the game saves it
        PlayerData.m_luckTime = 0f;
        TestGame.Restart();
        Assert.InRange(PlayerData.m_luckTime, 590f, 600f);
    }

    [Fact]
    public void ConfigHoldsTheCountsTheCodeReliesOn()
    {
        TestGame.Start();
        GameCfgInst c = GameCfgInst.Instance;
        Assert.True(c.m_levelCfgList.Count >= 41);
        Assert.Equal(8, c.m_prizePropertyList.Count);
        Assert.Equal(100, c.m_prizePropertyList.Sum(p => p.m_rate));
        Assert.Equal(100, GameCfgInst.m_victoryAdsRate.Last());
        var order = new[] { EDiscAndBlockColor.e_red, EDiscAndBlockColor.e_blue, EDiscAndBlockColor.e_yellow, EDiscAndBlockColor.e_green,
            EDiscAndBlockColor.e_puiple, EDiscAndBlockColor.e_while, EDiscAndBlockColor.e_change };
        Assert.All(c.m_levelCfgList, l => Assert.Equal(order, l.m_discRateDict.Keys));
    }
}

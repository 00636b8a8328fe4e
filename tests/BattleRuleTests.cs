// The battle's rules: the track, the timers, the weighted pool, the skills' effects and the bullets.
using System.Collections.Generic;
using System.Reflection;
using GameDeclare;
using UnityEngine;
using Xunit;

public class BattleRuleTests
{
    // Plays level 2: no tutorial, white plates of 2.5 HP at speed 0.31, one every 2.96 s from 1.8 s.
    static List<Disc> Play(float wait)
    {
        TestGame.Start();
        PlayerData.SetCurrentLevel(1);
        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        TestGame.Do("wait " + wait);
        return TestGame.Plates;
    }

    // A skill bullet landing on d, its skill armed on d as BattleMng arms it when it fires.
    static void Hit(Disc d, ESkillColorType t, float time, float dmg = 0)
    {
        // m_resultNum 0.5 is the factor behind the halved freeze speed checked below (0.31 × 0.5 =
        // 0.155); m_range 1 lets the lightning reach one plate behind.
        SkillStruct s = new SkillStruct { m_skillType = t, m_dmg = dmg, m_durationTime = time, m_range = 1, m_resultNum = 0.5f };
        // addSkillComponent is not public, so it is reached by reflection; it runs before the
        // bullet exists, so the skill is already on d when the bullet lands.
        typeof(BattleMng).GetMethod("addSkillComponent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(BattleMng.Instance, new object[] { s, d });
        BattleMng.Instance.genOneBulletPrefab(d, d.transform.position, 0, (EDiscAndBlockColor)t, s);
        TestGame.Do("wait 0.03");
    }

    [Fact]
    public void PathGivesThePointAtALengthAndItsEndPastIt()
    {
        Play(0.1f);
        DiscPath p = DiscPath.Instance;   // (-3,4) to (3,4) to (3,2)
        Assert.Equal(8f, GameGlobal.att_discPathLength, 3);
        Assert.Equal("(0.00, 4.00, 0.00)", p.lerpPosByLen_static(3).ToString());
        // Length 7 covers the whole 6-unit top leg and 1 unit of the 2-unit drop, giving (3,3); 8
        // and anything beyond give the end (3,2).
        Assert.Equal("(3.00, 3.00, 0.00)", p.lerpPosByLen_static(7).ToString());
        Assert.Equal("(3.00, 2.00, 0.00)", p.lerpPosByLen_static(8).ToString());
        Assert.Equal("(3.00, 2.00, 0.00)", p.lerpPosByLen_static(20).ToString());
    }

    [Fact]
    public void TimersFireFirstThenEachCycleAndWaitWhilePaused()
    {
        TestGame.Start();
        int a = 0, b = 0, c = 0, d = 0;
        object arg = null;
        // A first fires after 0.5 s, then every 1 s (the last argument): 1 at 0.55 s, still 1 at
        // 1.35 s, 2 at 1.55 s.
        FixedTimer t = FixedTimer.CreateFixedTimer(0.5f, () => a++, FixedTimer.ERunUpdatePlacement.e_update, "A", 1f);
        FixedTimer.CreateFixedTimer(0.4f, () => b++, FixedTimer.ERunUpdatePlacement.e_fixedUpdate, "B");
        TimerManager.Instance.AddTimer(0.5f, false, 0, p => { c++; arg = p[0]; }, new object[] { "x" });
        // Repeats every 0.3 s but stops after 2 calls: 1 by 0.45 s, 2 by 1.35 s, and still 2 after
        // the further 2 s.
        TimerManager.Instance.AddTimer(0.3f, true, 2, p => d++);
        EngineLoop.Run(0.45f);
        Assert.Equal((0, 1, 0, 1), (a, b, c, d));
        EngineLoop.Run(0.1f);
        Assert.Equal((1, 1, 1, 1, "x"), (a, b, c, d, arg));
        EngineLoop.Run(0.8f);
        Assert.Equal((1, 3, 1, 2), (a, b, c, d));
        EngineLoop.Run(0.2f);
        Assert.Equal(2, a);
        // A is paused 0.05 s after its last call; the 2 paused seconds do not count, so the 1 s
        // after resuming reaches 1.05 s and a third call.
        t.toggleTimerState(false);
        EngineLoop.Run(2f);
        Assert.Equal((2, 2), (a, d));
        t.toggleTimerState(true);
        EngineLoop.Run(1f);
        Assert.Equal(3, a);
    }

    [Fact]
    public void SamplePoolRepeatsEachIndexByItsWeight()
    {
        // Weights 2, 0, 3: index 0 twice, index 1 not at all, index 2 three times.
        Assert.Equal(new List<int> { 0, 0, 2, 2, 2 }, GameTools.GetSamplePoolByWeights(new List<int> { 2, 0, 3 }));
    }

    [Fact]
    public void SkillsSlowStunPoisonChainAndShowTheirHurtAndEnd()
    {
        // Plates enter at 1.8, 4.76 and 7.72 s, so three are on the track by 8 s.
        List<Disc> ds = Play(8);
        Assert.Equal(3, ds.Count);
        Disc d0 = ds[0], d1 = ds[1], d2 = ds[2];

        Hit(d0, ESkillColorType.e_yellowLightingSkill, 0, 1);   // reaches the one plate behind
        // The bullet itself deals 0, so d0 keeps 2.5 HP; the lightning's 1 lands only on d1, and
        // d2 is untouched.
        Assert.Equal((2.5f, 1.5f, 2.5f), (d0.att_hp, d1.att_hp, d2.att_hp));

        Hit(d1, ESkillColorType.e_redFlameSkill, 0);
        Assert.NotNull(GameTools.Find(BattleMng.Instance.m_discHurtRoot, "m_discSkillHurtList0(Clone)"));

        Hit(d2, ESkillColorType.e_greenToxicosisSkill, 2, 1);
        Hit(d0, ESkillColorType.e_blueFreezeSkill, 1);
        Assert.Equal(0.155f, d0.getCurrentSpeed(), 3);
        // Poison spreads its 1 over 2 s, so only part has landed yet; by the later check all of it
        // has, 2.5 - 1 = 1.5.
        Assert.InRange(d2.att_hp, 1.6f, 2.49f);
        TestGame.Do("wait 1.5");
        Assert.Equal(0.31f, d0.getCurrentSpeed(), 3);
        Assert.Null(d0.GetComponent<BlueFreezeSkill>());

        // The fourth plate is due at 10.68 s; the stun holds it back until it ends.
        Hit(d0, ESkillColorType.e_puipleDizzySkill, 3.5f);
        Vector3 at = d0.transform.position;
        // Still inside the 3.5 s stun, about 12.95 s into play: the plate has not moved and no
        // fourth plate has come.
        TestGame.Do("wait 3.3");
        Assert.Equal(0f, d0.getCurrentSpeed());
        Assert.True(at == d0.transform.position);
        Assert.Equal(3, ds.Count);
        Assert.Equal(1.5f, d2.att_hp, 3);
        TestGame.Do("wait 3.5");
        Assert.Equal(0.31f, d0.getCurrentSpeed(), 3);
        Assert.Equal(4, ds.Count);
    }

    [Fact]
    public void BulletDiesWhenItsPlateIsGoneOrDeadAndAPlatePaysOnce()
    {
        Disc d = Play(2)[0];
        Bullet b = BattleMng.Instance.genOneBulletPrefab(d, new Vector3(0, -3, 0), 1, EDiscAndBlockColor.e_red);
        // Two bullets land in one frame: the first kills the plate, the second finds it dead.
        for (int i = 0; i < 2; i++) BattleMng.Instance.genOneBulletPrefab(d, d.transform.position, 5, EDiscAndBlockColor.e_red);
        TestGame.Do("wait 0.03");
        Assert.True(d == null && b != null);
        // 5 coins after two killing bullets: the plate paid once.
        Assert.Equal(5, PlayerData.getPlayerCoin());
        TestGame.Do("wait 0.03");
        Assert.True(b == null);
    }

    [Fact]
    public void LastPlateSlippingUnderTheLimitWinsTheLevel()
    {
        // Copied so that later changes to TestGame.Plates leave ds alone; plates enter at 1.8,
        // 4.76, 7.72, 10.68 and 13.64 s, five by 14 s.
        List<Disc> ds = new List<Disc>(Play(14));
        Assert.Equal(5, ds.Count);
        // 5 damage exceeds each plate's 2.5 HP, so only the fifth plate is left to run the track
        // out.
        for (int i = 0; i < 4; i++) ds[i].changeHp(5);
        TestGame.Do("wait 30");
        string s = TestGame.Show();
        Assert.Contains("slipped: 1/5", s);
        Assert.Contains("m_gameEndPanel/m_victoryPanel_noads/m_rewardText: 20", s);
    }
}

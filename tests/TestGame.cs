// Builds the host's GameScene in a temporary saved-data folder and drives it as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static string Dir;

    // A new install: an empty data folder, the game's statics as a fresh launch has them.
    public static void Start()
    {
        Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        Launch();
    }

    // Quit (the game saves), then start again on the same data folder.
    public static void Restart()
    {
        if (!EngineLoop.HasQuit) Application.Quit();
        Launch();
    }

    static void Launch()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Dir;
        GameGlobal.SetSysLan(GameDeclare.ELanguage.e_ch);
        GameLogicalCenter.m_paused = false;
        Block.att_isPause = false;
        Bullet.att_isPause = false;
        Ads.CVideoCallBack = Ads.IVideoCompleteCallBack = Ads.IVideoInCompleteCallBack = null;
        AppStore.SetAnswerPaidForTest(false);
        EngineLoop.RegisterScene("GameScene", GameScene.Build);
        EngineLoop.LoadScene("GameScene");
        EngineLoop.Run(0.2f);
    }

    public static string Do(string command)
    {
        string r = Commands.Exec(command);
        Assert.DoesNotContain("failed:", r);
        return r;
    }

    public static string Show() { return Do("show"); }

    // The first line of show: the active panels.
    public static string Panels() { return Show().Split('\n')[0]; }

    // The block on board cell (x, y), row 0 at the bottom.
    public static Block At(int x, int y) { return GameMap.Instance.getGrid(x, y).getOnSurfaceBlock(); }

    // The plates on the track.
    public static List<Disc> Plates { get { return (List<Disc>)GameScene.Get(BattleMng.Instance, "m_genDiscList"); } }
}

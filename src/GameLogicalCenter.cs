/*
 * A scene singleton that drives a round's lifecycle by calling the player, path, block, match,
 * item and battle managers in a fixed order, and by pausing or replaying every particle system in
 * the scene. Start, pause and resume each end by setting the static m_paused flag. gameFinish is
 * just a pause, so a later gameStart or gameContinue resumes everything.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDeclare;

public class GameLogicalCenter : MonoBehaviour
{
    // this script is about game division ////////////////////////////////////////

    public static GameLogicalCenter Instance = null;

    /// <summary>
    /// Static, so code can read the paused state without going through Instance; it is written last
    /// in each lifecycle method.
    /// </summary>
    public static bool m_paused = false;

    // 每局游戏中可能用到的block color///////////////////////////////////////
    public List<EDiscAndBlockColor> m_useBlockColorList = new List<EDiscAndBlockColor>();

    /// <summary>
    /// 游戏开局的时候
    /// </summary>
    public void gameStart()
    {
        // The player is resumed rather than restarted, and the path and map blocks are set up
        // before the match, item and battle managers start running.
        PlayerCtrl.Instance.continueRun();
        DiscPath.Instance.init();
        BlockMng.Instance.initColorBlocksOnMap();
        MatchMng.Instance.startRun();
        ItemMng.Instance.startRun();
        BattleMng.Instance.startRun();

        // Replays particles that a previous gameFinish or gamePause left paused.
        continueParticle();

        m_paused = false;
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void gamePause()
    {
        PlayerCtrl.Instance.pauseRun();
        BlockMng.Instance.pauseRun();
        MatchMng.Instance.pauseRun();
        ItemMng.Instance.pauseRun();
        BattleMng.Instance.pauseRun();

        pauseParticle();

        m_paused = true;
    }

    /// <summary>
    /// 继续
    /// </summary>
    public void gameContinue()
    {
        PlayerCtrl.Instance.continueRun();
        BlockMng.Instance.continueRun();
        MatchMng.Instance.continueRun();
        ItemMng.Instance.continueRun();
        BattleMng.Instance.continueRun();

        continueParticle();

        m_paused = false;
    }

    /// <summary>
    /// Finishing stops the managers and particles exactly as a pause does, without any separate
    /// end-of-round state.
    /// </summary>
    public void gameFinish()
    {
        gamePause();
    }
    
    private void Awake()
    {
        // A second instance logs an error and leaves Instance pointing at the first one.
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    private void pauseParticle()
    {
        ParticleSystem[] particleSystems = GameObject.FindObjectsOfType<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems)
        {
            // Pause(true) also pauses child particle systems; Play(true) below restarts them.
            ps.Pause(true);
        }
    }

    private void continueParticle()
    {
        ParticleSystem[] particleSystems = GameObject.FindObjectsOfType<ParticleSystem>();
        if (particleSystems.Length == 0)
        {
            return;
        }
        foreach (ParticleSystem ps in particleSystems)
        {
            ps.Play(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Runs in Start, after every Awake, so singletons such as GameMap.Instance are already
        // assigned; the map size comes from the width and height counts in the map configuration.
        GameMap.Instance.genMap(GameCfgInst.Instance.m_mapCfg.m_wc, GameCfgInst.Instance.m_mapCfg.m_hc);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

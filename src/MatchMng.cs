using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameDeclare;
using GameCfg;

/// <summary>
/// A tap on a colour block finds its connected group of the same colour: three or more match and
/// fire bullets (with combo and fever), fewer fail. After an idle while a matchable group is hinted,
/// and a settled board with no group left is recoloured.
/// </summary>
public class MatchMng : MonoBehaviour
{
    public static MatchMng Instance = null;

    private const int c_maxCombo = 15;

    public GameObject m_itemClickEffect;    // template of the effect shown where an item is tapped
    public int m_findCbCount;               // size of the group the last tap found

    private int m_comboCount;
    private float m_sinceMatchTime = float.MaxValue;
    private float m_tipsTime;
    private bool m_isPause = true;
    private List<ColorBlock> m_tipsList = new List<ColorBlock>();
    private AudioElement m_feverAudio;

    public int getComboCount() { return m_comboCount; }

    public void startRun()
    {
        m_comboCount = 0;
        m_sinceMatchTime = float.MaxValue;
        stopFeverAudio();
        startCtrlTipsCD();
        m_isPause = false;
    }

    public void pauseRun() { m_isPause = true; }

    public void continueRun() { m_isPause = false; }

    /// <summary>
    /// The player acted: the hint goes and the idle time starts again.
    /// </summary>
    public void startCtrlTipsCD()
    {
        m_tipsTime = 0;
        foreach (ColorBlock cb in m_tipsList)
        {
            if (cb != null) cb.m_isTips = false;
        }
        m_tipsList.Clear();
    }

    public void stopFeverAudio()
    {
        if (m_feverAudio != null)
        {
            Destroy(m_feverAudio.gameObject);
        }
    }

    public void genItemClickEffect(ItemBlock item)
    {
        GameObject go = Instantiate(m_itemClickEffect);
        go.transform.SetParent(transform);
        go.transform.position = item.transform.position;
        go.SetActive(true);
        go.AddComponent<AutoDead>().setLifeTime(1);
    }

    public void onClickColorBlock(ColorBlock colorBlock)
    {
        if (m_isPause)
        {
            return;
        }
        BlockCfg cfg = GameCfgInst.Instance.m_blockCfg;
        List<ColorBlock> list = findGroup(colorBlock);
        m_findCbCount = list.Count;
        if (list.Count < 3)
        {
            AudioMng.Instance.playClipOnceEffect(EAudioClip.e_blockfail);
            StartCoroutine(matchFailed(list, cfg));
            return;
        }

        // A match within m_comboMatchTime of the last one raises the combo, else the chain restarts.
        m_comboCount = m_sinceMatchTime <= cfg.m_comboMatchTime ? m_comboCount + 1 : 0;
        m_sinceMatchTime = 0;
        if (m_comboCount > 0)
        {
            UIMng.Instance.m_battleUIPanel.showComboText(m_comboCount.ToString(), cfg.m_comboTextShowTime, Color.white);
            AudioMng.Instance.playClipOnceEffect(EAudioClip.e_combo_01 + (System.Math.Min(m_comboCount, c_maxCombo) - 1));
            if (m_comboCount == c_maxCombo)
            {
                m_feverAudio = AudioMng.Instance.playClipOnceEffect(EAudioClip.e_fever);
            }
        }
        foreach (ColorBlock cb in list)
        {
            cb.onMatch();
        }
        BattleMng.Instance.genClusterBullet(list);
    }

    /// <summary>
    /// The static blocks of the start block's colour connected to it through up, down, left and right.
    /// </summary>
    private List<ColorBlock> findGroup(ColorBlock start)
    {
        List<ColorBlock> list = new List<ColorBlock> { start };
        for (int i = 0; i < list.Count; i++)
        {
            for (int r = 0; r < 4; r++)
            {
                GameGrid gg = list[i].getTargetGrid().getRoundGrid((EGridRound)r);
                ColorBlock cb = gg == null ? null : gg.getOnSurfaceBlock() as ColorBlock;
                if (cb != null && cb.getBlockState() == EBlockState.e_static
                    && cb.getBlockColor() == start.getBlockColor() && !list.Contains(cb))
                {
                    list.Add(cb);
                }
            }
        }
        return list;
    }

    private List<ColorBlock> findMatchableGroup()
    {
        List<ColorBlock> seen = new List<ColorBlock>();
        foreach (ColorBlock cb in BlockMng.Instance.getUsableColorBlock())
        {
            if (seen.Contains(cb)) continue;
            List<ColorBlock> group = findGroup(cb);
            if (group.Count >= 3) return group;
            seen.AddRange(group);
        }
        return null;
    }

    private bool isBoardStatic()
    {
        foreach (GameGrid gg in GameMap.Instance.getAllGrids())
        {
            Block b = gg.getOnSurfaceBlock();
            if (b == null || b.getBlockState() != EBlockState.e_static) return false;
        }
        return true;
    }

    private IEnumerator matchFailed(List<ColorBlock> list, BlockCfg cfg)
    {
        yield return new WaitForSeconds(cfg.m_matchFailedDelayTime);
        foreach (ColorBlock cb in list)
        {
            if (cb != null) cb.showMatchFailed(cfg.m_matchFailedShowTime);
        }
    }

    void Awake()
    {
        if (Instance != null) { Debug.LogError("Instance != null"); return; }
        Instance = this;
    }

    void Update()
    {
        if (m_isPause)
        {
            return;
        }
        BlockCfg cfg = GameCfgInst.Instance.m_blockCfg;
        m_sinceMatchTime += Time.deltaTime;
        m_tipsTime += Time.deltaTime;
        if (!isBoardStatic())
        {
            return;
        }
        List<ColorBlock> group = findMatchableGroup();
        if (group == null)
        {
            BlockMng.Instance.flushColorBlocks();
            string text = GameGlobal.GetSysLan() == ELanguage.e_en ? "No match left, new colours!" : "没有可消除的方块，重新上色！";
            UIMng.Instance.m_battleUIPanel.showFlushText(text, cfg.m_flushColorBlockTextShowTime, Color.white);
        }
        else if (m_tipsTime >= cfg.m_ctrlMatchTipsCDTime && m_tipsList.Count == 0)
        {
            m_tipsList = group;
            foreach (ColorBlock cb in group) cb.m_isTips = true;
        }
    }
}

/*
 * An item that, when clicked, matches the colour blocks in a diamond around its own grid. Going up
 * from the item's row, the rows are 5, 3 and 1 grids wide, and below it they are 3 and 1 wide.
 * Each matched block gets onMatch and is collected in m_matchColorBlock. That list then drives a
 * surface effect, cluster bullets, a timed item effect and a sound, none of which fire when no
 * block matched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameDeclare;
using System;

public class HuashanItem : ItemBlock
{
    /// <summary>
    /// Reused across uses and cleared at the start of each one.
    /// </summary>
    private List<ColorBlock> m_matchColorBlock;
    /// <summary>
    /// Added to the item's position so the fan effect sits 1.5 lower on z than the item.
    /// </summary>
    private Vector3 m_zPos = new Vector3(0, 0, -1.5f);

    public HuashanItem()
    {
        m_matchColorBlock = new List<ColorBlock>();
    }

    protected override void useItemFunc()
    {
        base.useItemFunc();

        m_matchColorBlock.Clear();

        GameGrid gg = getTargetGrid();
        if (gg == null)
        {
            Debug.LogError("target gg is null");
            return;
        }

        GameGrid curGG = gg;
        // For i = 3, 2 and 1, matchByDir covers rows 5, 3 and 1 grids wide. A missing upper grid
        // makes the next call return and the loop stop.
        for (int i = 3; i > 0; --i)
        {
            matchByDir(curGG, i);
            if (curGG != null)
            {
                curGG = curGG.getRoundGrid(EGridRound.e_up);
            }
            else
            {
                break;
            }
        }

        // The lower half starts one row down with a width of 3, then 1, so the item's own row is
        // matched only once.
        curGG = gg.getRoundGrid(EGridRound.e_down);
        for (int i = 2; i > 0; --i)
        {
            matchByDir(curGG, i);
            if (curGG != null)
            {
                curGG = curGG.getRoundGrid(EGridRound.e_down);
            }
            else
            {
                break;
            }
        }

        if (m_matchColorBlock.Count == 0)
        {
            return;
        }
        creatShanziEffect();
        TriggerItemMng.Instance.creatYinghuaItemSurface(m_matchColorBlock, this.transform.position);
        BattleMng.Instance.genClusterBulletItem(m_matchColorBlock);
        BattleMng.Instance.itemTimeEffect(EItemType.e_huashan);
        AudioMng.Instance.playClipOnceEffect(EAudioClip.e_shanzi);
    }

    /// <summary>
    /// A coroutine that waits delayTime seconds and then fires cluster bullets for whatever the
    /// match list holds at that moment.
    /// </summary>
    private IEnumerator huashanWait(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Debug.Log("--------- after: " + DateTime.Now.ToString());
        BattleMng.Instance.genClusterBulletItem(m_matchColorBlock);
    }

    private void matchByDir(GameGrid gg, int count)
    {
        if (gg == null)
        {
            return;
        }
        GameGrid leftGrid = gg.getRoundGrid(EGridRound.e_left);
        GameGrid rightGrid = gg.getRoundGrid(EGridRound.e_right);
        // count 3 walks two grids to each side. Each side stops on its own at the map edge, so a
        // row near the edge is simply narrower.
        for (int i = 1; i < count; ++i)
        {
            if (leftGrid != null)
            {
                matchColorBlock(leftGrid);
                leftGrid = leftGrid.getRoundGrid(EGridRound.e_left);
            }
            if (rightGrid != null)
            {
                matchColorBlock(rightGrid);
                rightGrid = rightGrid.getRoundGrid(EGridRound.e_right);
            }
        }
        matchColorBlock(gg);
    }

    private void matchColorBlock(GameGrid gg)
    {
        if (gg != null)
        {
            // Only ColorBlock surfaces match; empty grids and items are skipped.
            ColorBlock cb = gg.getOnSurfaceBlock() as ColorBlock;
            if (cb != null)
            {
                cb.onMatch();
                m_matchColorBlock.Add(cb);
            }
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    private void creatShanziEffect()
    {
        GameObject effect = GameObject.Instantiate(ItemMng.Instance.m_triggerHuashanPrefab);
        effect.transform.SetParent(ItemMng.Instance.getItemMngTran());
        effect.transform.position = this.transform.position + m_zPos;
        effect.transform.localScale = Vector3.one;
        effect.AddComponent<AutoDead>().setLifeTime(3);
    }
}

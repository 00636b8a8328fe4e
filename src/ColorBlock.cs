using System.Collections.Generic;
using UnityEngine;
using GameDeclare;

/// <summary>
/// A coloured block; its colour shows as a sprite on its SpriteRenderer. A tap goes to MatchMng.
/// It pulses while hinted and shrinks for a while after a failed match.
/// </summary>
public class ColorBlock : Block
{
    public List<Sprite> m_colorSpriteList;      // one sprite per colour, red first (index = colour - 1)
    public bool m_isTips;                       // set by MatchMng while this block is hinted

    private EDiscAndBlockColor m_blockColor = EDiscAndBlockColor.e_none;
    private Vector3 m_baseScale;
    private float m_failedTime;

    public EDiscAndBlockColor getBlockColor() { return m_blockColor; }

    public void setBlockColor(EDiscAndBlockColor color)
    {
        m_blockColor = color;
        GetComponent<SpriteRenderer>().sprite = m_colorSpriteList[(int)color - 1];
    }

    public void setBlockColorRandom(List<EDiscAndBlockColor> colors)
    {
        setBlockColor(colors[Random.Range(0, colors.Count)]);
    }

    /// <summary>
    /// The damage of this colour's block level (the level-up panels show it as the attack).
    /// </summary>
    public int getGradeAddDmg()
    {
        return GameCfgInst.Instance.m_blockLevelDmgCfg.m_dmgLevelList[PlayerData.GetColorBlockLevel(m_blockColor)];
    }

    /// <summary>
    /// Leaves the board: the grid is emptied for BlockMng to refill, and the block is gone at the end
    /// of the frame, after the bullets have taken its position.
    /// </summary>
    public void onMatch()
    {
        m_blockState = EBlockState.e_match;
        MakeIrrelativeGridAndBlock(getTargetGrid(), this);
        Destroy(gameObject);
    }

    public override void onClick()
    {
        MatchMng.Instance.onClickColorBlock(this);
    }

    public void showMatchFailed(float time)
    {
        m_failedTime = time;
    }

    void Awake()
    {
        m_baseScale = transform.localScale;
    }

    protected override void Update()
    {
        base.Update();
        m_failedTime -= Time.deltaTime;
        float scale = 1f;
        if (m_failedTime > 0f)
        {
            scale = 0.8f;
        }
        else if (m_isTips)
        {
            scale = 1f + 0.15f * Mathf.Abs(Time.time * 2f % 2f - 1f);
        }
        transform.localScale = m_baseScale * scale;
    }
}

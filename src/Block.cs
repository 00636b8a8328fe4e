using UnityEngine;
using GameDeclare;

/// <summary>
/// A piece on the board. It belongs to a grid and moves to that grid in BlockCfg.m_moveTime (e_move),
/// then rests there (e_static), where taps reach it.
/// </summary>
public class Block : MonoBehaviour
{
    public static bool att_isPause { get; set; }

    protected EBlockState m_blockState = EBlockState.e_none;
    private GameGrid m_targetGrid;
    private Vector3 m_startPos;
    private float m_moveTime;

    public EBlockState getBlockState() { return m_blockState; }

    public virtual void onClick() { }

    public GameGrid getTargetGrid() { return m_targetGrid; }

    public virtual void setTargetGrid(GameGrid targetGrid)
    {
        m_targetGrid = targetGrid;
        m_startPos = transform.position;
        m_moveTime = 0;
        m_blockState = EBlockState.e_move;
    }

    /// <summary>
    /// Empties the grid and forgets the block's grid.
    /// </summary>
    public static void MakeIrrelativeGridAndBlock(GameGrid grid, Block block)
    {
        grid.setOnSurfaceBlock(null);
        block.m_targetGrid = null;
    }

    protected virtual void Update()
    {
        if (att_isPause || m_blockState != EBlockState.e_move || m_targetGrid == null)
        {
            return;
        }
        m_moveTime += Time.deltaTime;
        float t = Mathf.Clamp(m_moveTime / GameCfgInst.Instance.m_blockCfg.m_moveTime, 0f, 1f);
        transform.position = Vector3.Lerp(m_startPos, m_targetGrid.transform.position, t);
        if (t >= 1f)
        {
            m_blockState = EBlockState.e_static;
        }
    }
}

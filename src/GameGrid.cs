using UnityEngine;

public enum EGridRound
{
    e_up = 0,
    e_down,
    e_left,
    e_right,
}

/// <summary>
/// One cell of the board: holds the block on its surface and its four neighbours (null past the edge).
/// </summary>
public class GameGrid : MonoBehaviour
{
    private Block m_onSurfaceBlock;
    private GameGrid[] m_roundGrids = new GameGrid[4];

    public Block getOnSurfaceBlock() { return m_onSurfaceBlock; }

    public void setOnSurfaceBlock(Block block) { m_onSurfaceBlock = block; }

    public GameGrid getRoundGrid(EGridRound round) { return m_roundGrids[(int)round]; }

    public void setRoundGrid(EGridRound round, GameGrid grid) { m_roundGrids[(int)round] = grid; }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the board's grids as children of this object, centred on it, m_spacing apart; column x
/// grows to the right and row y grows upward (row 0 is the bottom).
/// </summary>
public class GameMap : MonoBehaviour
{
    public static GameMap Instance = null;

    public float m_spacing = 1f;

    private List<GameGrid> m_grids = new List<GameGrid>();
    private int m_wc;
    private int m_hc;

    public int att_wc { get { return m_wc; } }
    public int att_hc { get { return m_hc; } }

    public void genMap(int wc, int hc)
    {
        m_wc = wc;
        m_hc = hc;
        for (int y = 0; y < hc; y++)
        {
            for (int x = 0; x < wc; x++)
            {
                GameObject go = new GameObject("Grid_" + x + "_" + y);
                go.transform.SetParent(transform);
                go.transform.position = getGridPos(x, y);
                m_grids.Add(go.AddComponent<GameGrid>());
            }
        }
        // Neighbours are linked once all grids exist.
        for (int y = 0; y < hc; y++)
        {
            for (int x = 0; x < wc; x++)
            {
                GameGrid gg = getGrid(x, y);
                gg.setRoundGrid(EGridRound.e_up, getGrid(x, y + 1));
                gg.setRoundGrid(EGridRound.e_down, getGrid(x, y - 1));
                gg.setRoundGrid(EGridRound.e_left, getGrid(x - 1, y));
                gg.setRoundGrid(EGridRound.e_right, getGrid(x + 1, y));
            }
        }
    }

    public List<GameGrid> getAllGrids() { return m_grids; }

    public GameGrid getGrid(int x, int y)
    {
        if (x < 0 || y < 0 || x >= m_wc || y >= m_hc)
        {
            return null;
        }
        return m_grids[y * m_wc + x];
    }

    /// <summary>
    /// World position of cell (x, y); rows at or above att_hc lie above the board, where new blocks
    /// come in.
    /// </summary>
    public Vector3 getGridPos(int x, int y)
    {
        return transform.position + new Vector3(x - (m_wc - 1) * 0.5f, y - (m_hc - 1) * 0.5f, 0) * m_spacing;
    }

    void Awake()
    {
        if (Instance != null) { Debug.LogError("Instance != null"); return; }
        Instance = this;
    }
}

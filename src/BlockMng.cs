using System.Collections.Generic;
using UnityEngine;
using GameDeclare;

/// <summary>
/// Fills the board with colour blocks cloned from m_colorBlockTemp, colours drawn by the level's
/// m_blockRateDict weights, and refills emptied grids: the blocks above drop into them and new
/// blocks come in above the top row.
/// </summary>
public class BlockMng : MonoBehaviour
{
    public static BlockMng Instance = null;

    public GameObject m_colorBlockTemp;     // template with ColorBlock, SpriteRenderer and a collider on layer "Block"

    private List<EDiscAndBlockColor> m_colors = new List<EDiscAndBlockColor>();
    private List<int> m_colorPool = new List<int>();
    private bool m_isPause = true;

    public void initColorBlocksOnMap()
    {
        GameCfg.LevelCfg cfg = GameCfgInst.Instance.getCurrentLevelCfg();
        m_colors = cfg.getCurrentBlockColor();
        m_colorPool = GameTools.GetSamplePoolByWeights(new List<int>(cfg.m_blockRateDict.Values));
        foreach (GameGrid gg in GameMap.Instance.getAllGrids())
        {
            // Whatever the last round left on the board goes.
            Block b = gg.getOnSurfaceBlock();
            if (b != null)
            {
                Block.MakeIrrelativeGridAndBlock(gg, b);
                Destroy(b.gameObject);
            }
            genColorBlock(gg, gg.transform.position);
        }
        continueRun();
    }

    public void pauseRun()
    {
        m_isPause = true;
        Block.att_isPause = true;
    }

    public void continueRun()
    {
        m_isPause = false;
        Block.att_isPause = false;
    }

    /// <summary>
    /// The static colour blocks on the board.
    /// </summary>
    public List<ColorBlock> getUsableColorBlock()
    {
        List<ColorBlock> list = new List<ColorBlock>();
        foreach (ColorBlock cb in getColorBlocks())
        {
            if (cb.getBlockState() == EBlockState.e_static)
            {
                list.Add(cb);
            }
        }
        return list;
    }

    /// <summary>
    /// Single colour item: every colour block on the board takes one colour of the level.
    /// </summary>
    public void randomMatchColor()
    {
        EDiscAndBlockColor color = drawColor();
        foreach (ColorBlock cb in getColorBlocks())
        {
            cb.setBlockColor(color);
        }
    }

    /// <summary>
    /// Draws every colour block's colour again (a board with no group left).
    /// </summary>
    public void flushColorBlocks()
    {
        foreach (ColorBlock cb in getColorBlocks())
        {
            cb.setBlockColor(drawColor());
        }
    }

    private List<ColorBlock> getColorBlocks()
    {
        List<ColorBlock> list = new List<ColorBlock>();
        foreach (GameGrid gg in GameMap.Instance.getAllGrids())
        {
            ColorBlock cb = gg.getOnSurfaceBlock() as ColorBlock;
            if (cb != null)
            {
                list.Add(cb);
            }
        }
        return list;
    }

    private EDiscAndBlockColor drawColor()
    {
        // The pool repeats each colour's index by its weight, so a uniform pick follows the weights.
        return m_colors[m_colorPool[Random.Range(0, m_colorPool.Count)]];
    }

    private void genColorBlock(GameGrid gg, Vector3 pos)
    {
        GameObject go = Instantiate(m_colorBlockTemp);
        go.transform.SetParent(transform);
        go.transform.position = pos;
        go.SetActive(true);
        ColorBlock cb = go.GetComponent<ColorBlock>();
        cb.setBlockColor(drawColor());
        gg.setOnSurfaceBlock(cb);
        cb.setTargetGrid(gg);
    }

    void Awake()
    {
        if (Instance != null) { Debug.LogError("Instance != null"); return; }
        Instance = this;
    }

    void Start()
    {
        m_colorBlockTemp.SetActive(false);
    }

    void Update()
    {
        if (m_isPause)
        {
            return;
        }
        GameMap map = GameMap.Instance;
        for (int x = 0; x < map.att_wc; x++)
        {
            int empty = 0;
            for (int y = 0; y < map.att_hc; y++)
            {
                GameGrid gg = map.getGrid(x, y);
                Block b = gg.getOnSurfaceBlock();
                if (b == null)
                {
                    empty++;
                }
                else if (empty > 0)
                {
                    // A block drops by the number of empty grids below it.
                    GameGrid to = map.getGrid(x, y - empty);
                    Block.MakeIrrelativeGridAndBlock(gg, b);
                    to.setOnSurfaceBlock(b);
                    b.setTargetGrid(to);
                }
            }
            // The top grids left empty get new blocks falling from above the board.
            for (int i = 0; i < empty; i++)
            {
                genColorBlock(map.getGrid(x, map.att_hc - empty + i), map.getGridPos(x, map.att_hc + i));
            }
        }
    }
}

// The board's rules: group finding, failed taps, the combo window, the flush and the fan's shape.
using System;
using System.Linq;
using GameDeclare;
using Xunit;

public class BoardRuleTests
{
    /// <summary>
    /// Null for a cell whose block is not a ColorBlock, such as an item.
    /// </summary>
    static ColorBlock Cell(int x, int y) { return TestGame.At(x, y) as ColorBlock; }

    // Plays level 2 (no tutorial) and paints the settled board; rows from the top (y 4), R B Y.
    static void Play(params string[] rows)
    {
        TestGame.Start();
        PlayerData.SetCurrentLevel(1);
        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        TestGame.Do("wait 0.5");
        for (int y = 0; y < 5; y++)
            for (int x = 0; x < 5; x++) Cell(x, y)?.setBlockColor((EDiscAndBlockColor)" RBY".IndexOf(rows[4 - y][x]));
    }

    [Fact]
    public void TapTakesTheSameColourGroupUpToEdgesAndOtherColoursAndFailsUnderThree()
    {
        // A red corner group of three; red (2,1) touches it only diagonally; red (3,0)-(4,0) lies past
        // yellow (2,0), and (4,0) is the cell before (0,1) in the grid list.
        Play("BYRBY", "RBYRB", "YRBYR", "RYRBY", "RRYRR");
        ColorBlock pair = Cell(3, 0), above = Cell(0, 2), corner = Cell(0, 0);

        // The pair (3,0)-(4,0) is only two, so the tap fails: the blocks stay and shrink, while
        // the yellow (2,0) keeps full size.
        TestGame.Do("tap 3 0");
        Assert.Equal(2, MatchMng.Instance.m_findCbCount);
        TestGame.Do("wait 0.4");
        Assert.Same(pair, Cell(3, 0));
        Assert.True(pair.transform.localScale.x < 1 && Cell(4, 0).transform.localScale.x < 1, "a failed pair shrinks");
        Assert.Equal(1f, Cell(2, 0).transform.localScale.x);

        TestGame.Do("tap 0 0");
        Assert.Equal(3, MatchMng.Instance.m_findCbCount);
        Assert.True(corner == null, "matched blocks are gone");
        TestGame.Do("wait 0.5");
        // The corner group leaves column 0 two cells short, so the yellow at (0,2) falls two rows
        // to (0,0); column 3 is untouched and the pair stays.
        Assert.Same(above, Cell(0, 0));
        Assert.Same(pair, Cell(3, 0));
        Assert.Equal(EDiscAndBlockColor.e_red, Cell(2, 1).getBlockColor());
        Assert.All(GameMap.Instance.getAllGrids(), g => Assert.NotNull(g.getOnSurfaceBlock()));
    }

    [Fact]
    public void MatchWithinComboTimeRaisesComboAndLaterOneResetsIt()
    {
        // RRR on the top row, YYY at x 2 to 4 of row y 3 and YYY at the bottom left are the three
        // groups: the first match starts no combo, the second within the window makes it 1, the
        // third after the window resets it.
        Play("RRRBB", "YBYYY", "RYRBR", "BRBRB", "YYYBR");
        TestGame.Do("tap 0 4");
        Assert.Equal(0, MatchMng.Instance.getComboCount());
        TestGame.Do("wait 0.5");
        TestGame.Do("tap 4 3");
        Assert.Equal(1, MatchMng.Instance.getComboCount());
        Assert.Contains("m_numberText: 1", TestGame.Show());
        TestGame.Do("wait " + (GameCfgInst.Instance.m_blockCfg.m_comboMatchTime + 0.2f));
        TestGame.Do("tap 0 0");
        Assert.Equal(3, MatchMng.Instance.m_findCbCount);
        Assert.Equal(0, MatchMng.Instance.getComboCount());
    }

    [Fact]
    public void BoardWithoutGroupOfThreeIsRecolouredWithFlushText()
    {
        // Each row is the B Y R pattern shifted by one, so no two neighbours share a colour and no
        // group exists.
        string[] rows = { "BYRBY", "RBYRB", "YRBYR", "BYRBY", "RBYRB" };
        Play(rows);
        // A fixed seed, so the recolouring on the next frame comes out the same each run.
        UnityEngine.Random.InitState(1);
        TestGame.Do("wait 0.1");
        Assert.Contains("没有可消除的方块，重新上色！", TestGame.Show());
        Assert.True(Enumerable.Range(0, 25).Count(i => Cell(i % 5, i / 5).getBlockColor() != (EDiscAndBlockColor)" RBY".IndexOf(rows[4 - i / 5][i % 5])) > 0);
    }

    [Fact]
    public void FanTakesRowsOfFiveThreeOneUpAndThreeOneDownClippedAtEdges()
    {
        Play("RRRRR", "RRRRR", "RRRRR", "RRRRR", "RRRRR");
        TestGame.Do("call ItemMng creatHuashanItem");
        Block item = GameMap.Instance.getAllGrids().Select(g => g.getOnSurfaceBlock()).OfType<HuashanItem>().Single();
        // Moved to (1,3), swapping places with the block there.
        GameGrid from = item.getTargetGrid(), to = GameMap.Instance.getGrid(1, 3);
        Block b = to.getOnSurfaceBlock();
        // Both sides of each link are set, the grid's surface block and the block's target grid,
        // so the board and the two blocks agree on the swap.
        from.setOnSurfaceBlock(b);
        b.setTargetGrid(from);
        to.setOnSurfaceBlock(item);
        item.setTargetGrid(to);
        TestGame.Do("wait 0.3");
        TestGame.Do("tap 1 3");
        string taken = string.Join("/", Enumerable.Range(0, 5).Reverse().Select(y =>
            string.Concat(Enumerable.Range(0, 5).Select(x => TestGame.At(x, y) == null ? 'x' : '.'))));
        // Rows from the top, x for an emptied cell: the item's row y 3 takes five cells centred on
        // x 1, clipped to 0..3; y 4 takes three, and the single cell above it lies off the board;
        // y 2 takes three and y 1 the one cell at x 1.
        Assert.Equal("xxx../xxxx./xxx../.x.../.....", taken);
    }

    [Fact]
    public void PauseHoldsItemsAndAnItemsHoldAndReplayWhileBlocksFallStartsClean()
    {
        Play("RRRBB", "YBYYY", "RYRBR", "BRBRB", "YYYBR");
        PlayerData.SetSelectionItem(EItemType.e_dansehuli, 1);
        TestGame.Do("tap 0 0");
        TestGame.Do("wait 0.05");   // the blocks above fall
        TestGame.Do("click Canvas/BattleLogic/m_pauseBtn");
        Assert.DoesNotContain("Exception", TestGame.Do("click Canvas/m_gamePausePanel/m_rePlayBtn"));
        // The replay brings the single-colour item (16 s); its timer waits while paused.
        TestGame.Do("wait 1.1");
        TestGame.Do("click Canvas/BattleLogic/m_pauseBtn");
        TestGame.Do("wait 30");
        Assert.DoesNotContain(GameMap.Instance.getAllGrids(), g => g.getOnSurfaceBlock() is DanseHuItem);
        TestGame.Do("click Canvas/m_gamePausePanel/m_closeBtn");
        // The item's 16 s run only while unpaused: 1.1 s before the pause plus 16.1 s after it
        // pass 16 s, while the 30 paused seconds brought nothing.
        TestGame.Do("wait 16.1");
        // The one cell holding the item, its index split back into x = n % 5 and y = n / 5.
        int n = Enumerable.Range(0, 25).Single(i => TestGame.At(i % 5, i / 5) is DanseHuItem);
        TestGame.Do("tap " + n % 5 + " " + n / 5);
        // Paused during the item's 2 s hold: the plates stay until close.
        TestGame.Do("click Canvas/BattleLogic/m_pauseBtn");
        float x = TestGame.Plates[0].transform.position.x;
        TestGame.Do("wait 5");
        Assert.Equal(x, TestGame.Plates[0].transform.position.x);
        TestGame.Do("click Canvas/m_gamePausePanel/m_closeBtn");
        TestGame.Do("wait 1");
        Assert.True(TestGame.Plates[0].transform.position.x > x);
    }
}

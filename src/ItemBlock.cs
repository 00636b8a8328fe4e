/*
 * The base class for clickable item blocks on the grid. A click, unless blocks are paused, runs
 * the subclass's useItemFunc, detaches the item from its grid, spawns the click effect and
 * destroys the item. initItem sets the type, and setTargetGrid records the grid's name in a
 * serialized field.
 */
using UnityEngine;
using GameDeclare;

public class ItemBlock : Block
{
    protected EItemType m_itemType;
    protected float m_delayTime = 0f;                   // 移除的时候延时
    [SerializeField]
    protected string m_gridName = string.Empty;

    public ItemBlock()
    {

    }

    public EItemType getItemType()
    {
        return m_itemType;
    }

    public void initItem(EItemType itemType)
    {
        m_itemType = itemType;
    }

    public override void onClick()
    {
        if (Block.att_isPause)
        {
            return;
        }
        base.onClick();
        useItemFunc();

        // Detached only after useItemFunc, so subclasses such as HuashanItem can still read
        // getTargetGrid.
        MakeIrrelativeGridAndBlock(getTargetGrid(), this);
        MatchMng.Instance.genItemClickEffect(this);
        GameObject.Destroy(this.gameObject);
    }
    
    protected virtual void useItemFunc()
    {

    }

    public override void setTargetGrid(GameGrid targetGrid)
    {
        base.setTargetGrid(targetGrid);
        if (targetGrid != null)
        {
            m_gridName = targetGrid.gameObject.name;
        }
    }
}

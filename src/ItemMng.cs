/*
 * A scene singleton that periodically turns random colour blocks into clickable items. startRun
 * destroys the previous round's timers and items. It then creates a FixedTimer for each item type
 * whose saved player state is 1 and starts them. Each timer's callback places an item of its type
 * only while none of that type is on the board, swapping it in for a random usable colour block.
 * pauseRun and continueRun toggle whichever timers exist. The trigger prefabs are public so item
 * classes can spawn their own effects, and shuangseyuItem is a coroutine that recolours the board
 * with two colours.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using GameDeclare;

public class ItemMng : MonoBehaviour
{
    public static ItemMng Instance = null;

    /// <summary>
    /// Board item templates. Start deactivates them and creatItemFunc activates each copy, so
    /// clones stay inactive until placed.
    /// </summary>
    [SerializeField]
    private GameObject m_qingjiuPrefab;
    [SerializeField]
    private GameObject m_yinghuaPrefab;
    [SerializeField]
    private GameObject m_huashanPrefab;
    [SerializeField]
    private GameObject m_dansehuPrefab;
    [SerializeField]
    private GameObject m_sahungseyuPrefab;
    [SerializeField]
    private GameObject m_tiangouPrefab;

    /// <summary>
    /// Effect prefabs that item subclasses instantiate when used, as HuashanItem and DanseHuItem
    /// do.
    /// </summary>
    public GameObject m_triggerQingjiuPrefab;
    public GameObject m_triggerYinghuaPrefab;
    public GameObject m_triggerHuashanPrefab;
    public GameObject m_triggerDansehuPrefab;
    public GameObject m_triggerSahungseyuPrefab;
    public GameObject m_triggerTiangouPrefab;
    
    /// <summary>
    /// One timer per item type. A field stays null when that type was not enabled at startRun.
    /// </summary>
    private FixedTimer m_qingjiuFixedTimer;
    private FixedTimer m_yinghuazhadanFixedTimer;
    private FixedTimer m_huashanFixedTimer;
    private FixedTimer m_dansehuliFixedTimer;
    private FixedTimer m_shuangseyuFixedTimer;
    private FixedTimer m_tiangouFixedTimer;     

    /// <summary>
    /// The item of each type currently on the board. A non-null entry stops its timer from placing
    /// another; once the clicked item's GameObject is destroyed, Unity's overloaded null comparison
    /// treats the field as null, so a later tick can place a new one.
    /// </summary>
    private GameObject m_qingjiuItem;
    private GameObject m_yinghuaItem;
    private GameObject m_huashanItem;
    private GameObject m_dansehuItem;
    private GameObject m_shuangseyuItem;
    private GameObject m_tiangouItem;

    public ItemMng()
    {

    }

    public void startRun()
    {
        // Old timers and items are destroyed first, so a restart does not leave the previous
        // round's timers running beside the new ones.
        cleanItems();

        // A type gets a timer only when its saved state equals exactly 1.
        initTimer(EItemType.e_qingjiu, PlayerData.GetItemState(EItemType.e_qingjiu) == 1);
        initTimer(EItemType.e_dansehuli, PlayerData.GetItemState(EItemType.e_dansehuli) == 1);
        initTimer(EItemType.e_huashan, PlayerData.GetItemState(EItemType.e_huashan) == 1);
        initTimer(EItemType.e_shaungseyu, PlayerData.GetItemState(EItemType.e_shaungseyu) == 1);
        initTimer(EItemType.e_tiangouheitong, PlayerData.GetItemState(EItemType.e_tiangouheitong) == 1);
        initTimer(EItemType.e_yinghuazhadan, PlayerData.GetItemState(EItemType.e_yinghuazhadan) == 1);
        // The new timers start at once rather than waiting for a separate continueRun.
        continueRun();
    }
    
    public void pauseRun()
    {
        toggleTimerState(false);
    }

    public void continueRun()
    {
        toggleTimerState(true);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame and the fields are not reassigned here; they
    /// compare equal to null once the objects are gone.
    /// </summary>
    public void cleanItems()
    {
        if (m_qingjiuFixedTimer != null)
        {
            GameObject.Destroy(m_qingjiuFixedTimer.gameObject);
        }

        if (m_yinghuazhadanFixedTimer != null)
        {
            GameObject.Destroy(m_yinghuazhadanFixedTimer.gameObject);
        }

        if (m_huashanFixedTimer != null)
        {
            GameObject.Destroy(m_huashanFixedTimer.gameObject);
        }

        if (m_dansehuliFixedTimer != null)
        {
            GameObject.Destroy(m_dansehuliFixedTimer.gameObject);
        }

        if (m_shuangseyuFixedTimer != null)
        {
            GameObject.Destroy(m_shuangseyuFixedTimer.gameObject);
        }

        if (m_tiangouFixedTimer != null)
        {
            GameObject.Destroy(m_tiangouFixedTimer.gameObject);
        }

        if (m_qingjiuItem != null)
        {
            GameObject.Destroy(m_qingjiuItem);
        }

        if (m_yinghuaItem != null)
        {
            GameObject.Destroy(m_yinghuaItem);
        }

        if (m_huashanItem != null)
        {
            GameObject.Destroy(m_huashanItem);
        }

        if (m_dansehuItem != null)
        {
            GameObject.Destroy(m_dansehuItem);
        }

        if (m_shuangseyuItem != null)
        {
            GameObject.Destroy(m_shuangseyuItem);
        }

        if (m_tiangouItem != null)
        {
            GameObject.Destroy(m_tiangouItem);
        }
    }

    public Transform getItemMngTran()
    {
        return this.transform;
    }

    /// <summary>
    /// After delayTime, picks two distinct entries from the current level's colour list and
    /// recolours every colour block on the map at random from that pair.
    /// </summary>
    public IEnumerator shuangseyuItem(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // A new list built from the level's colours, so the Remove below leaves the level alone.
        List<EDiscAndBlockColor> totalColors = GameCfgInst.Instance.m_levelCfgList[PlayerData.GetCurrentLevel()].getCurrentBlockColor();
        List<EDiscAndBlockColor> randomColors = new List<EDiscAndBlockColor>();
        // Each pick is removed from totalColors so it cannot be drawn twice. The loop needs at
        // least two colours in the level list, because Random.Range(0, 0) returns 0 and that index
        // would not exist in an empty list.
        while (randomColors.Count < 2)
        {
            EDiscAndBlockColor ec = totalColors[UnityEngine.Random.Range(0, totalColors.Count)];
            randomColors.Add(ec);
            totalColors.Remove(ec);
        }
        if (randomColors.Count == 0)
        {
            Debug.LogError("colors.Count == 0");
            yield return null;
        }

        List<GameGrid> totalGrids = GameMap.Instance.getAllGrids();
        foreach (GameGrid gg in totalGrids)
        {
            ColorBlock cb = gg.getOnSurfaceBlock() as ColorBlock;
            if (cb != null)
            {
                cb.setBlockColorRandom(randomColors);
            }
        }
    }

    /// <summary>
    /// A false state returns without touching the timer field. Each enabled type gets a FixedTimer
    /// that ticks in FixedUpdate, uses that type's configured time and calls that type's placement
    /// method.
    /// </summary>
    private void initTimer(EItemType type, bool state)
    {
        if (!state)
        {
            return;
        }
        switch(type)
        {
            case EItemType.e_dansehuli:
                m_dansehuliFixedTimer = FixedTimer.CreateFixedTimer(GameCfgInst.Instance.m_itemCfg.m_dansehuliTime, creatDansehuItem, FixedTimer.ERunUpdatePlacement.e_fixedUpdate, "DansehuTimer");
                break;
            case EItemType.e_huashan:
                m_huashanFixedTimer = FixedTimer.CreateFixedTimer(GameCfgInst.Instance.m_itemCfg.m_huashanTime, creatHuashanItem, FixedTimer.ERunUpdatePlacement.e_fixedUpdate, "HuashanTimer");
                break;
            case EItemType.e_qingjiu:
                m_qingjiuFixedTimer = FixedTimer.CreateFixedTimer(GameCfgInst.Instance.m_itemCfg.m_qingjiuTime, creatQingjiuItem, FixedTimer.ERunUpdatePlacement.e_fixedUpdate, "QingjiuTimer");
                break;
            case EItemType.e_shaungseyu:
                m_shuangseyuFixedTimer = FixedTimer.CreateFixedTimer(GameCfgInst.Instance.m_itemCfg.m_shaungseyuTime, creatShuangseyuItem, FixedTimer.ERunUpdatePlacement.e_fixedUpdate, "ShuangseYuTimer");
                break;
            case EItemType.e_tiangouheitong:
                m_tiangouFixedTimer = FixedTimer.CreateFixedTimer(GameCfgInst.Instance.m_itemCfg.m_tiangouTime, creatTiangouItem, FixedTimer.ERunUpdatePlacement.e_fixedUpdate, "TiangouTimer");
                break;
            case EItemType.e_yinghuazhadan:
                m_yinghuazhadanFixedTimer = FixedTimer.CreateFixedTimer(GameCfgInst.Instance.m_itemCfg.m_yinghuazhadanTime, creatYinghuaItem, FixedTimer.ERunUpdatePlacement.e_fixedUpdate, "YinghuaZhadanTimer");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// true resumes and false pauses each timer that exists.
    /// </summary>
    private void toggleTimerState(bool state)
    {
        if (m_qingjiuFixedTimer != null)
        {
            m_qingjiuFixedTimer.toggleTimerState(state);
        }

        if (m_yinghuazhadanFixedTimer != null)
        {
            m_yinghuazhadanFixedTimer.toggleTimerState(state);
        }

        if (m_huashanFixedTimer != null)
        {
            m_huashanFixedTimer.toggleTimerState(state);
        }

        if (m_dansehuliFixedTimer != null)
        {
            m_dansehuliFixedTimer.toggleTimerState(state);
        }

        if (m_shuangseyuFixedTimer != null)
        {
            m_shuangseyuFixedTimer.toggleTimerState(state);
        }

        if (m_tiangouFixedTimer != null)
        {
            m_tiangouFixedTimer.toggleTimerState(state);
        }
    }

    private void creatQingjiuItem()
    {
        // This guard allows only one item of each type on the board. The same check repeats below
        // for the other five types; if creatItemFunc returns null, the field stays null and the
        // next callback tries again.
        if (m_qingjiuItem != null)
        {
            return;
        }

        m_qingjiuItem = creatItemFunc(EItemType.e_qingjiu, m_qingjiuPrefab);
    }

    private void creatYinghuaItem()
    {
        if (m_yinghuaItem != null)
        {
            return;
        }

        m_yinghuaItem = creatItemFunc(EItemType.e_yinghuazhadan, m_yinghuaPrefab);
    }

    private void creatHuashanItem()
    {
        if (m_huashanItem != null)
        {
            return;
        }

        m_huashanItem = creatItemFunc(EItemType.e_huashan, m_huashanPrefab);
    }

    private void creatDansehuItem()
    {
        if (m_dansehuItem != null)
        {
            return;
        }

        m_dansehuItem = creatItemFunc(EItemType.e_dansehuli, m_dansehuPrefab);
    }

    private void creatShuangseyuItem()
    {
        if (m_shuangseyuItem != null)
        {
            return;
        }

        m_shuangseyuItem = creatItemFunc(EItemType.e_shaungseyu, m_sahungseyuPrefab);
    }

    private void creatTiangouItem()
    {
        if (m_tiangouItem != null)
        {
            return;
        }

        m_tiangouItem = creatItemFunc(EItemType.e_tiangouheitong, m_tiangouPrefab);
    }

    /// <summary>
    /// Swaps a random usable colour block for a new item and returns the item's GameObject. It
    /// returns null and places nothing when BlockMng reports no usable blocks.
    /// </summary>
    private GameObject creatItemFunc(EItemType itemType, GameObject itemPrefab)
    {
        List<ColorBlock> cbl = BlockMng.Instance.getUsableColorBlock();
        if (cbl.Count == 0)
        {
            return null;
        }

        // The integer Random.Range excludes its maximum, so the index runs from 0 to Count - 1.
        Block b = cbl[UnityEngine.Random.Range(0, cbl.Count)];

        GameGrid gg = b.getTargetGrid();

        GameObject go = GameObject.Instantiate(itemPrefab);
        go.transform.SetParent(this.transform);
        go.transform.position = b.transform.position;
        // The template is inactive, so the clone has to be activated here.
        go.SetActive(true);
        ItemBlock ib = go.GetComponent<ItemBlock>();
        ib.initItem(itemType);
        // The grid is pointed at the item before the item is pointed at the grid, and
        // setTargetGrid also records the grid's name.
        gg.setOnSurfaceBlock(ib);
        ib.setTargetGrid(gg);

        // The replaced colour block is destroyed only after the grid refers to the item.
        GameObject.Destroy(b.gameObject);

        return go;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after every Awake, so the templates are hidden before any timer can clone
        // them.
        m_qingjiuPrefab.SetActive(false);
        m_dansehuPrefab.SetActive(false);
        m_huashanPrefab.SetActive(false);
        m_sahungseyuPrefab.SetActive(false);
        m_tiangouPrefab.SetActive(false);
        m_yinghuaPrefab.SetActive(false);
    }

    private void Awake()
    {
        // A duplicate instance logs an error and leaves the first one as Instance.
        if (Instance != null)
        {
            Debug.LogError("instance is not null");
            return;
        }

        Instance = this;
    }
}

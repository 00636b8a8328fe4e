/*
 * Shop popup for upgrading one block colour's attack level. initFunc takes the colour, the stored
 * level and a callback, reads that level's damage from the block damage config, and fills both
 * labels with either a max-level notice or the current attack, the gain the next level adds and
 * the coin cost. upgradeBtn spends the coins, raises the level, passes the new level to the
 * callback, saves damage and level into PlayerData and calls initFunc again to redraw. OnEnable
 * and closeBtn play the open and close animations, and the object is switched off one second after
 * closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShopBlockUpgardeUI : MonoBehaviour
{
    public MultiLanText m_topInforn;
    public MultiLanText m_bottomInforn;
    public Button m_upGradeBtn;
    public Text m_upgradeText;
    public Image m_zhedangImg;
    public Animator m_animator;

    private GameDeclare.EDiscAndBlockColor m_blockType;
    private int m_currentLevel;
    /// <summary>
    /// Config damage at m_currentLevel, used only to work out the gain shown in the bottom label.
    /// </summary>
    private int m_currentDmgCount;
    /// <summary>
    /// Coins the next upgrade takes: set by initFunc from the upgrade cost list at m_currentLevel
    /// and checked by upgradeBtn.
    /// </summary>
    private int m_costValue;
    private System.Action<int> m_onBlockLevelChangeAct;

    /// <summary>
    /// Redraws the whole popup for the given level. The level must be a valid index into the damage
    /// list and, below max, into the cost list. upgradeBtn calls this again after each purchase.
    /// </summary>
    public void initFunc(GameDeclare.EDiscAndBlockColor type, int currentLevel, System.Action<int> levelChangeFunc)
    {
        m_onBlockLevelChangeAct = levelChangeFunc;
        m_currentLevel = currentLevel;
        m_blockType = type;
        m_currentDmgCount = GameCfgInst.Instance.m_blockLevelDmgCfg.m_dmgLevelList[m_currentLevel];
        // The last index of the damage list counts as max: with m_maxBlockLevel of 5, level 4
        // shows "Max" in both labels and hides the button.
        if (m_currentLevel == (GameCfgInst.Instance.m_blockLevelDmgCfg.m_maxBlockLevel - 1))
        {
            List<string> headerMulList = new List<string>() { "Max", "已经达到最大等级" };
            m_topInforn.setText(headerMulList);
            m_bottomInforn.setText(headerMulList);
            m_upGradeBtn.gameObject.SetActive(false);
        }
        else
        {
            // The top label reads the damage saved in PlayerData rather than the config value read
            // above, so upgradeBtn saves before it redraws.
            setTopTextValue(m_blockType, PlayerData.GetBlockCurrentDmg(m_blockType));

            // The bottom label shows the gain, not the total: with config damage 10 at this level
            // and 15 at the next, it reads "+5".
            int nextLevelDmg = GameCfgInst.Instance.m_blockLevelDmgCfg.m_dmgLevelList[m_currentLevel + 1];
            setBottomTextValue(m_blockType
                    , nextLevelDmg - m_currentDmgCount);
            m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_blockUpgradeCostList[m_currentLevel];
            this.m_upgradeText.text = m_costValue.ToString();
            m_upGradeBtn.gameObject.SetActive(true);
        }

        if (PlayerData.getPlayerCoin() < m_costValue)
        {
            m_zhedangImg.enabled = true;
        }
        else
        {
            m_zhedangImg.enabled = false;
        }
    }

    /// <summary>
    /// Plays the close animation from its first frame, and hideAfter deactivates the object a
    /// second later, so OnEnable replays the open animation the next time it is shown.
    /// </summary>
    public void closeBtn()
    {
        m_animator.Play("close", 0, 0);
        StartCoroutine(hideAfter(1f));
    }

    private IEnumerator hideAfter(float time)
    {
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing when coins fall short of m_costValue; otherwise the coins are taken before the
    /// level changes.
    /// </summary>
    public void upgradeBtn()
    {
        if (PlayerData.getPlayerCoin() >= m_costValue)
        {
            PlayerData.changeCoinCount(-m_costValue);
        }
        else
        {
            return;
        }

        m_currentLevel++;
        int maxLevel = GameCfgInst.Instance.m_blockLevelDmgCfg.m_maxBlockLevel - 1;
        if (m_currentLevel == maxLevel)
        {
            m_currentLevel = maxLevel;
        }

        if (m_onBlockLevelChangeAct != null)
        {
            m_onBlockLevelChangeAct(m_currentLevel);
        }

        // Damage is saved before initFunc runs because the refreshed top label reads it back from
        // PlayerData.
        PlayerData.SetBlockDmg(m_blockType, GameCfgInst.Instance.m_blockLevelDmgCfg.m_dmgLevelList[m_currentLevel]);
        PlayerData.SetBlockLevel(m_blockType, m_currentLevel);

        // Re-running initFunc redraws labels, cost and m_zhedangImg for the new level, including
        // the max-level view.
        initFunc(m_blockType, m_currentLevel, m_onBlockLevelChangeAct);
    }

    /// <summary>
    /// Builds one string per language, English first. Colours without a case log an error and leave
    /// the label unchanged.
    /// </summary>
    private void setTopTextValue(GameDeclare.EDiscAndBlockColor color, int num)
    {
        switch (color)
        {
            case GameDeclare.EDiscAndBlockColor.e_red:
                {
                    List<string> headerMulList = new List<string>() { "Red block current attack: " + num.ToString(), "红色方块当前攻击力：" + num.ToString() };
                    m_topInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.EDiscAndBlockColor.e_blue:
                {
                    List<string> headerMulList = new List<string>() { "Blue block current attack: " + num.ToString(), "蓝色方块当前攻击力：" + num.ToString() };
                    m_topInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.EDiscAndBlockColor.e_green:
                {
                    List<string> headerMulList = new List<string>() { "Green block current attack: " + num.ToString(), "绿色方块当前攻击力：" + num.ToString() };
                    m_topInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.EDiscAndBlockColor.e_puiple:
                {
                    List<string> headerMulList = new List<string>() { "Puiple block current attack: " + num.ToString(), "紫色方块当前攻击力：" + num.ToString() };
                    m_topInforn.setText(headerMulList);
                }

                break;
            case GameDeclare.EDiscAndBlockColor.e_yellow:
                {
                    List<string> headerMulList = new List<string>() { "Yellow block current attack: " + num.ToString(), "黄色方块当前攻击力：" + num.ToString() };
                    m_topInforn.setText(headerMulList);
                }
                break;
            default:
                Debug.LogError("block type is wrong");
                break;
        }
    }

    /// <summary>
    /// Same layout as setTopTextValue, but num is the attack the next level adds, and the text goes
    /// into the bottom label.
    /// </summary>
    private void setBottomTextValue(GameDeclare.EDiscAndBlockColor color, int num)
    {
        switch (color)
        {
            case GameDeclare.EDiscAndBlockColor.e_red:
                {
                    List<string> headerMulList = new List<string>() { "Red block attack + " + num.ToString(), "红色方块攻击力+" + num.ToString() };
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.EDiscAndBlockColor.e_blue:
                {
                    List<string> headerMulList = new List<string>() { "Blue block attack + " + num.ToString(), "蓝色方块攻击力+" + num.ToString() };
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.EDiscAndBlockColor.e_green:
                {
                    List<string> headerMulList = new List<string>() { "Green block attack + " + num.ToString(), "绿色方块攻击力+" + num.ToString() };
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.EDiscAndBlockColor.e_puiple:
                {
                    List<string> headerMulList = new List<string>() { "Puiple block attack + " + num.ToString(), "紫色方块攻击力+" + num.ToString() };
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.EDiscAndBlockColor.e_yellow:
                {
                    List<string> headerMulList = new List<string>() { "Yellow block attack + " + num.ToString(), "黄色方块攻击力+" + num.ToString() };
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            default:
                Debug.LogError("block type is wrong");
                break;
        }
    }

    void OnEnable()
    {
        m_animator.Play("open", 0, 0);
    }
}

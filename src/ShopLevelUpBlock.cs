/*
 * Shop row for one block colour's level. initUpgrade reads the saved level and shows it one-based
 * with its upgrade cost. openBlockUpgradeUI hands the colour, the level and onBlockLevelChange to
 * UIMng, so later level changes refresh this row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopLevelUpBlock : MonoBehaviour
{
    [SerializeField]
    GameDeclare.EDiscAndBlockColor m_blockType;
    [SerializeField]
    Text m_coinCost;
    [SerializeField]
    Text m_currentLevelText;

    int m_blockLevel;
    int m_costValue;
    public void initUpgrade()
    {
        // The e_none and e_while colours cannot be upgraded here.
        if (m_blockType == GameDeclare.EDiscAndBlockColor.e_none || m_blockType == GameDeclare.EDiscAndBlockColor.e_while)
        {
            Debug.LogError("m_blockType == EDiscAndBlockColor.e_none");
            return;
        }
        m_blockLevel = PlayerData.GetColorBlockLevel(m_blockType);
        // Levels are stored from 0, so level 0 shows as "1".
        m_currentLevelText.text = (m_blockLevel + 1).ToString();
        m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_blockUpgradeCostList[m_blockLevel];
        this.m_coinCost.text = m_costValue.ToString();
    }

    public void openBlockUpgradeUI()
    {
        UIMng.Instance.openBlockUpgradeUI(m_blockType, m_blockLevel, new System.Action<int>(onBlockLevelChange));
    }



    /// <summary>
    /// Same refresh as initUpgrade, but with the level passed in rather than read from PlayerData.
    /// </summary>
    void onBlockLevelChange(int currentLevel)
    {
        m_blockLevel = currentLevel;
        m_currentLevelText.text = (m_blockLevel + 1).ToString();
        m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_blockUpgradeCostList[m_blockLevel];
        this.m_coinCost.text = m_costValue.ToString();
    }

}

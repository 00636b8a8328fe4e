/*
 * Shop row for one skill colour. initUpgrade reads the saved skill level, where -1 marks an
 * unlearned skill, and shows it one-based with its cost; for an unlearned skill the button reads
 * "Study". openSkillUpUI hands the type, the level and onSkillLevelChange to UIMng.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopSkillGoods : MonoBehaviour
{
    [SerializeField]
    GameDeclare.ESkillColorType m_skillType;
    [SerializeField]
    Text m_coinCost;
    [SerializeField]
    Text m_currentLevelText;
    [SerializeField]
    MultiLanText m_btnMultiLan;

    int m_skillLevel;
    int m_costValue;
    public void initUpgrade()
    {
        if(m_skillType == GameDeclare.ESkillColorType.e_none)
        {
            Debug.LogError("m_blockType == EDiscAndBlockColor.e_none");
            return;
        }

        m_skillLevel = PlayerData.GetColorSkillLevel(m_skillType);
        m_currentLevelText.text = (m_skillLevel+1).ToString();
        // A level past the end of the cost list logs an error and returns before the cost is read.
        if (m_skillLevel > GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList.Count-1)
        {
            Debug.LogError("m_skillLevel is invalide, m_skillLevel = "+m_skillLevel.ToString()
                +" | m_skillUpgradeCostList.count = "+GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList.Count.ToString());
            return;
        }

        // An unlearned skill and level 0 both read index 0: with costs [100, 200], levels -1 and 0
        // show 100 and level 1 shows 200.
        if (m_skillLevel == -1)
        {
            m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList[m_skillLevel+1];
        }
        else
        {
            m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList[m_skillLevel];

        }
        this.m_coinCost.text = m_costValue.ToString();

        if(m_skillLevel == -1)
        {
            List <string>  mulList= new List<string>(){ "Study", "学习" };
            m_btnMultiLan.setText(mulList);
        }
    }

    public void openSkillUpUI()
    {
        UIMng.Instance.openSkillUgradeUI(m_skillType, m_skillLevel, new System.Action<int>(onSkillLevelChange));
    }



    /// <summary>
    /// Any level change means the skill is now learned, so the button switches to "Upgrade"; the
    /// cost shown moves to the new level's.
    /// </summary>
    void onSkillLevelChange(int currentLevel)
    {
        m_skillLevel = currentLevel;
        m_currentLevelText.text = (m_skillLevel+1).ToString();
        // The new level is used directly as the cost index, matching the index initUpgrade uses
        // for learned skills.
        m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList[m_skillLevel];
        this.m_coinCost.text = m_costValue.ToString();

        List<string> mulList = new List<string>() { "Upgrade", "升级" };
        m_btnMultiLan.setText(mulList);
    }
}

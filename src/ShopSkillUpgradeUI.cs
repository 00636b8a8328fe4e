/*
 * Shop popup for learning or upgrading one skill colour. initFunc takes the skill type, the stored
 * level (-1 for unlearned) and a callback. It fills the top label with the current effect and the
 * bottom label with the next level's effect from the skill config, or shows a max-level notice.
 * upgradeBtn spends m_costValue, raises and clamps the level, saves it with SetSkillLevel, passes
 * it to the callback and re-runs initFunc. The open and close animations and the one-second hide
 * work as in the block upgrade popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShopSkillUpgradeUI : MonoBehaviour
{
    public MultiLanText m_topInforn; 
    public MultiLanText m_bottomInforn;
    public Button m_upGradeBtn;
    public Text m_upgradeText;
    public Image m_zhedangImg;
    public Animator m_animator;

    GameDeclare.ESkillColorType m_skillType;
    int m_currentLevel;

    /// <summary>
    /// Effect values read in initFunc: for an unlearned skill they hold the previewed next level,
    /// otherwise the current level.
    /// </summary>
    int m_rate;
    float m_durationTime;
    float m_resultNum;

    int m_costValue;

    System.Action<int> m_onskillLevelChange;

    /// <summary>
    /// The parameter currentLevel is raised locally to address the config, while m_currentLevel
    /// keeps the stored level. getProperty is called with the stored level plus one for the current
    /// effect and plus two for the next: stored level 0 shows property 1 on top, property 2 below,
    /// and costs m_skillUpgradeCostList[0].
    /// </summary>
    public void initFunc(GameDeclare.ESkillColorType type, int currentLevel, System.Action<int> levelChangeFunc)
    {
        m_currentLevel = currentLevel;
        m_skillType = type;
        m_onskillLevelChange = levelChangeFunc;

        // For an unlearned skill the top label says "No effect" and the bottom previews property
        // 1, the effect level 0 gives; the cost is index 0, the same as level 0's.
        if (m_currentLevel == -1)
        {
            currentLevel++;
            List<string> headerMulList = new List<string>() { "No effect", "没有任何效果"};
            m_topInforn.setText(headerMulList);
            GameCfg.SkillProperty skillProperty = GameCfgInst.Instance.m_skillCfgList.getProperty(m_skillType, currentLevel+1);
            m_rate = skillProperty.m_rate;
            m_resultNum = skillProperty.m_resultNum;
            m_durationTime = skillProperty.m_durationTime;
            setBottomTextValue(m_skillType,m_rate,m_resultNum,m_durationTime);
            m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList[currentLevel];
            this.m_upgradeText.text = m_costValue.ToString();
            m_upGradeBtn.gameObject.SetActive(true);
            // m_zhedangImg is enabled whenever coins are below the cost, here and in the branch
            // below.
            if (PlayerData.getPlayerCoin() < m_costValue)
            {
                m_zhedangImg.enabled = true;
            }
            else
            {
                m_zhedangImg.enabled = false;
            }
            return;
        }

        // With a max level of 3 from getMaxLevelByType, stored level 2 is max: both labels show
        // "Max", the button is hidden, and m_zhedangImg and m_costValue keep their previous state.
        if (m_currentLevel == GameCfgInst.Instance.m_skillCfgList.getMaxLevelByType(m_skillType) - 1)
        {
            List<string> headerMulList = new List<string>() { "Max", "已经达到最大等级" };
            m_topInforn.setText(headerMulList);
            m_bottomInforn.setText(headerMulList);
            m_upGradeBtn.gameObject.SetActive(false);
        }
        else
        {
            currentLevel++;
            GameCfg.SkillProperty skillProperty = GameCfgInst.Instance.m_skillCfgList.getProperty(m_skillType, currentLevel);
            m_rate = skillProperty.m_rate;
            m_resultNum = skillProperty.m_resultNum;
            m_durationTime = skillProperty.m_durationTime;
            setTopTextValue(m_skillType,m_rate, m_resultNum, m_durationTime);

            GameCfg.SkillProperty nextLevelSkill = GameCfgInst.Instance.m_skillCfgList.getProperty(m_skillType, currentLevel + 1);
            setBottomTextValue(m_skillType, nextLevelSkill.m_rate, nextLevelSkill.m_resultNum, nextLevelSkill.m_durationTime);
            // The cost is indexed by the stored level, not the raised local one.
            m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList[m_currentLevel];
            this.m_upgradeText.text = m_costValue.ToString();
            m_upGradeBtn.gameObject.SetActive(true);
            if (PlayerData.getPlayerCoin() < m_costValue)
            {
                m_zhedangImg.enabled = true;
            }
            else
            {
                m_zhedangImg.enabled = false;
            }
        }
    }

    /// <summary>
    /// Plays the close animation from its start, and hideAfter deactivates the popup a second
    /// later.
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
    /// Returns without change if coins fall short; otherwise the coins are taken first.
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

        // From -1, the first purchase gives level 0, the learned state. Anything above
        // getMaxLevelByType - 1 is clamped to it.
        m_currentLevel++;
        int maxLevel = GameCfgInst.Instance.m_skillCfgList.getMaxLevelByType(m_skillType) - 1;
        if (m_currentLevel > maxLevel)
        {
            m_currentLevel = maxLevel;
        }

        // The level is saved before the callback and the redraw, so anything reading PlayerData
        // during them sees the new level.
        PlayerData.SetSkillLevel(m_skillType,m_currentLevel);

        if (m_onskillLevelChange != null)
        {
            m_onskillLevelChange(m_currentLevel);
        }


        // Re-running initFunc redraws both labels, the cost and m_zhedangImg, and shows the max
        // view once the top level is reached.
        initFunc(m_skillType, m_currentLevel, m_onskillLevelChange);
    }

    /// <summary>
    /// The rate is a percentage in both languages: a rate of 3 reads "3%".
    /// </summary>
    private void setTopTextValue(GameDeclare.ESkillColorType color, int rate, float resultNum,float durationTime)
    {
        // Current-level text uses red highlights. Blue's resultNum is multiplied by 100 before the
        // % sign, so 0.6 reads "60%".
        switch (color)
        {
            case GameDeclare.ESkillColorType.e_redFlameSkill:
                {
                    List<string> headerMulList = new List<string>() { 
                        string.Format("Eliminate red blocks creates a <color=red>{0}%</color> chance of critical at <color=red>{1}</color> attack"
                        , rate, resultNum),
                        string.Format("消除红色方块<color=red>{0}%</color>的几率触发<color=red>{1}</color>倍攻击"
                        , rate, resultNum )
                    };
                    m_topInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.ESkillColorType.e_greenToxicosisSkill:
                {
                    // The Chinese text puts {2} before {1}, and the indexes keep duration and
                    // damage matched in both languages.
                    List<string> headerMulList = new List<string>() {
                        string.Format("Eliminate green blocks creates a <color=red>{0}%</color> chance of inflicting poison that deals <color=red>{1}</color> for <color=red>{2}</color> second", rate,resultNum,durationTime),
                        string.Format("消除绿色方块<color=red>{0}%</color>的几率造成<color=red>{2}</color>秒持续掉落<color=red>{1}</color>血", rate, resultNum, durationTime) };
                    m_topInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.ESkillColorType.e_blueFreezeSkill:
                {
                    List<string> headerMulList = new List<string>() {
                        string.Format("Eliminate blue blocks creates a <color=red>{0}%</color> chance of slow down the speed at <color=red>{1}%</color>  for <color=red>{2}</color>second ",rate,resultNum*100,durationTime)
                        , string.Format("消除蓝色方块<color=red>{0}%</color>的几率造成持续<color=red>{2}</color>秒减速到<color=red>{1}%</color>", rate, resultNum*100, durationTime) };
                    m_topInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.ESkillColorType.e_puipleDizzySkill:
                {
                    List<string> headerMulList = new List<string>() { 
                        string.Format("Eliminate purple blocks creates a <color=red>{0}%</color> chance of stun for <color=red>{1}</color> second",rate,resultNum),
                        string.Format("消除紫色方块<color=red>{0}%</color>的几率眩晕<color=red>{1}</color>秒", rate, resultNum)
                    };
                    m_topInforn.setText(headerMulList);
                }

                break;
            case GameDeclare.ESkillColorType.e_yellowLightingSkill:
                {
                    List<string> headerMulList = new List<string>() { 
                        string.Format("Eliminate yellow blocks creates a <color=red>{0}%</color> chance of attack <color=red>{1}</color> targets",rate,resultNum),
                        string.Format("消除黄色方块<color=red>{0}%</color>的几率跳动攻击<color=red>{1}</color>个目标", rate, resultNum) };
                    m_topInforn.setText(headerMulList);
                }
                break;
            // Skill types without a case log an error and leave the label unchanged.
            default:
                Debug.LogError("block type is wrong");
                break;
        }
    }

    /// <summary>
    /// Next-level preview for the bottom label, with the same wording as setTopTextValue but green
    /// highlights.
    /// </summary>
    private void setBottomTextValue(GameDeclare.ESkillColorType color, int rate, float resultNum, float durationTime)
    {
        switch (color)
        {
            case GameDeclare.ESkillColorType.e_redFlameSkill:
                {
                    List<string> headerMulList = new List<string>() {
                        string.Format("Eliminate red blocks creates a <color=green>{0}%</color> chance of critical at <color=green>{1}</color> attack", rate, resultNum),
                        string.Format("消除红色方块有<color=green>{0}%</color>的几率触发<color=green>{1}</color>倍攻击", rate, resultNum) };
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.ESkillColorType.e_greenToxicosisSkill:
                {
                    List<string> headerMulList = new List<string>() { 
                        string.Format("Eliminate green blocks creates a <color=green>{0}%</color> chance of inflicting poison that deals <color=green>{1}</color> for <color=green>{2}</color> second", rate, resultNum, durationTime),
                        string.Format("消除绿色方块<color=green>{0}%</color>的几率造成<color=green>{2}</color>秒持续掉落<color=green>{1}</color>血", rate, resultNum, durationTime)};
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.ESkillColorType.e_blueFreezeSkill:
                {
                    List<string> headerMulList = new List<string>() { 
                        string.Format("Eliminate blue blocks creates a <color=green>{0}%</color> chance of slow down the speed at <color=green>{1}%</color>  for <color=green>{2}</color>second ",rate,resultNum*100,durationTime),
                        string.Format("消除蓝色方块<color=green>{0}%</color>的几率造成持续<color=green>{2}</color>秒减速到<color=green>{1}%</color>", rate, resultNum*100, durationTime)};
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.ESkillColorType.e_puipleDizzySkill:
                {
                    List<string> headerMulList = new List<string>() { 
                        string.Format("Eliminate purple blocks creates a <color=green>{0}%</color> chance of stun for <color=green>{1}</color> second",rate,resultNum),
                        string.Format("消除紫色方块<color=green>{0}%</color>的几率眩晕<color=green>{1}</color>秒", rate, resultNum)
                    };
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            case GameDeclare.ESkillColorType.e_yellowLightingSkill:
                {
                    List<string> headerMulList = new List<string>() { 
                        string.Format("Eliminate yellow blocks creates a <color=green>{0}%</color> chance of attack <color=green>{1}</color> targets",rate,resultNum),
                        string.Format("消除黄色方块<color=green>{0}%</color>的几率跳动攻击<color=green>{1}</color>个目标", rate, resultNum) };
                    m_bottomInforn.setText(headerMulList);
                }
                break;
            default:
                Debug.LogError("block type is wrong");
                break;
        }
    }
    

    /// <summary>
    /// Restarts the open animation from its first frame each time the popup is activated.
    /// </summary>
    void OnEnable()
    {
        m_animator.Play("open", 0, 0);
    }
}

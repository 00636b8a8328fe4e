/*
 * Drives one skill row of the upgrade screen. A saved level of -1 means the skill is not learned:
 * the row shows LV 0, a fixed cost of 50 and a generic description. init and the upgrade click
 * read the cost from the skill cost list at the current level and enable the button only when
 * coins cover it. They fill the description from the skill config for that level, with wording
 * chosen by skill colour. As with blocks, the cost text "max" marks the top level and stops coin
 * refreshes from enabling the button, and each click ends by asking the panel to refresh every
 * row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 挂载到强化界面的技能上
/// </summary>
public class LvUpSkill : MonoBehaviour {

  public GameDeclare.ESkillColorType m_skillType; //该技能类型
  public Text m_lvText; //等级
  public Text m_costText; //升级消耗
  public MultiLanText m_currentLevelDes; //当前等级描述

  public Button m_upBtn; // 升级按钮

  public Image m_upImage; //升级image
  public Sprite m_sprite_1; //升级sprite可使用
  public Sprite m_sprite_2; //升级sprite不可使用

  private int m_skillLevel; //该技能当前等级
  private int m_costValue; //花费

  // Use this for initialization
  void Start () {
    // Buy sound first, then the upgrade.
    m_upBtn.onClick.AddListener(() => {
      AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_buy);
      upBtnOnClick();
    });
    // Same placement as the block rows: the panel's first preset x, the button's own height, z at
    // 0.
    float positionY = m_upBtn.gameObject.transform.position.y;
    float positionX = UIMng.Instance.att_lvUpUIPanel.m_posObj1.gameObject.transform.position.x;
    float positionZ = 0;
    m_upBtn.gameObject.transform.position = new Vector3 (positionX, positionY, positionZ);
  }

  private void setTopTextValue () {
    // An unlearned skill (level -1) gets a fixed description instead of a config lookup.
    if(m_skillLevel < 0)
    {
      var des = new List<string>();
      des.Add("Let blocks attack incidental skills");
      des.Add("学习后会让方块攻击附带技能");
      m_currentLevelDes.setText(des);
      return ;
    }

    // The config is asked for level m_skillLevel + 1, so saved level 0 reads the entry for level
    // 1.
    GameCfg.SkillProperty skillProperty = GameCfgInst.Instance.m_skillCfgList.getProperty(m_skillType , m_skillLevel + 1);

    switch (m_skillType) {
      case GameDeclare.ESkillColorType.e_redFlameSkill:
        List<string> des1 = new List<string>();
        // Placeholders pick arguments by index, so {1} shows m_resultNum as the critical
        // multiplier.
        des1.Add(string.Format (" Cause <color=blue>{1}</color> critical attack", skillProperty.m_rate , skillProperty.m_resultNum));
        des1.Add(string.Format ("造成<color=blue>{1}</color>倍攻击的暴击伤害", skillProperty.m_rate , skillProperty.m_resultNum));
        m_currentLevelDes.setText(des1);
        break;
      case GameDeclare.ESkillColorType.e_blueFreezeSkill:
        List<string> des2 = new List<string>();
        // m_resultNum is shown as a percentage of normal speed, e.g. 0.6 gives 60%; the Chinese
        // line puts {2} before {1} because indices, not order, pick the values.
        des2.Add(string.Format ("Slow down the speed at <color=blue>{1}%</color>  for <color=blue>{2}</color>second",
                                 skillProperty.m_rate , skillProperty.m_resultNum * 100 , skillProperty.m_durationTime));
        des2.Add(string.Format ("造成<color=blue>{2}</color>秒减速,速度为原始速度的<color=blue>{1}%</color>",
                                skillProperty.m_rate , skillProperty.m_resultNum * 100 , skillProperty.m_durationTime));
        m_currentLevelDes.setText(des2);
        break;
      case GameDeclare.ESkillColorType.e_greenToxicosisSkill:
        List<string> des3 = new List<string>();
        des3.Add(string.Format ("Inflicting poison that deals <color=blue>{1}</color>% of attack for <color=blue>{2}</color> second",
                                 skillProperty.m_rate , skillProperty.m_resultNum * 100 , skillProperty.m_durationTime));
        des3.Add(string.Format ("造成<color=blue>{2}</color>秒持续掉落攻击力的<color=blue>{1}</color>%的伤害",
                                 skillProperty.m_rate , skillProperty.m_resultNum * 100, skillProperty.m_durationTime));
        m_currentLevelDes.setText(des3);
        break;
      case GameDeclare.ESkillColorType.e_yellowLightingSkill:
        List<string> des4 = new List<string>();
        // Lightning shows m_range as the number of targets and m_resultNum times 100 as the damage
        // percentage, e.g. 0.3 gives 30.
        des4.Add(string.Format ("Attack<color=blue>{0}</color> targets cause each target <color=blue>{1}</color>% of attack",
                                 skillProperty.m_range , skillProperty.m_resultNum * 100));
        des4.Add(string.Format ("跳动攻击<color=blue>{0}</color>个目标，每个造成攻击力的<color=blue>{1}</color>%的伤害",
                                 skillProperty.m_range , skillProperty.m_resultNum * 100));
        m_currentLevelDes.setText(des4);
        break;
      case GameDeclare.ESkillColorType.e_puipleDizzySkill:
        List<string> des5 = new List<string>();
        // Stun shows m_rate directly as the chance, with no scaling.
        des5.Add(string.Format ("<color=blue>{0}%</color> chance of stun for <color=blue>{1}</color> second",
                                 skillProperty.m_rate , skillProperty.m_durationTime));
        des5.Add(string.Format ("<color=blue>{0}%</color>的几率眩晕<color=blue>{1}</color>秒",
                                 skillProperty.m_rate , skillProperty.m_durationTime));
        m_currentLevelDes.setText(des5);
        break;
    }

  }

  private void setLvInfo (bool isMaxLv) {
    if (isMaxLv) {
      m_upBtn.enabled = false;
      // updateUpBtnState reads this "max" text to keep the button disabled.
      m_costText.text = "max";


      setTopTextValue ();

      m_upImage.overrideSprite = m_sprite_2;
    } else {
      m_costText.text = m_costValue.ToString ();

      int coin = PlayerData.getPlayerCoin ();
      if (coin >= m_costValue) {
        m_upBtn.enabled = true;
        m_upImage.overrideSprite = m_sprite_1;
      } else {
        m_upBtn.enabled = false;
        m_upImage.overrideSprite = m_sprite_2;
      }
      setTopTextValue ();
    }

  }
  /// <summary>
  /// 初始化
  /// </summary>
  public void init () {
    m_skillLevel = PlayerData.GetColorSkillLevel (m_skillType);
    // The displayed level is the saved level + 1, so an unlearned skill shows LV 0.
    m_lvText.text = "LV " + (m_skillLevel + 1).ToString ();
    if(m_skillLevel == -1)
    {
      // Learning costs a fixed 50 because -1 cannot index the cost list.
      m_costValue = 50;
    }
    else
    {
      // Level 0 pays the first list entry for its next upgrade.
      m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList[m_skillLevel];
    }
    m_costText.text = m_costValue.ToString ();
    int coin = PlayerData.getPlayerCoin ();
    if (coin >= m_costValue) {
      m_upBtn.enabled = true;
      m_upImage.overrideSprite = m_sprite_1;
    } else {
      m_upBtn.enabled = false;
      m_upImage.overrideSprite = m_sprite_2;
    }
    // The top level is getMaxLevelByType - 1 since learned levels start at 0; with a max of 3,
    // level 2 shows LV 3 and max.
    if(m_skillLevel == GameCfgInst.Instance.m_skillCfgList.getMaxLevelByType(m_skillType) - 1)
    {
      setLvInfo(true);
    }
    else
    {
      setLvInfo(false);
    }

  }
  /// <summary>
  /// 升级按钮点击
  /// </summary>
  private void upBtnOnClick () {
    // Coins are not checked here; the button is enabled only where coin >= cost.
    PlayerData.changeCoinCount (-m_costValue); //玩家金币-
    UIMng.Instance.att_lvUpUIPanel.setCoin (); //设置金币显示
    BattleLogic.Instance.setCoinShow (); //设置战斗金币显示
    AudioMng.Instance.playClipOnceEffect (GameDeclare.EAudioClip.e_uplv);
    // From -1 this learns the skill and sets level 0.
    m_skillLevel++;
    // The clamp keeps the level inside the config's range for this skill type.
    if(m_skillLevel > GameCfgInst.Instance.m_skillCfgList.getMaxLevelByType(m_skillType) - 1)
    {
      m_skillLevel = GameCfgInst.Instance.m_skillCfgList.getMaxLevelByType(m_skillType) - 1;
    }
    //设置等级
    m_lvText.text = "LV " + (m_skillLevel + 1).ToString ();
    //保存技能等级
    PlayerData.SetSkillLevel(m_skillType , m_skillLevel);
    if(m_skillLevel == -1)
    {
      m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList[m_skillLevel + 1];
    }
    else
    {
      // The next cost comes from the new level; right after learning it is the first entry of the
      // list.
      m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skillUpgradeCostList[m_skillLevel];
    }
    m_costText.text = m_costValue.ToString ();
    if(m_skillLevel == GameCfgInst.Instance.m_skillCfgList.getMaxLevelByType(m_skillType) - 1)
    {
      setLvInfo(true);
    }
    else
    {
      setLvInfo(false);
    }
    // Coins changed, so every row on the panel re-checks its buttons.
    UIMng.Instance.att_lvUpUIPanel.updateUpOrBuyBtn ();
  }

  /// <summary>
  /// 更新升级按钮状态
  /// </summary>
  /// <param name="coin"></param>
  public void updateUpBtnState (int coin) {
    // A row at the top level stays disabled whatever the coin count.
    if (m_costText.text == "max") {
      return;
    }

    if (coin < m_costValue) {
      m_upBtn.enabled = false;
      m_upImage.overrideSprite = m_sprite_2;
    } else {
      m_upBtn.enabled = true;
      m_upImage.overrideSprite = m_sprite_1;
    }

  }
}

/*
 * Drives one block-upgrade row of the upgrade screen. init reads the block's saved level and the
 * cost for that level, fills the level and cost text, and enables the button only when coins cover
 * the cost. A click spends the cost, raises and saves the level and its damage from the config,
 * and refreshes the row. It then asks the panel to refresh every row for the new coin total. The
 * cost text "max" marks the top level and stops later coin refreshes from re-enabling the button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 本脚本挂载到强化界面的方块
/// </summary>
public class LvUpBlock : MonoBehaviour {
  public GameDeclare.EDiscAndBlockColor m_blockType; //该方块类型
  public Text m_lvText; //等级
  public Text m_costText; //升级消耗
  public MultiLanText m_currentLevelDes; //当前等级描述
  public Button m_upBtn; // 升级按钮
  public Image m_upImage; //升级image
  public Sprite m_sprite_1; //升级sprite可使用
  public Sprite m_sprite_2; //升级sprite不可使用
  private int m_blockLevel; //该方块当前等级

  private int m_costValue; //花费

  // Use this for initialization
  void Start () {
    // The buy sound plays before the upgrade runs.
    m_upBtn.onClick.AddListener(() => {
      AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_buy);
      upBtnOnClick();
    });
    // Keeps the button's own height but lines its x up with the panel's first preset position; z
    // is forced to 0.
    float positionY = m_upBtn.gameObject.transform.position.y;
    float positionX = UIMng.Instance.att_lvUpUIPanel.m_posObj1.gameObject.transform.position.x;
    float positionZ = 0;
    m_upBtn.gameObject.transform.position = new Vector3 (positionX, positionY, positionZ);
  }

  private void setTopTextValue (int num) {
    List<string> des = new List<string>();
    // Two zeros are appended to the value, so damage 3 reads as 300%; the list holds the English
    // line first, then the Chinese one.
    des.Add(string.Format ("Current Attack: <color=red>{0}00%</color>", num));
    des.Add (string.Format ("攻击力:        <color=black>{0}00%</color>", num));
    m_currentLevelDes.setText (des);
  }

  private void setLvInfo (bool isMaxLv) {
    if (isMaxLv) {
      m_upBtn.enabled = false;
      // updateUpBtnState checks for this exact "max" text to leave the button disabled, so the two
      // strings must match.
      m_costText.text = "max";

      int baseDmg = PlayerData.GetBlockCurrentDmg (m_blockType);
      setTopTextValue (baseDmg);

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
      int baseDmg = PlayerData.GetBlockCurrentDmg (m_blockType);
      setTopTextValue (baseDmg);

    }

  }
  /// <summary>
  /// 初始化
  /// </summary>
  public void init () {

    m_blockLevel = PlayerData.GetColorBlockLevel (m_blockType);
    // The cost list is indexed by the current level, so level 0 pays the first entry for its next
    // upgrade.
    m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_blockUpgradeCostList[m_blockLevel];

    m_lvText.text = "LV " + (m_blockLevel + 1).ToString ();
    m_costText.text = m_costValue.ToString ();

    int coin = PlayerData.getPlayerCoin ();
    if (coin >= m_costValue) {
      m_upBtn.enabled = true;
      m_upImage.overrideSprite = m_sprite_1;
    } else {
      m_upBtn.enabled = false;
      m_upImage.overrideSprite = m_sprite_2;
    }
    // The top level is m_maxBlockLevel - 1 because levels start at 0; with a max of 5, level 4
    // shows LV 5 and max.
    if (m_blockLevel == GameCfgInst.Instance.m_blockLevelDmgCfg.m_maxBlockLevel - 1) {
      setLvInfo (true);
    } else {
      setLvInfo (false);
    }

  }
  /// <summary>
  /// 升级按钮点击
  /// </summary>
  private void upBtnOnClick () {
    // Coins are not checked here; the button is only enabled where coin >= cost, so a click means
    // the cost is covered.
    PlayerData.changeCoinCount (-m_costValue); //玩家金币-
    UIMng.Instance.att_lvUpUIPanel.setCoin (); //设置金币显示
    BattleLogic.Instance.setCoinShow (); //设置战斗金币显示
    AudioMng.Instance.playClipOnceEffect (GameDeclare.EAudioClip.e_uplv);

    // Clamped so a click at the top level cannot index past the last entry of the damage and cost
    // lists.
    m_blockLevel++;
    if (m_blockLevel > GameCfgInst.Instance.m_blockLevelDmgCfg.m_maxBlockLevel - 1) {
      m_blockLevel = GameCfgInst.Instance.m_blockLevelDmgCfg.m_maxBlockLevel - 1;
    }
    //设置等级
    m_lvText.text = "LV " + (m_blockLevel + 1).ToString ();

    //设置攻击力

    PlayerData.SetBlockDmg (m_blockType, GameCfgInst.Instance.m_blockLevelDmgCfg.m_dmgLevelList[m_blockLevel]);

    // Damage is saved before the level, and both come from the level just reached.
    PlayerData.SetBlockLevel (m_blockType, m_blockLevel);

    m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_blockUpgradeCostList[m_blockLevel];
    m_costText.text = m_costValue.ToString ();

    if (m_blockLevel == GameCfgInst.Instance.m_blockLevelDmgCfg.m_maxBlockLevel - 1) {
      setLvInfo (true);
    } else {
      setLvInfo (false);
    }
    // Coins dropped, so every block, item and skill row re-checks whether it can still be
    // afforded.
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

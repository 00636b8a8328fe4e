/*
 * Drives one item row of the upgrade screen: buying copies and switching the item between selected
 * (used) and not selected. init works out whether the player's unlock level has reached the item's
 * unlock level, prices the item, and shows either the use or the used button from the saved
 * selection state. Buying spends coins and adds one to the saved count. Use and used flip the
 * saved selection between 1 and 0 and swap which of the two buttons is visible, since both sit at
 * the same spot. A locked item keeps both buy and use disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//道具
public class LvUpItem : MonoBehaviour {
  public GameDeclare.EItemType m_itemType; //道具类型
  public MultiLanText m_numText; //拥有数量
  public Text m_costText; //购买消耗
  public Button m_buyBtn; //购买按钮
  public Button m_useBtn; //使用按钮
  public Button m_usedBtn; //已使用按钮
  public GameObject m_lockObj; //加锁那块
  public Image m_useImage; //使用按钮的image
  public Image m_buyImage; //购买按钮的image
  public Sprite m_sprite_1; //预备用的sprite
  public Sprite m_sprite_2; //可以使用的sprite
  public Sprite m_sprite_3; //不可以使用的sprite
  private int m_costValue; //购买需要花费的价格
  private int m_remainCount; //剩余数量
  private bool m_isLocked; //是否加锁

  // Use this for initialization
  void Start () {
    // Only buy plays the buy sound here; use and used play their own sound after their checks
    // pass.
    m_buyBtn.onClick.AddListener(() => {
      AudioMng.Instance.playClipOnceEffect (GameDeclare.EAudioClip.e_buy);
      buyBtnOnClick();
    });
    m_useBtn.onClick.AddListener(() => {
      useBtnOnClick();
    });
    m_usedBtn.onClick.AddListener(() => {
      usedBtnOnClick();
    });

    // Buy goes to the panel's second preset x, while use and used share the third, all keeping the
    // buy button's height.
    float positionY = m_buyBtn.gameObject.transform.position.y;
    float positionX = UIMng.Instance.att_lvUpUIPanel.m_posObj2.gameObject.transform.position.x;

    float positionZ = 0;
    m_buyBtn.gameObject.transform.position = new Vector3 (positionX, positionY, positionZ);

    positionX = UIMng.Instance.att_lvUpUIPanel.m_posObj3.gameObject.transform.position.x;
    m_useBtn.gameObject.transform.position = new Vector3 (positionX, positionY, positionZ);
    m_usedBtn.gameObject.transform.position = new Vector3 (positionX, positionY, positionZ);
  }

  private void setNumText () {
    List<string> des = new List<string>();
    // English line first, then Chinese.
    des.Add("amount: " + m_remainCount.ToString ());
    des.Add("数量: " + m_remainCount.ToString ());
    m_numText.setText (des);
  }

  /// <summary>
  /// 初始化
  /// </summary>
  public void init () {
    //根据解锁等级判断改道具是否解锁
    int unlockLevel = GameCfgInst.Instance.m_shopGoodsCfg.m_itemUnlockLevelList[(int) m_itemType];
    // Equal counts as unlocked: with an item unlock level of 2, a player at unlock level 2 can use
    // it.
    if (PlayerData.GetUnlockLevel () >= unlockLevel) {
      m_isLocked = false;
    } else {
      m_isLocked = true;
    }
    m_lockObj.SetActive (m_isLocked);
    // The price grows 10% per unlock level, counting from one: unlock level 4 gives 1.5, so a base
    // cost of 100 becomes 150; the int cast drops any fraction, e.g. 99 * 1.5 = 148.5 becomes 148.
    float timesValue = 1 + (PlayerData.GetUnlockLevel () + 1) * 0.1f;
    m_costValue = (int) (GameCfgInst.Instance.m_shopGoodsCfg.m_itemCostList[(int) m_itemType] * timesValue);
    m_costText.text = m_costValue.ToString ();
    m_remainCount = PlayerData.GetItemCount (m_itemType);
    setNumText ();
    //设置使用按钮和已使用按钮显示，根据是否选中
    if (m_isLocked)
    {
      m_useBtn.gameObject.SetActive (true);
      m_usedBtn.gameObject.SetActive (false);
      m_useBtn.enabled = false;
      m_useImage.overrideSprite = m_sprite_3;
    }
    else
    {
      //检查该道具是否已经被使用
      int state = PlayerData.GetItemState (m_itemType);
      // A state above 0 means the item is selected, so the used button replaces the use button.
      if (state > 0)
      {
        //关闭使用btn，显示使用btn图片
        m_useBtn.gameObject.SetActive (false);
        m_usedBtn.gameObject.SetActive (true);
      }
      else
      {
        m_useBtn.gameObject.SetActive (true);
        m_usedBtn.gameObject.SetActive (false);
        //使用按钮使用可否
        if (m_remainCount > 0)
        {
          // Use is only possible while at least one copy is owned.
          m_useBtn.enabled = true;
          m_useImage.overrideSprite = m_sprite_2;
        }
        else
        {
          m_useBtn.enabled = false;
          m_useImage.overrideSprite = m_sprite_3;
        }
      }

    }

    //设置buy按钮是否可使用
    if (m_isLocked) {
      m_buyBtn.enabled = false;
      m_buyImage.overrideSprite = m_sprite_3;
    } else {
      int coin = PlayerData.getPlayerCoin ();
      if (coin >= m_costValue) {
        m_buyBtn.enabled = true;
        m_buyImage.overrideSprite = m_sprite_1;
      } else {
        m_buyBtn.enabled = false;
        m_buyImage.overrideSprite = m_sprite_3;
      }
    }
  }

  private void buyBtnOnClick () {
    // Unlike the block row, buying re-checks the lock and coins itself, so a click that gets
    // through while unaffordable does nothing.
    if (m_isLocked) {
      return;
    }
    int coin = PlayerData.getPlayerCoin ();
    if (coin < m_costValue) {
      return;
    }
    PlayerData.changeCoinCount (-m_costValue); //玩家金币-
    UIMng.Instance.att_lvUpUIPanel.setCoin (); //设置金币显示
    BattleLogic.Instance.setCoinShow (); //设置战斗金币显示
    //设置剩余数量
    m_remainCount++;
    setNumText ();
    // The saved count is overwritten with the local counter, which was read in init.
    PlayerData.SetItemCount (m_itemType, m_remainCount);
    //设置使能
    coin = PlayerData.getPlayerCoin ();
    if (coin >= m_costValue) {
      m_buyBtn.enabled = true;
      m_buyImage.overrideSprite = m_sprite_1;
    } else {
      m_buyBtn.enabled = false;
      m_buyImage.overrideSprite = m_sprite_3;
    }

    //设置使用按钮和已使用按钮显示，根据是否选中
    int state = PlayerData.GetItemState (m_itemType);
    // After a purchase an unselected item has at least one copy, so use is enabled; a selected
    // item keeps its used button.
    if (state <= 0)
    {
      m_useBtn.gameObject.SetActive (true);
      m_usedBtn.gameObject.SetActive (false);
      m_useBtn.enabled = true;
      m_useImage.overrideSprite = m_sprite_2;
    }
    UIMng.Instance.att_lvUpUIPanel.updateUpOrBuyBtn ();
  }

  private void useBtnOnClick () {
    //如果数量为0，无反应
    if (m_isLocked || m_remainCount <= 0)
    {
      return;
    }
    AudioMng.Instance.playClipOnceEffect (GameDeclare.EAudioClip.e_equip);

    // Selection is saved as 1; the copy count is not changed here.
    PlayerData.SetSelectionItem (m_itemType, 1);
    m_useBtn.gameObject.SetActive (false);
    m_usedBtn.gameObject.SetActive (true);

    //开启新手引导
    UIMng.Instance.handleTeachingPanel ();
  }

  private void usedBtnOnClick () {
    //如果数量为0，无反应
    if (m_isLocked || m_remainCount <= 0)
    {
      return;
    }
    AudioMng.Instance.playClipOnceEffect (GameDeclare.EAudioClip.e_equip);

    // Deselecting saves 0 and brings the use button back.
    PlayerData.SetSelectionItem (m_itemType, 0);
    m_useBtn.gameObject.SetActive (true);
    m_usedBtn.gameObject.SetActive (false);
  }

  /// <summary>
  /// 更新升级按钮状态
  /// </summary>
  /// <param name="coin"></param>
  public void updateUpBtnState (int coin) {
    // Only the buy button follows the coin count; use depends on owned copies, not coins.
    if (m_isLocked) {
      return;
    }
    if (coin < m_costValue) {
      m_buyBtn.enabled = false;
      m_buyImage.overrideSprite = m_sprite_3;
    } else {
      m_buyBtn.enabled = true;
      m_buyImage.overrideSprite = m_sprite_1;
    }
  }
}

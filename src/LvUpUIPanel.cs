/*
 * Hosts the upgrade screen with its block, item and skill rows and the lucky-draw countdown.
 * openPanel prepares tutorial data, shows the panel, picks the visible tabs, resets the scroll
 * lists and then calls init, which fills the coin text and initialises every row. Rows call
 * setCoin and updateUpOrBuyBtn after spending, so the coin display and every buy or upgrade button
 * follow the new total. Update redraws the countdown every frame while the panel is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 强化界面
/// </summary>
public class LvUpUIPanel : MonoBehaviour {
  public Text m_coinCountText; //货币显示
  public List<Toggle> m_toggleList; //方块，道具按钮
  public List<ScrollRect> m_scrollRectList; //滑动列表
  public List<LvUpBlock> m_lvUpBlockList; //方块脚本
  public List<LvUpItem> m_lvUpItemList; //道具脚本
  public List<LvUpSkill> m_lvUpSkillList; //技能脚本
  public GameObject m_posObj1; // 预设位置1
  public GameObject m_posObj2; // 预设位置2
  public GameObject m_posObj3; // 预设位置3
  public Image m_image_time; //倒计时图片
  public Text m_time; //倒计时
  public Animator m_time_ani; //倒计时动画
  public MultiLanText m_time_lanText;

  public Image m_icon_1;
  public Image m_icon_2;
  public Image m_icon_3;

  // Use this for initialization
  void Start () {

  }

  void Update () {
    setTime ();
  }

  //设置倒计时
  private void setTime () {
    // At zero or below the draw is available: the animator runs, the timer image hides and the
    // multi-language text replaces the digits.
    if (PlayerData.m_luckTime <= 0) {
      // The enabled and activeSelf checks avoid setting the same state again every frame.
      if (!m_time_ani.enabled) {
        m_time_ani.enabled = true;
      }
      if (m_image_time.gameObject.activeSelf) {
        m_image_time.gameObject.SetActive (false);
      }
      m_time.text = string.Empty;
      m_time_lanText.gameObject.SetActive (true);
    } else {
      if (m_time_ani.enabled) {
        m_time_ani.enabled = false;
      }
      // m_luckTime is split into minutes and seconds, each padded to two digits, e.g. 125 shows
      // 02:05.
      int minute = (int) (PlayerData.m_luckTime / 60);
      int second = (int) (PlayerData.m_luckTime % 60);
      string minuteText = minute.ToString ();
      string secondText = second.ToString ();
      if (minute <= 9) {
        minuteText = "0" + minuteText;
      }
      if (second <= 9) {
        secondText = "0" + secondText;
      }
      m_time.text = minuteText + ":" + secondText;
      if (!m_image_time.gameObject.activeSelf) {
        m_image_time.gameObject.SetActive (true);
      }
      m_time_lanText.gameObject.SetActive (false);
    }
  }

  /// <summary>
  /// 打开时调用来初始化
  /// </summary>
  private void init () {
    setCoin ();
    // setCoin runs first, but each row reads the coin total itself.
    for (int i = 0; i < m_lvUpBlockList.Count; ++i) {
      m_lvUpBlockList[i].init ();
    }
    for (int i = 0; i < m_lvUpItemList.Count; ++i) {
      m_lvUpItemList[i].init ();
    }
    for (int i = 0; i < m_lvUpSkillList.Count; ++i) {
      m_lvUpSkillList[i].init ();
    }
    setTime ();

    // Only the first icon is shown each time the panel opens.
    m_icon_1.gameObject.SetActive(true);
    m_icon_2.gameObject.SetActive(false);
    m_icon_3.gameObject.SetActive(false);
  }

  /// <summary>
  /// 打开该UIPanel
  /// </summary>
  public void openPanel () {
    // During the early tutorial stages the player is given one e_qingjiu if they hold none, before
    // the rows read item counts.
    if(PlayerData.GetCurTeachingStage() <= 3)
    {
      int actualValue = PlayerData.GetItemCount(GameDeclare.EItemType.e_qingjiu);
      if(actualValue == 0)
      {
        PlayerData.SetItemCount(GameDeclare.EItemType.e_qingjiu, 1);
      }
    }
    this.gameObject.SetActive (true);
    // 技能是否解锁
    if (PlayerData.GetCurTeachingStage () >= 3 && PlayerData.GetUnlockLevel() >= 3 ) {
      m_toggleList[2].gameObject.SetActive (true);
    } else {
      m_toggleList[2].gameObject.SetActive (false);
    }
    // 默认显示方块
    m_toggleList[0].isOn = true;
    for (int i = 0; i < m_scrollRectList.Count; ++i) {
      // Each list's content is moved back to y 128 on every open.
      m_scrollRectList[i].content.anchoredPosition = new Vector2 (0, 128);
    }

    // init runs only after the panel is active and the tabs are set.
    init ();
  }

  /// <summary>
  /// 关闭UIPanel
  /// </summary>
  public void closePanel () {
    this.gameObject.SetActive (false);
  }

  /// <summary>
  /// 设置钱数显示
  /// </summary>
  public void setCoin () {
    int coin = PlayerData.getPlayerCoin ();
    // Above 1000 the total is shown in thousands, cut rather than rounded to one decimal: 2345
    // gives 2.345, then 2.3K; 2000 gives 2K; exactly 1000 stays 1000.
    if (coin > 1000) {
      float thousands = coin / 1000f;
      string tempStr = thousands.ToString (System.Globalization.CultureInfo.InvariantCulture);
      int index = tempStr.IndexOf (".");
      if (index < 0) {
        m_coinCountText.text = tempStr + "K";
      } else {
        // The invariant culture above makes "." the decimal separator on every device.
        tempStr = tempStr.Substring (0, index + 2);
        m_coinCountText.text = tempStr + "K";
      }

    } else {
      m_coinCountText.text = coin.ToString ();
    }
  }

  /// <summary>
  /// 抽奖按钮
  /// </summary>
  public void luckDrawBtnOnClick () {
    // The draw is blocked while the countdown runs.
    if (PlayerData.m_luckTime > 0) {
      return;
    }
    AudioMng.Instance.playClipOnceEffect (GameDeclare.EAudioClip.e_set);
    UIMng.Instance.openLuckPanel ();
    Debug.Log ("进入抽奖");
  }

  // 处理引导
  public void handleTeach () {
    UIMng.Instance.handleTeachingPanel ();
  }

  /// <summary>
  /// 更新升级或购买按钮状态
  /// </summary>
  public void updateUpOrBuyBtn () {
    // Coins are read once and the same total is passed to every row.
    int coin = PlayerData.getPlayerCoin ();
    for (int i = 0; i < m_lvUpBlockList.Count; ++i) {
      m_lvUpBlockList[i].updateUpBtnState (coin);
    }
    for (int i = 0; i < m_lvUpItemList.Count; ++i) {
      m_lvUpItemList[i].updateUpBtnState (coin);
    }
    for (int i = 0; i < m_lvUpSkillList.Count; ++i) {
      m_lvUpSkillList[i].updateUpBtnState (coin);
    }
  }

  //toggle按钮点击
  public void toggleOnClick () {
    AudioMng.Instance.playClipOnceEffect (GameDeclare.EAudioClip.e_set);
  }
}

/*
 * Runs a shop screen: ShopUIPanel is a singleton that owns the tab toggles, the tab panels and the
 * lists of goods items, and items and toggles reach it through the static Instance that Awake
 * sets. ShopGoodsItem reads one config entry by its m_index, shows the price according to the
 * entry's access type, and picks which of the buy, use and used buttons is visible from the stored
 * ownership state. ShopRoleItem and ShopSceneItem persist that state through PlayerData, charge
 * coins or count watched ads, and record the currently used item on the panel. initShopFunc must
 * run before the timer started in OnEnable fires, because that callback dereferences
 * m_curShopPanel, which initShopFunc assigns.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for one shop entry. Subclasses call _init once to fill texts and attach button listeners,
/// then call _setState on every refresh to match the buttons to the saved state.
/// </summary>
public class ShopGoodsItem : MonoBehaviour
{
    /// <summary>
    /// Position of this item's entry in its config list; subclasses also turn it into an enum value
    /// as m_index + 1, so index 0 maps to value 1.
    /// </summary>
    public int m_index;

    public MultiLanText m_nameText;
    public MultiLanText m_desText;
    public MultiLanText m_excess_desText;
    public MultiLanText m_priceText;
    public Image m_priceImage_1;
    public Image m_priceImage_2;

    public Button m_buyBtn;
    public Button m_useBtn; 
    public Button m_usedBtn;

    public Sprite m_noBuy_sp;
    public Sprite m_canBuy_sp;

    protected float m_add_num;
    /// <summary>
    /// Copied from the config's m_num; its meaning follows m_access_type: a coin cost, a number of
    /// ads to watch, or the unlock level that _setState compares against.
    /// </summary>
    protected int m_price;
    protected GameCfg.EnumGoodsAccess m_access_type;

    /// <summary>
    /// Set at the end of _init; subclass init methods test it so the button listeners are attached
    /// only once, however often init is called.
    /// </summary>
    protected bool m_is_init = false;
    protected GameCfg.GoodsProperty m_p;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException if m_index is not a valid position in listPos. Each
    /// MultiLanText receives the _en and _cn config strings in that order.
    /// </summary>
    protected void _init(List<GameCfg.GoodsProperty> listPos)
    {
        GameCfg.GoodsProperty p = listPos[m_index];
        m_p = p;
        m_add_num = p.m_add_num;
        m_price = p.m_num;
        m_access_type = p.m_accessType;
        m_nameText.setText(new List<string>() { p.m_name_en, p.m_name_cn });
        m_desText.setText(new List<string>() { p.m_des_en, p.m_des_cn });
        m_excess_desText.setText(new List<string>() { p.m_excessDes_en, p.m_excessDes_cn });

        switch (m_access_type)
        {
            case GameCfg.EnumGoodsAccess.e_ga_coin:
                m_priceImage_1.gameObject.SetActive(true);
                m_priceImage_2.gameObject.SetActive(false);
                // The price text moves to a different x offset for each access type: 14 for coins,
                // 27 for ads, and 0 when no icon is shown.
                m_priceText.transform.localPosition = new Vector3(14.0f, 0f, 0f);
                m_priceText.setText(new List<string>() { m_price.ToString(), m_price.ToString() });
                break;
            case GameCfg.EnumGoodsAccess.e_ga_ads:
                m_priceImage_1.gameObject.SetActive(false);
                m_priceImage_2.gameObject.SetActive(true);
                // The label shows how many ads are still needed. With a price of 3 and 1 ad
                // watched it shows "X2"; with 5 watched the negative result is clamped to "X0".
                int adsWatchSum = PlayerData.GetWatchAdsNum(m_p.m_name_en);
                int showAds = m_price - adsWatchSum;
                if (showAds < 0)
                {
                    showAds = 0;
                }
                m_priceText.transform.localPosition = new Vector3(27f, 0f, 0f);
                m_priceText.setText(new List<string>() { "X"+ showAds, "X"+ showAds });
                break;
            // These access types show neither icon and display a fixed label pair in place of a
            // number.
            case GameCfg.EnumGoodsAccess.e_ga_default:
            case GameCfg.EnumGoodsAccess.e_ga_level:
            case GameCfg.EnumGoodsAccess.e_ga_signin:
            case GameCfg.EnumGoodsAccess.e_ga_luck:
                m_priceImage_1.gameObject.SetActive(false);
                m_priceImage_2.gameObject.SetActive(false);
                m_priceText.transform.localPosition = new Vector3(0f, 0f, 0f);
                m_priceText.setText(new List<string>() { "Get", "领 取" });
                break;
        }

        // The listeners call the virtual methods, so the subclass overrides are the ones that run
        // when a button is clicked.
        m_buyBtn.onClick.AddListener(delegate ()
        {
            buy();
        });

        m_useBtn.onClick.AddListener(delegate ()
        {
            use();
        });

        m_usedBtn.onClick.AddListener(delegate ()
        {
            used();
        });

        m_is_init = true;
    }

    /// <summary>
    /// Returns true only for e_used; subclass init uses that result to record this item as the
    /// panel's current selection.
    /// </summary>
    protected bool _setState(GameDeclare.ESkipGoodsState state)
    {
        bool usedFlag = false;
        switch (state)
        {
            case GameDeclare.ESkipGoodsState.e_used:
                m_buyBtn.gameObject.SetActive(false);
                m_useBtn.gameObject.SetActive(false);
                m_usedBtn.gameObject.SetActive(true);
                usedFlag = true;
                break;
            case GameDeclare.ESkipGoodsState.e_own:
                m_buyBtn.gameObject.SetActive(false);
                m_useBtn.gameObject.SetActive(true);
                m_usedBtn.gameObject.SetActive(false);
                break;
            // Only this state changes the buy button's enabled flag and sprite; e_own and e_used
            // hide the button and leave both as they were.
            case GameDeclare.ESkipGoodsState.e_notOwn:
                m_buyBtn.gameObject.SetActive(true);
                m_useBtn.gameObject.SetActive(false);
                m_usedBtn.gameObject.SetActive(false);
                bool canBuy = true;
                switch (m_access_type)
                {
                    // Buyable only while the coin balance is at least the price; a balance of 99
                    // against a price of 100 disables the button.
                    case GameCfg.EnumGoodsAccess.e_ga_coin:
                        int coin = PlayerData.getPlayerCoin();
                        canBuy = (coin >= m_price);
                        break;
                    // Ad goods are always buyable here; progress is tracked per watched ad instead
                    // of being checked up front.
                    case GameCfg.EnumGoodsAccess.e_ga_ads:
                        break;
                    case GameCfg.EnumGoodsAccess.e_ga_level:
                        // Reads the key directly with a default of -1, so a missing key yields 0.
                        // A stored 4 becomes 5, which passes a price of 5 and fails a price of 6.
                        int unlockLevel = PlayerPrefs.GetInt("UnlockLevel", -1) + 1;
                        canBuy = (unlockLevel >= m_price);
                        break;
                    case GameCfg.EnumGoodsAccess.e_ga_default:
                    case GameCfg.EnumGoodsAccess.e_ga_signin:
                    case GameCfg.EnumGoodsAccess.e_ga_luck:
                        canBuy = false;
                        break;
                }
                if (canBuy)
                {
                    // Disabling the Button component stops it from reacting to clicks, and the
                    // override sprite shows whether it can be bought.
                    m_buyBtn.enabled = true;
                    m_buyBtn.image.overrideSprite = m_canBuy_sp;
                }
                else
                {
                    m_buyBtn.enabled = false;
                    m_buyBtn.image.overrideSprite = m_noBuy_sp;
                }
                break;
        }
        return usedFlag;
    }

    public virtual void init()
    {

    }

    /// <summary>
    /// Only swaps the buttons and plays a sound. Saving ownership and taking coins is done in the
    /// subclass overrides.
    /// </summary>
    public virtual void buy()
    {
        m_buyBtn.gameObject.SetActive(false);
        m_useBtn.gameObject.SetActive(true);
        m_usedBtn.gameObject.SetActive(false);
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_buy);
    }

    public virtual void use()
    {
        m_useBtn.gameObject.SetActive(false);
        m_usedBtn.gameObject.SetActive(true);
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
    }

    /// <summary>
    /// ShopRoleItem and ShopSceneItem disable the used button's component, so for them the current
    /// item cannot be deselected by clicking it.
    /// </summary>
    public virtual void used()
    {
        m_useBtn.gameObject.SetActive(true);
        m_usedBtn.gameObject.SetActive(false);
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
    }
}

/// <summary>
/// Role goods: maps m_index to ECharacterType as m_index + 1, keeps ownership through PlayerData,
/// and refreshes description tab 1.
/// </summary>
public class ShopRoleItem : ShopGoodsItem
{
    /// <summary>
    /// Safe to call repeatedly. The first call builds the item, and every call rereads the saved
    /// state, so a role found in e_used becomes att_curShopRoleItem.
    /// </summary>
    public override void init()
    {
        if (!m_is_init)
        {
            _init(GameCfgInst.Instance.m_shopGoodsCfg.m_goodsRolePros);
            m_usedBtn.enabled = false;
        }
        GameDeclare.ECharacterType characterType = (GameDeclare.ECharacterType)(m_index + 1);
        GameDeclare.ESkipGoodsState state = PlayerData.GetCharacterState(characterType);

        if (_setState(state))
        {
            ShopUIPanel.Instance.att_curShopRoleItem = this;
        }
    }

    /// <summary>
    /// Runs after each completed ad. It adds one to the saved watch count for this item's English
    /// name and updates the label. With a price of 3 the third completed ad brings the remainder to
    /// 0 and grants the role.
    /// </summary>
    private void adsCompleted()
    {
        int adsWatchSum = PlayerData.AddWatchAdsNum(m_p.m_name_en);
        int showAds = m_price - adsWatchSum;
        if (showAds < 0)
        {
            showAds = 0;
        }
        m_priceText.transform.localPosition = new Vector3(27f, 0f, 0f);
        m_priceText.setText(new List<string>() { "X" + showAds, "X" + showAds });
        if (showAds <= 0)
        {
            // Calls base.buy rather than this.buy, because the override would open another ad for
            // ad goods.
            base.buy();
            GameDeclare.ECharacterType characterType = (GameDeclare.ECharacterType)(m_index + 1);

            PlayerData.SetCharacterState(characterType, GameDeclare.ESkipGoodsState.e_own);
            // After a coin purchase the balance shrinks, so every role item is re-initialised so
            // that _setState can re-check which ones are still affordable.
            if (m_access_type == GameCfg.EnumGoodsAccess.e_ga_coin)
            {
                PlayerData.changeCoinCount(-m_price);
                ShopUIPanel.Instance.setCoinShow();
                for (int i = 0; i < ShopUIPanel.Instance.att_shopRoleItems.Count; i++)
                {
                    ShopUIPanel.Instance.att_shopRoleItems[i].init();
                }
            }
            // Recomputes the role tab's total bonus now that one more role counts as owned.
            ShopUIPanel.Instance.setDescribe(1);
        }
    }

    private void adsInCompleted()
    {
        UIMng.Instance.openMsgPanel(GameCfgInst.m_goodsAdsCompleteEn, GameCfgInst.m_goodsAdsCompleteCn);
    }

    /// <summary>
    /// Ad goods are granted later from the ad callbacks. Every other access type is granted at
    /// once, and the coin check has already been made when _setState enabled the button.
    /// </summary>
    public override void buy()
    {
        if (m_access_type == GameCfg.EnumGoodsAccess.e_ga_ads)
        {
            Ads.OpenIncentivizedVideoAds(adsCompleted, adsInCompleted);
        }
        else
        {
            base.buy();
            GameDeclare.ECharacterType characterType = (GameDeclare.ECharacterType)(m_index + 1);

            PlayerData.SetCharacterState(characterType, GameDeclare.ESkipGoodsState.e_own);
            if (m_access_type == GameCfg.EnumGoodsAccess.e_ga_coin)
            {
                PlayerData.changeCoinCount(-m_price);
                ShopUIPanel.Instance.setCoinShow();
                for (int i = 0; i < ShopUIPanel.Instance.att_shopRoleItems.Count; i++)
                {
                    ShopUIPanel.Instance.att_shopRoleItems[i].init();
                }
            }
            ShopUIPanel.Instance.setDescribe(1);
        }  
    }

    /// <summary>
    /// Moves the e_used mark from the previous current role to this one. It depends on
    /// att_curShopRoleItem having been set by an init that found a role in e_used.
    /// </summary>
    public override void use()
    {
        base.use();

        GameDeclare.ECharacterType characterType = (GameDeclare.ECharacterType)(m_index + 1);

        PlayerData.SetCharacterState(characterType, GameDeclare.ESkipGoodsState.e_used);
        // The previous item is saved back as e_own after this one is marked used, so exactly one
        // role keeps e_used when the two differ.
        GameDeclare.ECharacterType oldCharacterType = (GameDeclare.ECharacterType)(ShopUIPanel.Instance.att_curShopRoleItem.m_index + 1);
        PlayerData.SetCharacterState(oldCharacterType, GameDeclare.ESkipGoodsState.e_own);

        // The previous item's buttons are switched directly instead of re-running its init.
        ShopUIPanel.Instance.att_curShopRoleItem.m_useBtn.gameObject.SetActive(true);
        ShopUIPanel.Instance.att_curShopRoleItem.m_usedBtn.gameObject.SetActive(false);
        ShopUIPanel.Instance.att_curShopRoleItem = this;

        // Saves the selected character and asks BattleLogic to apply the new look.
        PlayerData.SetCurrentCharacterType(characterType);
        BattleLogic.Instance.updateSkin();
    }
}

/// <summary>
/// Scene goods: the same flow as ShopRoleItem, using ESkinType (m_index + 1), the scene config
/// list, att_curShopSceneItem and description tab 2.
/// </summary>
public class ShopSceneItem : ShopGoodsItem
{
    public override void init()
    {
        if (!m_is_init)
        {
            // The used button's component is disabled after the first setup, so the current scene
            // item cannot be clicked again to deselect it.
            _init(GameCfgInst.Instance.m_shopGoodsCfg.m_goodsScenePros);
            m_usedBtn.enabled = false;
        }
        GameDeclare.ESkinType skinType = (GameDeclare.ESkinType)(m_index + 1);
        GameDeclare.ESkipGoodsState state = PlayerData.GetSkinState(skinType);

        if (_setState(state))
        {
            ShopUIPanel.Instance.att_curShopSceneItem = this;
        }
    }

    /// <summary>
    /// Runs after each completed ad. Once the remaining count reaches 0 it grants the skin through
    /// base.buy and saves it as e_own.
    /// </summary>
    private void adsCompleted()
    {
        int adsWatchSum = PlayerData.AddWatchAdsNum(m_p.m_name_en);
        int showAds = m_price - adsWatchSum;
        if (showAds < 0)
        {
            showAds = 0;
        }
        m_priceText.transform.localPosition = new Vector3(27f, 0f, 0f);
        m_priceText.setText(new List<string>() { "X" + showAds, "X" + showAds });
        if (showAds <= 0)
        {
            base.buy();
            GameDeclare.ESkinType skinType = (GameDeclare.ESkinType)(m_index + 1);

            PlayerData.SetSkinState(skinType, GameDeclare.ESkipGoodsState.e_own);
            if (m_access_type == GameCfg.EnumGoodsAccess.e_ga_coin)
            {
                PlayerData.changeCoinCount(-m_price);
                ShopUIPanel.Instance.setCoinShow();
                // Every scene item is re-initialised because the lower coin balance can change
                // which ones are affordable.
                for (int i = 0; i < ShopUIPanel.Instance.att_shopSceneItems.Count; i++)
                {
                    ShopUIPanel.Instance.att_shopSceneItems[i].init();
                }
            }
            ShopUIPanel.Instance.setDescribe(2);
        }
    }

    private void adsInCompleted()
    {
        UIMng.Instance.openMsgPanel(GameCfgInst.m_goodsAdsCompleteEn, GameCfgInst.m_goodsAdsCompleteCn);
    }

    /// <summary>
    /// Ad goods wait for the ad callbacks; other access types are saved as owned immediately.
    /// </summary>
    public override void buy()
    {
        if (m_access_type == GameCfg.EnumGoodsAccess.e_ga_ads)
        {
            Ads.OpenIncentivizedVideoAds(adsCompleted, adsInCompleted);
        }
        else
        {
            base.buy();
            GameDeclare.ESkinType skinType = (GameDeclare.ESkinType)(m_index + 1);

            PlayerData.SetSkinState(skinType, GameDeclare.ESkipGoodsState.e_own);
            if (m_access_type == GameCfg.EnumGoodsAccess.e_ga_coin)
            {
                PlayerData.changeCoinCount(-m_price);
                ShopUIPanel.Instance.setCoinShow();
                for (int i = 0; i < ShopUIPanel.Instance.att_shopSceneItems.Count; i++)
                {
                    ShopUIPanel.Instance.att_shopSceneItems[i].init();
                }
            }
            ShopUIPanel.Instance.setDescribe(2);
        }
    }

    /// <summary>
    /// Like ShopRoleItem.use: it depends on att_curShopSceneItem having been set by an init that
    /// found a scene in e_used.
    /// </summary>
    public override void use()
    {
        base.use();

        GameDeclare.ESkinType skinType = (GameDeclare.ESkinType)(m_index + 1);

        PlayerData.SetSkinState(skinType, GameDeclare.ESkipGoodsState.e_used);
        GameDeclare.ESkinType oldSkinType = (GameDeclare.ESkinType)(ShopUIPanel.Instance.att_curShopSceneItem.m_index + 1);
        PlayerData.SetSkinState(oldSkinType, GameDeclare.ESkipGoodsState.e_own);

        ShopUIPanel.Instance.att_curShopSceneItem.m_useBtn.gameObject.SetActive(true);
        ShopUIPanel.Instance.att_curShopSceneItem.m_usedBtn.gameObject.SetActive(false);
        ShopUIPanel.Instance.att_curShopSceneItem = this;

        PlayerData.SetCurrentSkinType(skinType);
        BattleLogic.Instance.updateSkin();
    }
}

/// <summary>
/// Tab button. m_index selects the matching entry in the panel's panel list. m_icon_1 is shown
/// while the tab is unselected and m_icon_2 while it is selected.
/// </summary>
public class ShopToggle : MonoBehaviour
{
    public Toggle m_toggle;
    public Image m_icon_1;
    public Image m_icon_2;

    private bool m_is_selected;
    private int m_index;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Sets the Toggle's isOn and the icons from isSelected without playing a sound or switching
    /// panels.
    /// </summary>
    public void init(int index, bool isSelected)
    {
        m_index = index;
        m_is_selected = isSelected;
        m_toggle.isOn = m_is_selected;
        if (m_is_selected)
        {
            m_icon_1.gameObject.SetActive(false);
            m_icon_2.gameObject.SetActive(true);
        }
        else
        {
            m_icon_1.gameObject.SetActive(true);
            m_icon_2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The state argument is not read. Selection is tracked by m_is_selected, so clicking an
    /// already selected tab does nothing.
    /// </summary>
    public void OnClick(bool state)
    {
        if (m_is_selected == false)
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            m_is_selected = true;
            m_icon_1.gameObject.SetActive(false);
            m_icon_2.gameObject.SetActive(true);
            // The previous toggle is replaced only when one was recorded; initShopFunc records the
            // first toggle.
            if (ShopUIPanel.Instance.att_curShopToggle != null)
            {
                ShopUIPanel.Instance.att_curShopToggle.m_is_selected = false;
                ShopUIPanel.Instance.att_curShopToggle.m_icon_1.gameObject.SetActive(true);
                ShopUIPanel.Instance.att_curShopToggle.m_icon_2.gameObject.SetActive(false);
                ShopUIPanel.Instance.att_curShopToggle = this;
            }
            
            if (ShopUIPanel.Instance.att_curShopPanel != null)
            {
                ShopUIPanel.Instance.att_curShopPanel.gameObject.SetActive(false);
                // Toggles and panels are paired by position, so m_index must be a valid index into
                // att_shopPanelList.
                ShopUIPanel.Instance.att_curShopPanel = ShopUIPanel.Instance.att_shopPanelList[m_index];
                ShopUIPanel.Instance.att_curShopPanel.gameObject.SetActive(true);
                // Refreshes the tab's goods and its description; updataShopGoods does nothing for
                // tab 0.
                ShopUIPanel.Instance.updataShopGoods(m_index);
                ShopUIPanel.Instance.setDescribe(m_index);
            }
            UIMng.Instance.handleTeachingPanel();
        }
    }
}

/// <summary>
/// Singleton shop screen that holds the tab lists and the current selections. The att_ properties
/// expose those fields to the items and toggles.
/// </summary>
public class ShopUIPanel : MonoBehaviour
{
    [SerializeField]
    private Button m_watchADBtn;
    [SerializeField]
    private Button m_closeBtn;
    [SerializeField]
    private Text m_coinShowText;
    [SerializeField]
    private Text m_coinAdsShowText;
    [SerializeField]
    private Animator m_animator;
    [SerializeField]
    private Animator m_coinNotEnoughAnima;

    [SerializeField]
    private MultiLanText m_DescribeLanText;
    [SerializeField]
    private Text  m_DesNumText;

    [SerializeField]
    private List<ShopToggle> m_shopToggleList;
    /// <summary>
    /// Current tab toggle, first set by initShopFunc and then replaced by ShopToggle.OnClick.
    /// </summary>
    private ShopToggle m_curShopToggle;

    [SerializeField]
    private List<ShopPanel> m_shopPanelList;
    private ShopPanel m_curShopPanel;

    [SerializeField]
    private List<ShopRoleItem> m_shopRoleItems;
    /// <summary>
    /// The role item in e_used; assigned by ShopRoleItem.init and ShopRoleItem.use.
    /// </summary>
    private ShopRoleItem m_curShopRoleItem;
    [SerializeField]
    private List<ShopSceneItem> m_shopSceneItems;
    private ShopSceneItem m_curShopSceneItem;

    [SerializeField]
    private List<ShopFoodItem> m_shopFoodItems;

    [SerializeField]
    private List<ShopDiscItem> m_shopDiscItems;
    private ShopDiscItem m_curShopDiscItem;

    /// <summary>
    /// Coins granted for each completed shop ad, computed in initShopFunc from the unlocked level's
    /// config.
    /// </summary>
    private int m_levelCoinNum;

    public ShopToggle att_curShopToggle
    {
        set
        {
            m_curShopToggle = value;
        }
        get
        {
            return m_curShopToggle;
        }
    }

    public List<ShopPanel> att_shopPanelList
    {
        set
        {
            m_shopPanelList = value;
        }
        get
        {
            return m_shopPanelList;
        }
    }

    public ShopPanel att_curShopPanel
    {
        set
        {
            m_curShopPanel = value;
        }
        get
        {
            return m_curShopPanel;
        }
    }

    public List<ShopRoleItem> att_shopRoleItems
    {
        set
        {
            m_shopRoleItems = value;
        }
        get
        {
            return m_shopRoleItems;
        }
    }

    public ShopRoleItem att_curShopRoleItem
    {
        set
        {
            m_curShopRoleItem = value;
        }
        get
        {
            return m_curShopRoleItem;
        }
    }

    public List<ShopSceneItem> att_shopSceneItems
    {
        set
        {
            m_shopSceneItems = value;
        }
        get
        {
            return m_shopSceneItems;
        }
    }

    public ShopSceneItem att_curShopSceneItem
    {
        set
        {
            m_curShopSceneItem = value;
        }
        get
        {
            return m_curShopSceneItem;
        }
    }

    public List<ShopFoodItem> att_shopFoodItems
    {
        set
        {
            m_shopFoodItems = value;
        }
        get
        {
            return m_shopFoodItems;
        }
    }

    public List<ShopDiscItem> att_shopDiscItems
    {
        set
        {
            m_shopDiscItems = value;
        }
        get
        {
            return m_shopDiscItems;
        }
    }

    public ShopDiscItem att_curShopDiscItem
    {
        set
        {
            m_curShopDiscItem = value;
        }
        get
        {
            return m_curShopDiscItem;
        }
    }


    /// <summary>
    /// The first instance wins. A later one logs an error and leaves Instance pointing at the
    /// first.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// Restarts the opening animation from its first frame and keeps the close button disabled
    /// until the timer callback has called init(true) on the current panel.
    /// </summary>
    void OnEnable()
    {
        m_animator.Play("ShopUIPanel", 0, 0.0f);
        m_closeBtn.enabled = false;
        TimerManager.Instance.AddTimer(0.4f, false, 0, delegate(object[] param)
        {
            m_curShopPanel.init(true);
            m_closeBtn.enabled = true;
        }, new object[0]);
    }

    // Start is called before the first frame update
    void Start()
    {
        m_watchADBtn.onClick.AddListener(delegate()
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            watchAdFunc();
        });

        m_closeBtn.onClick.AddListener(delegate ()
        {
            closeShopUI();
        });
    }

    /// <summary>
    /// Sets up the whole shop: coin label, ad reward, tab toggles, every panel with init(false),
    /// all four item lists, and the tab 0 description. The toggle and panel lists must not be
    /// empty.
    /// </summary>
    public void initShopFunc()
    {
        setCoinShow();

        int unlockLevel = PlayerData.GetUnlockLevel();
        // Clamps the level to the last config entry: with 10 entries an unlocked level of 12
        // becomes 9.
        if (unlockLevel >= GameCfgInst.Instance.m_levelCfgList.Count)
        {
            unlockLevel = GameCfgInst.Instance.m_levelCfgList.Count - 1;
        }
        // Reward = disc coin value × disc count × m_failAdsNumReward, and the int cast drops any
        // fraction; for example 5 × 20 × 2 gives 200.
        m_levelCoinNum = (int)(GameCfgInst.Instance.m_levelCfgList[unlockLevel].m_discCoinValue * GameCfgInst.Instance.m_levelCfgList[unlockLevel].m_discCount * GameCfgInst.m_failAdsNumReward);

        m_coinAdsShowText.text = m_levelCoinNum.ToString();

        for (int i = 0; i < m_shopToggleList.Count; i++)
        {
            // Only the first toggle starts selected, matching m_curShopPanel being the first
            // panel.
            if (i == 0)
            {
                m_shopToggleList[i].init(i, true);
            }
            else
            {
                m_shopToggleList[i].init(i, false);
            }
        }
        m_curShopToggle = m_shopToggleList[0];

        // Every panel is initialised with false here; only the current panel later receives
        // init(true) from the OnEnable timer.
        for (int i = 0; i < m_shopPanelList.Count; i++)
        {
            m_shopPanelList[i].init(false);
        }
        m_curShopPanel = m_shopPanelList[0];

        for (int i = 0; i < m_shopRoleItems.Count; i++)
        {
            m_shopRoleItems[i].init();
        }

        for (int i = 0; i < m_shopSceneItems.Count; i++)
        {
            m_shopSceneItems[i].init();
        }

        for (int i = 0; i < m_shopFoodItems.Count; i++)
        {
            m_shopFoodItems[i].init();
        }

        for (int i = 0; i < m_shopDiscItems.Count; i++)
        {
            m_shopDiscItems[i].init();
        }

        setDescribe(0);
    }

    /// <summary>
    /// Grants the reward as computed at the last initShopFunc call and refreshes the coin label.
    /// </summary>
    private void adsCompleted()
    {
        PlayerData.changeCoinCount(m_levelCoinNum);
        setCoinShow();
    }

    private void adsInCompleted()
    {
        UIMng.Instance.openMsgPanel(GameCfgInst.m_shopAdsCompleteEn, GameCfgInst.m_shopAdsCompleteCn);
    }

    // Watch AD Func
    private void watchAdFunc()
    {
        Ads.OpenIncentivizedVideoAds(adsCompleted, adsInCompleted);
    }

    /// <summary>
    /// Waits for the given number of seconds before deactivating the panel, so the closing
    /// animation can play.
    /// </summary>
    IEnumerator _closeShopUI(float time)
    {
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets att_showMain, resets every panel with init(false), plays the "ShopUIPanel-" animation,
    /// and deactivates the object one second later.
    /// </summary>
    private void closeShopUI()
    {
        UIMng.Instance.att_showMain = true;
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_shop_click);
        for (int i = 0; i < m_shopPanelList.Count; i++)
        {
            m_shopPanelList[i].init(false);
        }
        m_animator.Play("ShopUIPanel-", 0, 0.0f);
        StartCoroutine(_closeShopUI(1f));
    }

    public void setCoinShow()
    {
        int coin = PlayerData.getPlayerCoin();
        // Values above 1000 are shown in thousands, cut (not rounded) to one decimal place. For
        // example, 12345 becomes 12.3K and 2000 becomes 2K, with "." on every device.
        if (coin > 1000)
        {
            // The test is strictly greater than 1000, so 1000 itself shows as "1000", while 1001
            // gives "1.001" and is cut to "1.0K".
            float fCoin = coin / 1000f;
            string str = fCoin.ToString(System.Globalization.CultureInfo.InvariantCulture);
            int index = str.IndexOf(".");
            if (index < 0)
            {
                m_coinShowText.text = str + "K";
            }
            else
            {
                // index + 2 keeps the dot and exactly one digit after it.
                str = str.Substring(0, index + 2);
                m_coinShowText.text = str + "K";
            }
        }
        else
        {
            m_coinShowText.text = coin.ToString();
        }
    }

    /// <summary>
    /// Shows the tab's description from the _En and _Cn arrays at the same index, then writes a
    /// summary number for tabs 0 to 4; any other valid index sets only the description.
    /// </summary>
    public void setDescribe(int index)
    {
        m_DescribeLanText.setText(new List<string>(){ GameCfgInst.Instance.m_shopGoodsCfg.m_shopPanelDes_En[index], GameCfgInst.Instance.m_shopGoodsCfg.m_shopPanelDes_Cn[index] });
        switch (index)
        {
            // Shows the largest rebate: [5, 10, 20] gives "20%", and an empty list gives "0%".
            case 0:
                float maxRebate = 0;
                for (int i = 0; i < GameCfgInst.Instance.m_shopGoodsCfg.m_purchaseRebates.Count; i++)
                {
                    if (GameCfgInst.Instance.m_shopGoodsCfg.m_purchaseRebates[i] > maxRebate)
                    {
                        maxRebate = GameCfgInst.Instance.m_shopGoodsCfg.m_purchaseRebates[i];
                    }
                }
                m_DesNumText.text = maxRebate + "%";
                break;
            // Adds m_add_num for every role saved as e_own or e_used; a role is matched to its
            // config entry as i + 1.
            case 1:
                float addNum = 0;
                for (int i = 0; i < GameCfgInst.Instance.m_shopGoodsCfg.m_goodsRolePros.Count; i++)
                {
                    GameDeclare.ECharacterType characterType = (GameDeclare.ECharacterType)(i + 1);
                    GameDeclare.ESkipGoodsState state = PlayerData.GetCharacterState(characterType);
                    if (state == GameDeclare.ESkipGoodsState.e_own || state == GameDeclare.ESkipGoodsState.e_used)
                    {
                        addNum += GameCfgInst.Instance.m_shopGoodsCfg.m_goodsRolePros[i].m_add_num;
                    }
                }
                m_DesNumText.text = "+" + addNum;
                break;
            case 2:

                // Starts at 100, so two owned scenes adding 10 and 20 display "+130%".
                float sceneNum = 100;
                for (int i = 0; i < GameCfgInst.Instance.m_shopGoodsCfg.m_goodsScenePros.Count; i++)
                {
                    GameDeclare.ESkinType skinType = (GameDeclare.ESkinType)(i + 1);
                    GameDeclare.ESkipGoodsState state = PlayerData.GetSkinState(skinType);
                    if (state == GameDeclare.ESkipGoodsState.e_own || state == GameDeclare.ESkipGoodsState.e_used)
                    {
                        sceneNum += GameCfgInst.Instance.m_shopGoodsCfg.m_goodsScenePros[i].m_add_num;
                    }
                }
                m_DesNumText.text = "+" + sceneNum + "%";
                break;
            case 3:

                float foodNum = 0;
                for (int i = 0; i < GameCfgInst.Instance.m_shopGoodsCfg.m_goodsFoodPros.Count; i++)
                {
                    GameDeclare.EFoodGeneralAndBoss foodType = (GameDeclare.EFoodGeneralAndBoss)(i + 1);
                    GameDeclare.ESkipGoodsState state = PlayerData.getFoodState(foodType);
                    if (state == GameDeclare.ESkipGoodsState.e_own || state == GameDeclare.ESkipGoodsState.e_used)
                    {
                        foodNum += GameCfgInst.Instance.m_shopGoodsCfg.m_goodsFoodPros[i].m_add_num;
                    }
                }
                m_DesNumText.text = "+" + foodNum;
                break;
            case 4:
                float discNum = 0;
                for (int i = 0; i < GameCfgInst.Instance.m_shopGoodsCfg.m_goodsDiscPros.Count; i++)
                {
                    // Disc skins are matched with i directly, without the + 1 offset used by the
                    // other tabs.
                    EDiscSkin discSkin = (EDiscSkin)i;
                    GameDeclare.ESkipGoodsState state = PlayerData.getDiscState(discSkin);
                    if (state == GameDeclare.ESkipGoodsState.e_own || state == GameDeclare.ESkipGoodsState.e_used)
                    {
                        discNum += GameCfgInst.Instance.m_shopGoodsCfg.m_goodsDiscPros[i].m_add_num;
                    }
                }
                m_DesNumText.text = "+" + discNum;
                break;
        }
        
    }

    /// <summary>
    /// Re-initialises the items of the given tab so they reflect the current state; index 0 and
    /// unknown values do nothing.
    /// </summary>
    public void updataShopGoods(int index)
    {
        switch (index)
        {
            case 1:
                for (int i = 0; i < m_shopRoleItems.Count; i++)
                {
                    m_shopRoleItems[i].init();
                }
                break;
            case 2:
                for (int i = 0; i < m_shopSceneItems.Count; i++)
                {
                    m_shopSceneItems[i].init();
                }
                break;
            case 3:
                for (int i = 0; i < m_shopFoodItems.Count; i++)
                {
                    m_shopFoodItems[i].init();
                }
                break;
            case 4:
                for (int i = 0; i < m_shopDiscItems.Count; i++)
                {
                    m_shopDiscItems[i].init();
                }
                break;
        }
    }

    /// <summary>
    /// When the object is still active at destruction, sends one general analytics event plus one
    /// for the first active panel found in order 0 to 4. This needs at least five panels whenever
    /// the earlier panels are inactive.
    /// </summary>
    private void OnDestroy()
    {
        if (this.gameObject.activeSelf)
        {
            MyUmeng.AnalyticsEvent_Common("Event_Code_8");
            if (m_shopPanelList[0].gameObject.activeSelf)
            {
                MyUmeng.AnalyticsEvent_Common("Event_Code_17");
            }
            else if (m_shopPanelList[1].gameObject.activeSelf)
            {
                MyUmeng.AnalyticsEvent_Common("Event_Code_18");
            }
            else if (m_shopPanelList[2].gameObject.activeSelf)
            {
                MyUmeng.AnalyticsEvent_Common("Event_Code_19");
            }
            else if (m_shopPanelList[3].gameObject.activeSelf)
            {
                MyUmeng.AnalyticsEvent_Common("Event_Code_20");
            }
            else if (m_shopPanelList[4].gameObject.activeSelf)
            {
                MyUmeng.AnalyticsEvent_Common("Event_Code_21");
            }
        }
    }

    /// <summary>
    /// Set by the first Awake; the items and toggles reach the panel through it.
    /// </summary>
    public static ShopUIPanel Instance = null;
}

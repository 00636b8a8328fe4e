/*
 * Drives one level-skip shop entry: it shows the coin price, lets the player buy the skip, and
 * switches it between selected and not selected, saving both the choice and the starting level in
 * PlayerData. initSkipLevel loads the saved state and binds the button to buy, select or cancel.
 * Those handlers only flip the toggle; toggleValue then makes the state change and rebinds the
 * button for the next action. Entries can be chained, so an unbought tier hides its buy button
 * while the tier before it is still unbought.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopSkipLevelGoods : MonoBehaviour
{
    [SerializeField] GameDeclare.ESkipLevelType m_skipType;
    [SerializeField] Toggle m_toggle;
    [SerializeField] Button m_btn;
    [SerializeField] MultiLanText m_btnMultiLan;
    [SerializeField] GameObject m_canNotBuyObj;
    [SerializeField] GameObject m_lockObj;
    [SerializeField] Text m_coinCostText;
    /// <summary>
    /// Serialized, but initSkipLevel overwrites it from PlayerData.
    /// </summary>
    [SerializeField] GameDeclare.ESkipGoodsState m_goodsState;

    /// <summary>
    /// Coin price read in initSkipLevel, which buyFunc compares with the player's coins.
    /// </summary>
    int m_costValue;

    /// <summary>
    /// lastGoods is the preceding entry, or null for the first one; it only matters when this entry
    /// is not owned.
    /// </summary>
    public void initSkipLevel(ShopSkipLevelGoods lastGoods)
    {
        if(m_skipType == GameDeclare.ESkipLevelType.e_none)
        {
            Debug.LogError("m_skipType == ESkipLevelType.e_none");
            return;
        }

        // Unlike the skin and character lists, the cost and unlock lists are indexed by the enum
        // value directly, with no minus one.
        m_costValue = GameCfgInst.Instance.m_shopGoodsCfg.m_skipLevelCostList[(int)m_skipType];
        m_coinCostText.text = m_costValue.ToString();
        m_goodsState = PlayerData.GetSkipLevelType(m_skipType);
        switch (m_goodsState)
        {
            case GameDeclare.ESkipGoodsState.e_own:
                m_btnMultiLan.setText(getStateString(m_goodsState));
                m_lockObj.SetActive(false);
                m_canNotBuyObj.SetActive(false);
                m_btn.onClick.AddListener(() => { selectFunc(); });
                break;
            case GameDeclare.ESkipGoodsState.e_used:
                m_btnMultiLan.setText(getStateString(m_goodsState));
                m_lockObj.SetActive(false);
                m_canNotBuyObj.SetActive(false);
                m_btn.onClick.AddListener(() => { cancelSelectFunc(); });
                m_toggle.isOn = true;
                break;
            case GameDeclare.ESkipGoodsState.e_notOwn:
                // Below the configured unlock level, both the lock and can't-buy markers show;
                // whether the buy button is visible is decided separately below.
                if(PlayerData.GetUnlockLevel() >= GameCfgInst.Instance.m_shopGoodsCfg.m_skipLevelUnlockList[(int)m_skipType])
                {
                    m_lockObj.SetActive(false);
                    m_canNotBuyObj.SetActive(false);
                }
                else
                {
                    m_lockObj.SetActive(true);
                    m_canNotBuyObj.SetActive(true);
                }
                if(lastGoods != null)
                {
                    // Example: while the previous tier is e_notOwn this buy button is hidden; once
                    // that tier is e_own or e_used, it shows.
                    m_btn.gameObject.SetActive(lastGoods.getGoodsState() != GameDeclare.ESkipGoodsState.e_notOwn);
                }
                else
                {
                    m_btn.gameObject.SetActive(true);
                }
                m_btn.onClick.AddListener(() => { buyFunc(); });
                m_btnMultiLan.setText(getStateString(m_goodsState));
                break;
        }
    }
    public void setCanBuy()
    {
        m_btn.gameObject.SetActive(true);
    }
    public GameDeclare.ESkipGoodsState getGoodsState()
    {
        return m_goodsState;
    }
    /// <summary>
    /// Uses the toggle's isOn as input. Turning on moves e_notOwn or e_own to e_used, saves it and
    /// sets the current level. Turning off moves e_used to e_own and resets the current level to 0.
    /// </summary>
    public void toggleValue()
    {
        if (m_toggle.isOn)
        {
            switch (m_goodsState)
            {
                case GameDeclare.ESkipGoodsState.e_used:
                    break;
                case GameDeclare.ESkipGoodsState.e_notOwn:
                // e_notOwn shares this branch, so after buyFunc pays and turns the toggle on, the
                // entry goes straight to e_used.
                case GameDeclare.ESkipGoodsState.e_own:
                    m_goodsState = GameDeclare.ESkipGoodsState.e_used;
                    m_btnMultiLan.setText(getStateString(m_goodsState));
                    PlayerData.SetSkipLevelState(m_skipType, GameDeclare.ESkipGoodsState.e_used);
                    PlayerData.SetCurrentLevel(getLevelByType(m_skipType));
                    // Clears the handler added earlier, so the button carries only the action for
                    // its new state.
                    m_btn.onClick.RemoveAllListeners();
                    m_btn.onClick.AddListener(() => { cancelSelectFunc(); });
                    break;
            }

        }
        else
        {
            switch (m_goodsState)
            {
                case GameDeclare.ESkipGoodsState.e_notOwn:
                    break;
                case GameDeclare.ESkipGoodsState.e_own:
                    break;
                case GameDeclare.ESkipGoodsState.e_used:
                    m_goodsState = GameDeclare.ESkipGoodsState.e_own;
                    m_btnMultiLan.setText(getStateString(m_goodsState));
                    PlayerData.SetSkipLevelState(m_skipType, GameDeclare.ESkipGoodsState.e_own);
                    PlayerData.SetCurrentLevel(0);
                    m_btn.onClick.RemoveAllListeners();
                    m_btn.onClick.AddListener(() => { selectFunc(); });
                    break;
            }
        }
    }
    /// <summary>
    /// Gives the starting level stored when a skip is selected. Example: e_skip20 gives 20; any
    /// other type gives 0, the same value used when deselecting.
    /// </summary>
    private int getLevelByType(GameDeclare.ESkipLevelType type)
    {
        switch (type)
        {
            case GameDeclare.ESkipLevelType.e_skip10:
                return 10;
            case GameDeclare.ESkipLevelType.e_skip20:
                return 20;
            case GameDeclare.ESkipLevelType.e_skip30:
                return 30;
            case GameDeclare.ESkipLevelType.e_skip40:
                return 40;
        }

        return 0;
    }

    /// <summary>
    /// Nothing happens when coins fall short. With 100 coins and a price of 80, the code deducts 80
    /// and turns the toggle on, leaving toggleValue to record the state.
    /// </summary>
    private void buyFunc()
    {
        if(PlayerData.getPlayerCoin() >= m_costValue)
        {
            PlayerData.changeCoinCount(-m_costValue);
            selectFunc();
        }
    }
    private void cancelSelectFunc()
    {
        m_toggle.isOn = false;
    }
    private void selectFunc()
    {
        m_toggle.isOn = true;
    }
    /// <summary>
    /// Two-entry label, English then Chinese; an unknown state logs an error and returns null.
    /// </summary>
    List<string> getStateString(GameDeclare.ESkipGoodsState state)
    {
        List<string> ret = new List<string>();
        switch (state)
        {
            case GameDeclare.ESkipGoodsState.e_notOwn:
                ret = new List<string>()
                {
                    "Buy",
                    "购买"
                };
                break;
            case GameDeclare.ESkipGoodsState.e_own:
                ret = new List<string>()
                {
                    "Select",
                    "使用"
                };
                break;
            case GameDeclare.ESkipGoodsState.e_used:
                ret = new List<string>()
                {
                    "Cancel",
                    "取消"
                };
                break;
            default:
                Debug.LogError("type is wrong");
                return null;
        }
        return ret;
    }
}

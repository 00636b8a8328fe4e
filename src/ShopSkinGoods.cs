/*
 * Drives one shop entry that is either a character or a skin, and tracks whether it is not owned,
 * owned or in use. initSkinFunc works out the state from PlayerData and the player's unlock level,
 * and promotes a not-owned entry to owned once the configured level is reached. After that,
 * toggleValue moves the entry between owned and in use as the toggle changes, and writes each
 * change back to PlayerData. setGoodState and getStateString turn the state into lock and
 * selection markers and a button label, so every state change is followed by calls to both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopSkinGoods : MonoBehaviour
{
    [SerializeField] GameDeclare.ESkinType m_skinType;
    [SerializeField] GameDeclare.ECharacterType m_characterType;
    [SerializeField] GameObject m_lockObj;
    [SerializeField] GameObject m_selectObj;
    [SerializeField] MultiLanText m_btnText;
    [SerializeField] Toggle m_toggle;
    /// <summary>
    /// Cached state, and the only thing toggleValue consults, so initSkinFunc must set it first.
    /// </summary>
    GameDeclare.ESkipGoodsState m_goodsState;

    /// <summary>
    /// 初始化皮肤商品
    /// </summary>
    /// <param name="isUsedCharacter">是否为当前角色</param>
    /// <param name="isUseSkin">是否为当前皮肤</param>
    public void initSkinFunc(bool isUsedCharacter, bool isUseSkin)
    {
        // Either flag goes straight to the used state without consulting PlayerData or the unlock
        // level.
        if (isUsedCharacter || isUseSkin)
        {
            m_goodsState = GameDeclare.ESkipGoodsState.e_used;
            setGoodState(m_goodsState);
            m_btnText.setText(getStateString(m_goodsState));
            return;
        }

        // Stays 0 if neither branch below runs, so the label would then read Lv0.
        int unlockLv = 0;
        // The character path runs when the skin type is e_none, and the skin path when the
        // character type is e_none; with both set, neither runs and m_goodsState keeps its
        // previous value.
        if (m_skinType == GameDeclare.ESkinType.e_none)
        {
            unlockLv = unlockLevel(m_characterType);
            m_goodsState = PlayerData.GetCharacterState(m_characterType);
            if (m_goodsState == GameDeclare.ESkipGoodsState.e_notOwn)
            {
                // Unlocking here costs nothing: reaching the configured level alone makes the
                // entry owned, and the change is saved so later calls find it owned. Example:
                // unlock level 5 against a threshold of 5 passes.
                if (PlayerData.GetUnlockLevel() >= unlockLv)
                {
                    m_goodsState = GameDeclare.ESkipGoodsState.e_own;
                    PlayerData.SetCharacterState(m_characterType, m_goodsState);
                }
            }
        }
        else if (m_characterType == GameDeclare.ECharacterType.e_none)
        {
            unlockLv = unlockLevel(m_skinType);
            m_goodsState = PlayerData.GetSkinState(m_skinType);
            if (m_goodsState == GameDeclare.ESkipGoodsState.e_notOwn)
            {
                if (PlayerData.GetUnlockLevel() >= unlockLv)
                {
                    m_goodsState = GameDeclare.ESkipGoodsState.e_own;
                    PlayerData.SetSkinState(m_skinType, m_goodsState);
                }
            }
        }

        setGoodState(m_goodsState);
        // unlockLv only shows up in the e_notOwn label; the other labels ignore it.
        m_btnText.setText(getStateString(m_goodsState, unlockLv));

    }
    public GameDeclare.ECharacterType getCharacterType()
    {
        return m_characterType;
    }
    public GameDeclare.ESkinType getSkinType()
    {
        return m_skinType;
    }
    public void selectSelf()
    {
        m_toggle.isOn = true;
    }
    /// <summary>
    /// Reads the toggle's current isOn instead of taking a parameter. Turning on promotes e_own to
    /// e_used, turning off demotes e_used to e_own, and every other combination changes nothing.
    /// </summary>
    public void toggleValue()
    {
        if (m_toggle.isOn)
        {
            switch (m_goodsState)
            {
                case GameDeclare.ESkipGoodsState.e_notOwn:
                    break;
                case GameDeclare.ESkipGoodsState.e_own:
                    m_goodsState = GameDeclare.ESkipGoodsState.e_used;
                    // The two checks are independent, so the write goes to whichever of skin or
                    // character this entry represents.
                    if (m_skinType != GameDeclare.ESkinType.e_none)
                    {
                        PlayerData.SetSkinState(m_skinType, m_goodsState);
                        PlayerData.SetCurrentSkinType(m_skinType);
                    }
                    if (m_characterType != GameDeclare.ECharacterType.e_none)
                    {
                        PlayerData.SetCharacterState(m_characterType, m_goodsState);
                        PlayerData.SetCurrentCharacterType(m_characterType);
                    }
                    m_btnText.setText(getStateString(m_goodsState));
                    // Refreshes the in-battle look after the new current skin or character has
                    // been saved.
                    BattleLogic.Instance.updateSkin();
                    setGoodState(m_goodsState);

                    // Unity's Toggle ignores an assignment of the value it already holds, so this
                    // raises no further change event.
                    m_toggle.isOn = true;
                    break;
                case GameDeclare.ESkipGoodsState.e_used:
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
                    if (m_skinType != GameDeclare.ESkinType.e_none)
                    {
                        PlayerData.SetSkinState(m_skinType, m_goodsState);
                        PlayerData.SetCurrentSkinType(m_skinType);
                    }
                    if (m_characterType != GameDeclare.ECharacterType.e_none)
                    {
                        PlayerData.SetCharacterState(m_characterType, m_goodsState);
                        PlayerData.SetCurrentCharacterType(m_characterType);
                    }

                    m_btnText.setText(getStateString(m_goodsState));
                    setGoodState(m_goodsState);

                    m_toggle.isOn = false;
                    break;
            }
        }
    }
    /// <summary>
    /// Maps a skin to its unlock level from config. e_none and e_jingdu return -1, which passes the
    /// check for any player unlock level of -1 or more. Other types index the list with their enum
    /// value minus one, so a type with value 3 reads m_skinUnlockList[2].
    /// </summary>
    private int unlockLevel(GameDeclare.ESkinType skinType)
    {
        if(skinType == GameDeclare.ESkinType.e_none || skinType == GameDeclare.ESkinType.e_jingdu)
        {
            return -1;
        }
        int idx = (int)skinType - 1;
        return GameCfgInst.Instance.m_shopGoodsCfg.m_skinUnlockList[idx];
    }
    /// <summary>
    /// Same mapping for characters, with e_man as the level-free type and m_characterUnlockList as
    /// the source.
    /// </summary>
    private int unlockLevel(GameDeclare.ECharacterType cType)
    {
        if(cType == GameDeclare.ECharacterType.e_none || cType == GameDeclare.ECharacterType.e_man)
        {
            return -1;
        }
        int idx = (int)cType - 1;
        return GameCfgInst.Instance.m_shopGoodsCfg.m_characterUnlockList[idx];
    }
    /// <summary>
    /// The lock marker shows only for e_notOwn and the selection marker only for e_used.
    /// </summary>
    private void setGoodState(GameDeclare.ESkipGoodsState state)
    {
        switch (state)
        {
            case GameDeclare.ESkipGoodsState.e_notOwn:
                m_lockObj.SetActive(true);
                m_selectObj.SetActive(false);
                break;
            case GameDeclare.ESkipGoodsState.e_own:
                m_lockObj.SetActive(false);
                m_selectObj.SetActive(false);
                break;
            case GameDeclare.ESkipGoodsState.e_used:
                m_lockObj.SetActive(false);
                m_selectObj.SetActive(true);
                // Also turns the toggle on, so an entry found in use at init appears selected.
                m_toggle.isOn = true;
                break;
        }
    }

    /// <summary>
    /// Builds the button label as a two-entry list, English first and Chinese second, the same
    /// order TeachingStep passes to setText. Example: e_notOwn with unlockLevel 8 gives two copies
    /// of Lv8. An unknown state logs an error and returns null.
    /// </summary>
    List<string> getStateString(GameDeclare.ESkipGoodsState state, int unlockLevel = 0)
    {
        List<string> ret = new List<string>();
        switch (state)
        {
            case GameDeclare.ESkipGoodsState.e_notOwn:
                ret = new List<string>()
                {
                    "Lv" + unlockLevel,
                    "Lv" + unlockLevel
                };
                break;
            case GameDeclare.ESkipGoodsState.e_own:
                ret = new List<string>()
                {
                    "Own",
                    "拥有"
                };
                break;
            case GameDeclare.ESkipGoodsState.e_used:
                ret = new List<string>()
                {
                    "Used",
                    "使用中"
                };
                break;
            default:
                Debug.LogError("type is wrong");
                return null;
        }
        return ret;
    }
}

/*
 * Shop entry for one consumable item. initItemFunc loads its unlock state, stock and price; the
 * choose button and buyItem then change its selection and stock in PlayerData. Selection is held
 * in m_selected and mirrored by m_usedShowObj and by SetSelectionItem (1 or 0).
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemGoods : MonoBehaviour
{
	[SerializeField]
	GameDeclare.EItemType m_itemType = GameDeclare.EItemType.e_none;
	[SerializeField]
	GameObject m_usedShowObj;
	[SerializeField]
	GameObject m_lockObj;
	[SerializeField]
	Text m_currentCountText;
	[SerializeField]
	Text m_coinCostText;
	[SerializeField]
	Button m_chooseBtn;
	bool m_isLocked = false;
	bool m_selected = false;

	/// <summary>
	/// This field and m_coinCost are serialized, but initItemFunc overwrites both, from PlayerData
	/// and from the config.
	/// </summary>
	[SerializeField]
	int m_remainCount;
	[SerializeField]
	int m_coinCost;




	public void initItemFunc(bool isUsed)
	{
		if (m_itemType == GameDeclare.EItemType.e_none)
		{
			Debug.LogError("item type is none");
			return;
		}

		m_usedShowObj.SetActive(isUsed);


		m_chooseBtn.onClick.AddListener(()=> { toggleValue(); });

		int unlockLevel = GameCfgInst.Instance.m_shopGoodsCfg.m_itemUnlockLevelList[(int)m_itemType];
		if (PlayerData.GetUnlockLevel() >= unlockLevel)
		{
			m_isLocked = false;
			m_currentCountText.enabled = true;
			m_remainCount = PlayerData.GetItemCount(m_itemType);
			// A negative saved count stops init here, so selection state and price are left unset.
			if (m_remainCount < 0)
			{
				Debug.LogError("m_remainCount < 0");
				return;
			}
			m_currentCountText.text = m_remainCount.ToString();

			m_lockObj.SetActive(false);
		}
		else
		{
			m_isLocked = true;
			m_currentCountText.enabled = false;
			m_lockObj.SetActive(true);
		}
		// After the lock and stock checks, so toggleValue sees the saved values.
		setSelectState(isUsed);

		m_coinCost = GameCfgInst.Instance.m_shopGoodsCfg.m_itemCostList[(int)m_itemType];
		m_coinCostText.text = m_coinCost.ToString();
	}


	public GameDeclare.EItemType getItemType()
	{
		return m_itemType;
	}

	/// <summary>
	/// Stores the opposite of the wanted state so toggleValue flips it back: select = true gives
	/// m_selected = false, then toggleValue selects it. If toggleValue bails out, m_selected stays
	/// inverted.
	/// </summary>
	void setSelectState(bool select)
	{
		m_selected = !select;
		toggleValue();
	}

    void toggleValue()
    {
        // Locked or out-of-stock items ignore selection changes.
        if (m_isLocked || m_remainCount <= 0)
        {
			return;
        }
        
        bool isSelected = !m_selected;
        if (isSelected)
        {
			PlayerData.SetSelectionItem(this.m_itemType, 1);
			m_usedShowObj.SetActive(true);
			m_selected = true;
        }
        else
        {
			PlayerData.SetSelectionItem(this.m_itemType, 0);
			m_usedShowObj.SetActive(false);
			m_selected = false;
		}
    }

	public void buyItem()
	{
		if (m_isLocked)
		{
			return;
        }
        
		if (PlayerData.getPlayerCoin() >= m_coinCost)
		{
			PlayerData.changeCoinCount(-m_coinCost);
			PlayerData.SetSelectionItem(this.m_itemType, 1);
			m_usedShowObj.SetActive(true);
			m_remainCount++;
			m_currentCountText.text = m_remainCount.ToString();

			PlayerData.SetItemCount(this.m_itemType, m_remainCount);
			PlayerData.SetSelectionItem(this.m_itemType, 1);

			// Stock is now at least 1, so toggleValue passes its guard and the item ends up
			// selected.
			setSelectState(true);
		}
	}

	
}

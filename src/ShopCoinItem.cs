/*
 * Shows one coin pack in the shop and starts its purchase. In Start it reads the price, the coin
 * count and the discount from the shop config arrays at m_index, fills the labels in both
 * languages and wires the buy button. m_index must be valid for all three arrays and is also
 * passed as the product index to PurchasingFunc.BuyProduct.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinItem : MonoBehaviour
{
	public int m_index;
	public Text m_priceText;
	public MultiLanText m_rebateLanText;
	public MultiLanText m_coinLanText;
	public Button m_buyBtn;
	private float m_price;
	private int m_coin;

	private void Start()
	{
		this.m_price = GameCfgInst.Instance.m_shopGoodsCfg.m_purchasePrices[this.m_index];
		this.m_coin = GameCfgInst.Instance.m_shopGoodsCfg.m_purchaseCoins[this.m_index];
		// Uses the default float format, e.g. 0.99 gives "$ 0.99".
		this.m_priceText.text = "$ " + this.m_price;
		this.m_rebateLanText.setText(new List<string>
		{
			"Discount " + GameCfgInst.Instance.m_shopGoodsCfg.m_purchaseRebates[this.m_index] + "%",
			"折扣 " + GameCfgInst.Instance.m_shopGoodsCfg.m_purchaseRebates[this.m_index] + "%"
		});
		this.m_coinLanText.setText(new List<string>
		{
			this.m_coin + " coin",
			this.m_coin + " 金币"
		});
		this.m_buyBtn.onClick.AddListener(delegate
		{
			this.buyBtnOnClick();
		});
	}

	private void buyBtnOnClick()
	{
		Debug.Log("点击了购买金币！售价: " + this.m_price + "  可获得金币: " + this.m_coin);
		PurchasingFunc.BuyProduct(this.m_index);
	}
}

/*
 * Shop entry for a disc skin, built on ShopGoodsItem, with m_index cast to EDiscSkin. init reads
 * the saved skin state, and the item that _setState reports becomes ShopUIPanel's current disc
 * item. Ad-priced skins need one rewarded video per buy call until the watch count reaches the
 * price; other skins are granted at once, and coin-priced ones also cost coins and refresh every
 * disc item. use swaps the used state from the current item to this one.
 */
using GameCfg;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopDiscItem : ShopGoodsItem
{
	public override void init()
	{
		// Loads the config and disables the used button's Button component only the first time;
		// the state refresh below runs on every call.
		if (!this.m_is_init)
		{
			this._init(GameCfgInst.Instance.m_shopGoodsCfg.m_goodsDiscPros);
			this.m_usedBtn.enabled = false;
		}
		EDiscSkin discSkin = (EDiscSkin)this.m_index;
		GameDeclare.ESkipGoodsState discState = PlayerData.getDiscState(discSkin);
		if (this._setState(discState))
		{
			ShopUIPanel.Instance.att_curShopDiscItem = this;
		}
	}

	private void adsCompleted()
	{
		int watchedNum = PlayerData.AddWatchAdsNum(this.m_p.m_name_en);
		// m_price counts videos here; e.g. price 3 with 2 views shows "X1", and the third view
		// gives 0 and completes the purchase.
		int remain = this.m_price - watchedNum;
		if (remain < 0)
		{
			remain = 0;
		}
		// Moves the price label to x = 27 while it shows the remaining count.
		this.m_priceText.transform.localPosition = new Vector3(27f, 0f, 0f);
		this.m_priceText.setText(new List<string>
		{
			"X" + remain,
			"X" + remain
		});
		if (remain <= 0)
		{
			base.buy();
			EDiscSkin discSkin = (EDiscSkin)this.m_index;
			PlayerData.setDiscState(discSkin, GameDeclare.ESkipGoodsState.e_own);
			if (this.m_access_type == EnumGoodsAccess.e_ga_coin)
			{
				PlayerData.changeCoinCount(-this.m_price);
				ShopUIPanel.Instance.setCoinShow();
				// Re-runs init on every disc item so each one re-reads its saved state.
				for (int i = 0; i < ShopUIPanel.Instance.att_shopDiscItems.Count; i++)
				{
					ShopUIPanel.Instance.att_shopDiscItems[i].init();
				}
			}
			ShopUIPanel.Instance.setDescribe(4);
		}
	}

	private void adsInCompleted()
	{
		UIMng.Instance.openMsgPanel(GameCfgInst.m_goodsAdsCompleteEn, GameCfgInst.m_goodsAdsCompleteCn);
	}

	public override void buy()
	{
		// Only ad-priced skins go through a video; every other access type takes the direct
		// branch.
		if (this.m_access_type == EnumGoodsAccess.e_ga_ads)
		{
			Ads.OpenIncentivizedVideoAds(this.adsCompleted, this.adsInCompleted);
		}
		else
		{
			base.buy();
			EDiscSkin discSkin = (EDiscSkin)this.m_index;
			PlayerData.setDiscState(discSkin, GameDeclare.ESkipGoodsState.e_own);
			if (this.m_access_type == EnumGoodsAccess.e_ga_coin)
			{
				PlayerData.changeCoinCount(-this.m_price);
				ShopUIPanel.Instance.setCoinShow();
				for (int i = 0; i < ShopUIPanel.Instance.att_shopDiscItems.Count; i++)
				{
					ShopUIPanel.Instance.att_shopDiscItems[i].init();
				}
			}
			ShopUIPanel.Instance.setDescribe(4);
		}
	}

	public override void use()
	{
		base.use();
		EDiscSkin discSkin = (EDiscSkin)this.m_index;
		PlayerData.setDiscState(discSkin, GameDeclare.ESkipGoodsState.e_used);
		// Needs att_curShopDiscItem set, which happens only when init's _setState returns true for
		// some item.
		EDiscSkin oldDiscSkin = (EDiscSkin)ShopUIPanel.Instance.att_curShopDiscItem.m_index;
		PlayerData.setDiscState(oldDiscSkin, GameDeclare.ESkipGoodsState.e_own);
		ShopUIPanel.Instance.att_curShopDiscItem.m_useBtn.gameObject.SetActive(true);
		ShopUIPanel.Instance.att_curShopDiscItem.m_usedBtn.gameObject.SetActive(false);
		ShopUIPanel.Instance.att_curShopDiscItem = this;
		// Saves the chosen skin as the player's current disc.
		PlayerData.setCurDiscSkin(discSkin);
	}
}

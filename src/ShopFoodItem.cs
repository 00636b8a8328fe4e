/*
 * Shop entry for a food, built on ShopGoodsItem, with the food enum value equal to m_index + 1.
 * buy follows the same flow as the disc items: ad-priced foods count completed videos against the
 * price, and others are granted at once, with coin-priced ones charged. Unlike discs, no single
 * current item is tracked: use marks only this food as used and leaves the others unchanged. used
 * returns a food to owned.
 */
using GameCfg;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopFoodItem : ShopGoodsItem
{
	public override void init()
	{
		if (!this.m_is_init)
		{
			this._init(GameCfgInst.Instance.m_shopGoodsCfg.m_goodsFoodPros);
			// Only the first init sets this; unlike the disc items, the used button stays enabled.
			this.m_usedBtn.enabled = true;
		}
		// Index 0 maps to enum value 1, index 1 to 2, and so on; this mapping repeats in every
		// method below.
		GameDeclare.EFoodGeneralAndBoss foodType = (GameDeclare.EFoodGeneralAndBoss)(this.m_index + 1);
		GameDeclare.ESkipGoodsState foodState = PlayerData.getFoodState(foodType);
		// The result of _setState is not used, so food items never register as a current item.
		this._setState(foodState);
	}

	private void adsCompleted()
	{
		int watchedNum = PlayerData.AddWatchAdsNum(this.m_p.m_name_en);
		// E.g. price 2 with 1 completed view shows "X1"; the next view gives 0 and grants the
		// food.
		int remain = this.m_price - watchedNum;
		if (remain < 0)
		{
			remain = 0;
		}
		this.m_priceText.transform.localPosition = new Vector3(27f, 0f, 0f);
		this.m_priceText.setText(new List<string>
		{
			"X" + remain,
			"X" + remain
		});
		if (remain <= 0)
		{
			base.buy();
			GameDeclare.EFoodGeneralAndBoss foodType = (GameDeclare.EFoodGeneralAndBoss)(this.m_index + 1);
			PlayerData.setFoodState(foodType, GameDeclare.ESkipGoodsState.e_own);
			if (this.m_access_type == EnumGoodsAccess.e_ga_coin)
			{
				PlayerData.changeCoinCount(-this.m_price);
				ShopUIPanel.Instance.setCoinShow();
				// Re-runs init on every food item so each one re-reads its saved state.
				for (int i = 0; i < ShopUIPanel.Instance.att_shopFoodItems.Count; i++)
				{
					ShopUIPanel.Instance.att_shopFoodItems[i].init();
				}
			}
			ShopUIPanel.Instance.setDescribe(3);
		}
	}

	private void adsInCompleted()
	{
		UIMng.Instance.openMsgPanel(GameCfgInst.m_goodsAdsCompleteEn, GameCfgInst.m_goodsAdsCompleteCn);
	}

	public override void buy()
	{
		// Only ad-priced foods go through a video; every other access type takes the direct
		// branch.
		if (this.m_access_type == EnumGoodsAccess.e_ga_ads)
		{
			Ads.OpenIncentivizedVideoAds(this.adsCompleted, this.adsInCompleted);
		}
		else
		{
			base.buy();
			GameDeclare.EFoodGeneralAndBoss foodType = (GameDeclare.EFoodGeneralAndBoss)(this.m_index + 1);
			PlayerData.setFoodState(foodType, GameDeclare.ESkipGoodsState.e_own);
			if (this.m_access_type == EnumGoodsAccess.e_ga_coin)
			{
				PlayerData.changeCoinCount(-this.m_price);
				ShopUIPanel.Instance.setCoinShow();
				for (int i = 0; i < ShopUIPanel.Instance.att_shopFoodItems.Count; i++)
				{
					ShopUIPanel.Instance.att_shopFoodItems[i].init();
				}
			}
			ShopUIPanel.Instance.setDescribe(3);
		}
	}

	public override void use()
	{
		base.use();
		GameDeclare.EFoodGeneralAndBoss foodType = (GameDeclare.EFoodGeneralAndBoss)(this.m_index + 1);
		// Other foods keep their state, so several can be in use at once.
		PlayerData.setFoodState(foodType, GameDeclare.ESkipGoodsState.e_used);
	}

	/// <summary>
	/// Foods with access type e_ga_default cannot be switched from used back to owned.
	/// </summary>
	public override void used()
	{
		if (this.m_access_type == EnumGoodsAccess.e_ga_default)
		{
			return;
		}
		base.used();
		GameDeclare.EFoodGeneralAndBoss foodType = (GameDeclare.EFoodGeneralAndBoss)(this.m_index + 1);
		PlayerData.setFoodState(foodType, GameDeclare.ESkipGoodsState.e_own);
	}
}

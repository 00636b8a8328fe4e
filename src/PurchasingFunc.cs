/*
 * Buys coin pack index from the app store; a paid answer adds that pack's coins, refreshes the
 * shop's coin display and reports the sale twice.
 */
using UnityEngine;

/// <summary>
/// 内购：向商店购买金币包，付款成功才加金币并统计。
/// </summary>
public static class PurchasingFunc
{
    public static void BuyProduct(int index)
    {
        GameCfg.ShopGoodsCfg v_cfg = GameCfgInst.Instance.m_shopGoodsCfg;
        AppStore.Purchase("coin_pack_" + index, paid =>
        {
            // An unpaid answer only logs; no coins or analytics.
            if (!paid)
            {
                Debug.Log("购买失败: " + index);
                return;
            }

            PlayerData.changeCoinCount(v_cfg.m_purchaseCoins[index]);
            ShopUIPanel.Instance.setCoinShow();
            MyUmeng.AnalyticsPay(v_cfg.m_purchasePrices[index], v_cfg.m_purchaseCoins[index]);
            MyAdjust.AnalyticsPay("coin_pack_" + index, v_cfg.m_purchasePrices[index], "USD");
        });
    }
}

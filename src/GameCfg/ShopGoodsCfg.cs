using System.Collections.Generic;

namespace GameCfg
{
    // Shop and level-up config
    public class ShopGoodsCfg
    {
        // Goods: roles, scenes and foods at enum value - 1, disc skins at the enum value
        public List<GoodsProperty> m_goodsRolePros;
        public List<GoodsProperty> m_goodsScenePros;
        public List<GoodsProperty> m_goodsFoodPros;
        public List<GoodsProperty> m_goodsDiscPros;

        // Coin packs: price (USD), coins, discount %
        public List<float> m_purchasePrices;
        public List<int> m_purchaseCoins;
        public List<int> m_purchaseRebates;

        // Text of each shop tab
        public List<string> m_shopPanelDes_En;
        public List<string> m_shopPanelDes_Cn;

        // Items, at the enum value (slot 0 is e_none)
        public List<int> m_itemUnlockLevelList;
        public List<int> m_itemCostList;
        public List<float> m_itemEffectTimeList;

        // Unlock levels of scenes and roles, at enum value - 1
        public List<int> m_skinUnlockList;
        public List<int> m_characterUnlockList;

        // Level skips, at the enum value (slot 0 is e_none)
        public List<int> m_skipLevelCostList;
        public List<int> m_skipLevelUnlockList;

        // Upgrade costs, at the current level
        public List<int> m_blockUpgradeCostList;
        public List<int> m_skillUpgradeCostList;
    }
}

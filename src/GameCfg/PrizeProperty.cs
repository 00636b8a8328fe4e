namespace GameCfg
{
    /// <summary>
    /// 奖励对象内容
    /// </summary>
    public class PrizeProperty
    {
        // 奖励类型
        public EnumPrizeType m_type;

        // 奖励个数
        public int m_num;

        // 获得概率
        public int m_rate;

        // 物品类型
        public GameDeclare.EItemType m_item_type;

        /// <summary>
        /// Food kind of the reward, kept next to the item type in each entry.
        /// </summary>
        public GameDeclare.EFoodGeneralAndBoss m_food_type;
    }
}

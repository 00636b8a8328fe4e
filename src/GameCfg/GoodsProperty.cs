/*
 * Holds the data of one goods item: names and descriptions in English and Chinese, an extra
 * description text, an amount added, an access type and a count.
 */
using UnityEngine;
 
namespace GameCfg
{
    // 道具属性
    public class GoodsProperty
    {
        public string m_name_en;    // 英文
        public string m_name_cn;    // 中文

        public string m_des_en;
        public string m_des_cn;

        public string m_excessDes_en;            //多余钻石兑换金币添加的
        public string m_excessDes_cn;            //多余钻石兑换金币添加的

        public float m_add_num;   // 增加道具的数量
        public EnumGoodsAccess m_accessType;            //访问方式
        public int m_num;                                //数量
    }
}

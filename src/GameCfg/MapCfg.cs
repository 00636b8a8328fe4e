/*
 * Plain config types for maps, levels, items, blocks, battle and skills, filled elsewhere and read
 * by game code. LevelCfg turns its colour weight dictionaries into lists of colours that may
 * appear, and getDiscColor gives the candidate colours for a disc, optionally without one of them.
 * SkillCfg finds a SkillItemCfg by skill colour and then a SkillProperty by grade.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCfg
{
    public class MapCfg
    {
        /// <summary>
        /// Grid width and height in cells; the defaults give getGridCount 5 × 5 = 25.
        /// </summary>
        public int m_wc = 5;
        public int m_hc = 5;

        public int getGridCount()
        {
            return  m_wc * m_hc;
        }
    }

    // 关卡
    public class LevelCfg
    {
        public GameDeclare.ELevelType m_type;
        public GameDeclare.ELevelSubType m_subType;

        // 食物
        public float m_discMoveSpeed;          // 速度
        public float m_discHp;                    // 血量
        public int m_discCount;                // 总个数
        public int m_discPassCount;             // 可以穿过去的个数
        public float m_discGenIntervalTime;     // 间隔时间
        /// <summary>
        /// Weight per colour; in getDiscColor a value of exactly 100 for e_while or e_change picks
        /// a special case, and other colours count when above 0.
        /// </summary>
        public Dictionary<GameDeclare.EDiscAndBlockColor, int> m_discRateDict = new Dictionary<GameDeclare.EDiscAndBlockColor, int>();
        public int m_discCoinValue = 5;
        public float m_discInitTime = 1.8f;

        // 充能板
        public Dictionary<GameDeclare.EDiscAndBlockColor, int> m_blockRateDict = new Dictionary<GameDeclare.EDiscAndBlockColor, int>();

        // 当前关卡能出现的充能板种类
        public List<GameDeclare.EDiscAndBlockColor> getCurrentBlockColor()
        {
            if (m_blockRateDict == null)
            {
                Debug.LogError("m_blockRateDict == null");
                return null;
            }

            List<GameDeclare.EDiscAndBlockColor> v_retList = new List<GameDeclare.EDiscAndBlockColor>();
            // Every key is returned, even a colour whose weight is 0.
            foreach (var v_data in m_blockRateDict.Keys)
            {
                v_retList.Add(v_data);
            }

            return v_retList;
        }

        /// <summary>
        /// Both e_while and e_change must be keys in m_discRateDict, because the indexer below
        /// throws KeyNotFoundException for a missing key.
        /// </summary>
        public List<GameDeclare.EDiscAndBlockColor> getDiscColor(GameDeclare.EDiscAndBlockColor exColor = GameDeclare.EDiscAndBlockColor.e_none)
        {
            List<GameDeclare.EDiscAndBlockColor> v_retList = new List<GameDeclare.EDiscAndBlockColor>();

            // A white-only level gives just white, and exColor is ignored.
            if (m_discRateDict[GameDeclare.EDiscAndBlockColor.e_while] == 100)
            {
                v_retList.Add(GameDeclare.EDiscAndBlockColor.e_while);
            }
            else if (m_discRateDict[GameDeclare.EDiscAndBlockColor.e_change] == 100)
            {
                // When e_change is 100 the five fixed colours are offered; exColor e_red leaves
                // blue, yellow, green and puiple.
                v_retList.Add(GameDeclare.EDiscAndBlockColor.e_red);
                v_retList.Add(GameDeclare.EDiscAndBlockColor.e_blue);
                v_retList.Add(GameDeclare.EDiscAndBlockColor.e_yellow);
                v_retList.Add(GameDeclare.EDiscAndBlockColor.e_green);
                v_retList.Add(GameDeclare.EDiscAndBlockColor.e_puiple);

                if (exColor != GameDeclare.EDiscAndBlockColor.e_none)
                {
                    v_retList.Remove(exColor);
                }
            }
            else
            {
                // Example: {e_red: 30, e_blue: 70, e_while: 0, e_change: 0} with exColor e_blue
                // gives [e_red]; the order follows the dictionary's enumeration.
                foreach (var v_data in m_discRateDict)
                {
                    if (v_data.Key != GameDeclare.EDiscAndBlockColor.e_none
                        && v_data.Key != GameDeclare.EDiscAndBlockColor.e_while
                        && v_data.Key != GameDeclare.EDiscAndBlockColor.e_change
                        && v_data.Value > 0)
                    {
                        v_retList.Add(v_data.Key);
                    }
                }

                if (exColor != GameDeclare.EDiscAndBlockColor.e_none)
                {
                    // Remove does nothing when exColor is not in the list, and the list ends empty
                    // when exColor was the only candidate.
                    v_retList.Remove(exColor);
                }
            }

            

            return v_retList;
        }
    }

    public class ItemCfg
    {
        public float m_qingjiuTime;
        public float m_yinghuazhadanTime;
        public float m_huashanTime;
        public float m_dansehuliTime;
        public float m_shaungseyuTime;
        public float m_tiangouTime;
        public int m_maxShowItemCount;
    }

    public class BlockCfg
    {
        public float m_moveTime;
        public float m_comboMatchTime;
        public float m_comboTextShowTime;
        public float m_matchFailedShowTime;
        public float m_flushColorBlockTextShowTime;
        public float m_ctrlMatchTipsCDTime;
        public float m_matchFailedDelayTime;
    }

    public class BattleCfg
    {
        public float m_bulletSpeed;
        public float m_bulletMaxLiveTime;
        public float m_attackNoMatch = 0.5f;

        public float m_bulletDmgCoefficientA = 1;
        public float m_bulletDmgCoefficientB = 1;
    }

    // 技能属性
    public class SkillProperty
    {
        public float m_durationTime;    // 持续时间
        public float m_range;           // 影响范围
        public int m_rate; // 触发概率
        public float m_resultNum;        // 具体的减速比例
    }

    // 技能项
    public class SkillItemCfg
    {
        public GameDeclare.ESkillColorType m_skillType;
        public int m_skillMaxIndex;
        public Dictionary<int, SkillProperty> m_skillPropertyDict = new Dictionary<int, SkillProperty>();

        public int getGradeRateFunc(int grade)
        {
            // The indexer throws for an unknown grade, while getGradePropert logs and returns
            // null.
            return m_skillPropertyDict[grade].m_rate;
        }

        public SkillProperty getGradePropert(int grade)
        {
            if(!m_skillPropertyDict.ContainsKey(grade))
            {
                Debug.LogError("!m_skillPropertyDict.ContainsKey(grade): " + grade);
                return null;
            }

            return m_skillPropertyDict[grade];
        }
    }

    // 技能配置
    public class SkillCfg
    {
        public Dictionary<GameDeclare.ESkillColorType, SkillItemCfg> m_skillDic = new Dictionary<GameDeclare.ESkillColorType, SkillItemCfg>();

        // 读取技能配置中不同颜色技能的概率
        public int getGradeRate(GameDeclare.ESkillColorType skillType, int grade)
        {
            if (!m_skillDic.ContainsKey(skillType))
            {
                // An unknown skill type gets rate 0 instead of an exception.
                return 0;
            }

            return m_skillDic[skillType].getGradeRateFunc(grade);
        }

        public SkillProperty getProperty(GameDeclare.ESkillColorType skillType, int grade)
        {
            if (!m_skillDic.ContainsKey(skillType))
            {
                return null;
            }

            return m_skillDic[skillType].getGradePropert(grade);
        }

        public int getMaxLevelByType(GameDeclare.ESkillColorType skillType)
        {
            // No ContainsKey check here, so an unknown skill type throws KeyNotFoundException.
            return m_skillDic[skillType].m_skillMaxIndex;
        }
    }

    // 暴风格子移动的时候，不同升级伤害的多少以及缩放比例
    public class BlockLevelDmgCfg
    {
        public List<int> m_dmgLevelList = new List<int>();

        public int m_maxBlockLevel = 10;

        public List<float> m_scalingList = new List<float>();
    }
}

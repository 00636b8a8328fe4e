/*
 * Holds one sign-in reward entry: its id and state, a coin amount, item counts by item type,
 * character and skin lists, and Chinese and English text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCfg
{
    public class SignInProperty
    {
        public int m_id;
        public EnumSignState m_state;
        public int m_coin;
        public Dictionary<GameDeclare.EItemType, int> m_items = new Dictionary<GameDeclare.EItemType, int>();
        public List<GameDeclare.ECharacterType> m_characteres = new List<GameDeclare.ECharacterType>();
        public List<GameDeclare.ESkinType> m_scenes = new List<GameDeclare.ESkinType>();

        public string m_cn_des;
        public string m_en_des;
    }
}

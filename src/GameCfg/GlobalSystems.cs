using UnityEngine;

//转盘皮肤类型
public enum EDiscSkin
{
    e_default = 0,
    e_square = 1,
    e_octagon = 2,
}
//游戏结束类型
public enum EGameEndType
{
    /// <summary>
    /// There is no member for 0, so default(EGameEndType) matches none of these.
    /// </summary>
    e_victory_noads = 1,
    e_victory_ads = 2,
    e_victory_over = 3,
    e_fail = 4,
}
//横幅广告位置
public enum EnumBannerPos
{
    e_top = 0,
    e_bottom = 1,
}
//激励广告状态
public enum IncentivizedAdState
{
    e_none = 0,
    e_complete = 1,
    e_incomplete = 2,
}

namespace GameCfg
{
    //商品获取途径
    public enum EnumGoodsAccess
    {
        e_ga_default = 0,
        e_ga_coin = 1,
        e_ga_ads = 2,
        e_ga_level = 3,
        e_ga_signin = 4,
        e_ga_luck = 5,
    }
    //奖励类型
    public enum EnumPrizeType
    {
        e_pt_coin = 0,
        e_pt_food = 1,
        e_pt_prop = 2,
    }
    //签到状态
    public enum EnumSignState
    {
        e_Ess_Lock = 0,
        e_Ess_Geted = 1,
        e_Ess_Get = 2,
    }
}

namespace GameDeclare
{
    //炸弹体类型 
    public enum EDiscType
    {
        e_none = 0,
        e_general,//普通炸弹
        e_boss//boss炸弹
    }
    //关卡类型
    public enum ELevelType
    {
        e_none = 0,
        e_general_level,//普通关卡
        e_boss_level,//boss关卡
    }
    //关卡细分类型
    public enum ELevelSubType
    {
        e_none = 0,
        e_noCol,//无碰撞关卡
        e_haveCol//有碰撞关卡
    }
    //排类型
    public enum EBlockState
    {
        e_none = 0,//无意义
        e_move,//可移动状态
        e_static,//静止状态
        e_match//匹配状态
    }
    //子弹体颜色类型
    public enum EDiscAndBlockColor
    {
        e_none = 0,
        /// <summary>
        /// Red through purple are 1 to 5, the same values as the five skills in ESkillColorType, so
        /// the two orders must stay in step.
        /// </summary>
        e_red,
        e_blue,
        e_yellow,
        e_green,
        e_puiple,
        e_while,//白色不参与随机
        e_change//颜色需要随机 节能待选颜色
    }
    //技能颜色类型
    public enum ESkillColorType
    {
        e_none = 0,
        e_redFlameSkill,//红色火焰技能
        e_blueFreezeSkill,//蓝色冰冻技能
        e_yellowLightingSkill,//黄色雷电技能
        e_greenToxicosisSkill,//绿色毒素技能
        e_puipleDizzySkill//紫色眩晕技能
    }
    //发射托体状态
    public enum EDiscState
    {
        e_none = 0,
        e_raw,//生的
        e_cooked//熟的
    }
    //转盘转动类型
    public enum EDiscRollDir
    {
        e_none = 0,
        /// <summary>
        /// The values run against declaration order: clockwise is 2 and counter-clockwise is 1, so
        /// anything that stores or casts the number must use these values rather than member
        /// position.
        /// </summary>
        e_cw = 2,//顺时针
        e_ccw = 1,//逆时针
    }



    //道具类型
    public enum EItemType
    {
        e_none = 0,
        e_qingjiu = 1,	//清椒道具
        e_yinghuazhadan = 2,		//樱花炸弹
        e_huashan = 3,		//花伞
        e_dansehuli = 4,//单色糊狸
        e_shaungseyu = 5,//双色鱼
        e_tiangouheitong = 6,//舔狗	
    }
    //角色类型
    public enum ECharacterType
    {
        e_none = 0,
        e_man,		//男角色
        e_glassesMan,//眼镜男
        e_woman,		//女角色
        e_child,		//小孩角色
        e_magician,	//魔术师角色
        e_brawler,	//拳击手角色
        e_dog,	//狗角色
        e_ultraman	//奥特曼角色
    }
    //鱼类型
    public enum EFoodType
    {
        e_none = 0,
        e_general = 1,
        e_boss = 2,
    }
    //鱼种类型
    public enum EFoodGeneralAndBoss
    {
        /// <summary>
        /// With none at -1, the first kind, e_sanwenyu, gets 0 and the rest count up from there.
        /// </summary>
        e_none = -1,
        e_sanwenyu,//三文鱼
        e_xia,//虾
        e_yinghua,//樱花
        e_bangguo,//绑锅
        e_xiezai,//螃蟹
        e_mian,//面
        e_huanggua,//黄瓜
        e_bazhuayu,//八爪鱼	
        e_dazhaxie,//大闸蟹
        e_jinqiangyu,//金枪鱼
        e_longxia,//龙虾
    }
    //皮肤类型
    public enum ESkinType
    {
        e_none = 0,
        e_jingdu,//京都
        e_niaoju,//鸟居
        e_qiao,//桥
        e_xue,//雪
        e_wenquanwu,//温泉屋
        e_tianshouge,//天守阁
        e_qianchaosi,//浅草寺
        e_fushisan,//富士山
    }
    //跳关卡类型	
    public enum ESkipLevelType
    {
        e_none = 0,
        e_skip10,
        e_skip20,
        e_skip30,
        e_skip40,
    }
    //跳关卡购买道具状态
    public enum ESkipGoodsState
    {
        e_none = 0,
        e_used,
        e_own,
        e_notOwn
    }
    //音效状态
    public enum ESoundState
    {
        /// <summary>
        /// Open is 0, so an unset value reads as sound on.
        /// </summary>
        e_open = 0,//打开
        e_close,//关闭
    }
    public enum EAudioClip
    {
        e_button = 0,//按钮点击
        e_menu_close,//菜单关闭
        e_menu_return,//菜单返回
        e_skill_electricShock,//电击技能
        e_skill_posison,//毒素技能
        e_by_success,//过关
        e_skill_fire,//火焰技能
        e_skill_slowdown,//冰冻技能
        /// <summary>
        /// Pinned at 8 to carry on from e_skill_slowdown (7). Combo n is e_combo_01 + (n - 1), e.g.
        /// combo 3 is 10 and combo 15 is 22. A clip inserted above this line would also take 8 and
        /// duplicate a value.
        /// </summary>
        e_combo_01 = 8,//连击1-15
        e_combo_02,
        e_combo_03,
        e_combo_04,
        e_combo_05,
        e_combo_06,
        e_combo_07,
        e_combo_08,
        e_combo_09,
        e_combo_10,
        e_combo_11,
        e_combo_12,
        e_combo_13,
        e_combo_14,
        e_combo_15,
        /// <summary>
        /// Pinned at 23 to follow e_combo_15 (22). It and e_anger = 24 keep the later clips at
        /// fixed numbers.
        /// </summary>
        e_attack_general = 23,//普通攻击
        e_anger = 24,//生气
        e_fall,//下落
        e_skill_dizziness,//眩晕技能
        e_gameover,
        e_gamewin,
        e_game_bgm,//游戏背景音乐
        e_mainui_bgn,//主界面音乐
        e_fever,//热爆
        e_anger_famale,//女生生气
        e_sign_to_get,//签到
        e_sign_get,//领取签到奖励
        e_onhook_get,//获取离线收益
        e_luck_action,//转盘启动
        e_luck_stop,//转盘停止
        e_buy,//购买
        e_shop_click,//打开商店
        e_open_door,//开门
        e_close_door,//关门
        e_uplv,//人物升级
        e_equip,//装备
        e_set,//设置
        e_jiuping,//酒瓶
        e_yinghua,//樱花爆炸
        e_huli,//糊狸
        e_shanzi,//伞子类
        e_shuangseyu,//双色鱼
        e_tiangou,//舔狗
        e_panzixiaochu,//盘子消除
        e_levelpass,//过关
        e_levelfail,//失败
        e_blockfail,

    }
}

namespace GameDeclare
{
    public enum ELanguage
    {
        e_en = 0,
        e_ch = 1,
    }
}

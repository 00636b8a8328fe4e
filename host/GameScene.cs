// The game's scene "GameScene", built as Unity loads it: every object with its components, serialized
// references and values. References are filled by reflection; the tables below hold what differs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using GameCfg;
using GameDeclare;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public static class GameScene
{
    public static readonly List<GameObject> Roots = new List<GameObject>();
    public static readonly List<string> Errors = new List<string>();   // errors and exceptions logged
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Assembly Game = typeof(UIMng).Assembly;
    static Dictionary<Type, object> s_shared;   // scene-wide components (roots, singletons) by type
    static Dictionary<string, int> s_counts;    // list sizes by field name (1 when not listed)
    static Transform s_prefabs;

    // Templates the game clones: under an inactive root, like prefab assets outside the scene.
    static readonly HashSet<string> Prefabs = Set("m_discTempList m_bossDiscTempList m_bulletTemp m_discGeneralHurtList m_discSkillHurtList m_DiscDeadEffect m_colorBlockTemp m_itemClickEffect");
    // Objects hidden until the game shows them.
    static readonly HashSet<string> Hidden = Set("m_levelTipObj m_food m_happyEffect m_angryEffect m_addCoinText m_victoryPanel_noads m_victoryPanel_ads m_victoryPanel_over m_failPanel");
    // Widgets a result screen does not have (GameEndItem takes the one without a next button for the fail screen).
    static readonly HashSet<string> Skip = Set("m_victoryPanel_noads.m_adsBtn m_victoryPanel_noads.m_failAds_Text m_victoryPanel_noads.m_victoryAds_Text m_victoryPanel_ads.m_failAds_Text m_victoryPanel_over.m_adsBtn m_victoryPanel_over.m_nextBtn m_victoryPanel_over.m_selBtn m_victoryPanel_over.m_failAds_Text m_victoryPanel_over.m_victoryAds_Text m_failPanel.m_rewardText m_failPanel.m_nextBtn m_failPanel.m_selBtn m_failPanel.m_victoryAds_Text");
    // The component carried by GameObject fields that have one.
    static readonly Dictionary<string, Type> GoComp = new Dictionary<string, Type>
    {
        ["m_bulletPrefab"] = typeof(Bullet), ["m_colorBlockTemp"] = typeof(ColorBlock), ["m_addCoinText"] = typeof(Text),
        ["m_qingjiuPrefab"] = typeof(ItemBlock), ["m_yinghuaPrefab"] = typeof(ItemBlock), ["m_tiangouPrefab"] = typeof(ItemBlock),
        ["m_huashanPrefab"] = typeof(HuashanItem), ["m_dansehuPrefab"] = typeof(DanseHuItem), ["m_sahungseyuPrefab"] = typeof(ShuangseyuItem),
    };

    public static void Build()
    {
        Roots.Clear();
        s_shared = new Dictionary<Type, object>();
        Application.logMessageReceivedThreaded -= OnLog;
        Application.logMessageReceivedThreaded += OnLog;
        // GameCfgInst wakes first: the others read its config from Awake on, and so do the counts here.
        Root("GameCfgInst", typeof(GameCfgInst)).gameObject.SetActive(true);
        GameCfgInst cfg = GameCfgInst.Instance;
        ShopGoodsCfg shop = cfg.m_shopGoodsCfg;
        // Scenes, roles and foods count from e_none + 1; colours red to white, hurt effects by colour - 1.
        string counts = "m_audioClips 55 m_characterList 8 m_bgEffectList 8 m_bgSpriteList 8 m_deskSpriteList 8 m_bottomSpriteList 8 m_bg_textures 8 "
            + "m_discTempList 6 m_bossDiscTempList 6 m_discGeneralHurtList 6 m_discSkillHurtList 6 m_colorSpriteList 6 m_bulletPrefab 5 m_changeDiscList 5 m_sprites 5 "
            + "m_shuFoodSpriteList 7 m_shuBossFoodList 4 m_discList 7 m_discHpNums 11 m_discSpriteLists 3 m_propSpriteList 6 m_propSprites 6 m_foodSpriteList 10 m_foodSprites 10 "
            + "m_toggleList 3 m_scrollRectList 3 m_lvUpBlockList 5 m_lvUpItemList 6 m_lvUpSkillList 5 m_textCmpList 2 m_imageCmpList 2 m_shopToggleList 5 m_shopPanelList 5 "
            + "m_propIconList 3 m_propNumList 3 m_signInItemList 8 m_teachingStageList " + GameCfgInst.totalStages + " m_teachingStepList 2 m_wayPoints 3 "
            + "m_itemList " + cfg.m_prizePropertyList.Count + " m_shopRoleItems " + shop.m_goodsRolePros.Count + " m_shopSceneItems " + shop.m_goodsScenePros.Count
            + " m_shopFoodItems " + shop.m_goodsFoodPros.Count + " m_shopDiscItems " + shop.m_goodsDiscPros.Count;
        string[] c = counts.Split(' ');
        s_counts = new Dictionary<string, int>();
        for (int i = 0; i < c.Length; i += 2) s_counts[c[i]] = int.Parse(c[i + 1]);
        s_prefabs = Root("Prefabs").transform;

        Root("TimerManager", typeof(TimerManager));
        Root("AudioMng", typeof(AudioMng));
        Root("GameMap", typeof(GameMap)).transform.position = new Vector3(0, -3, 0);   // the 5 x 5 board, y -5 to -1
        Root("BlockMng", typeof(BlockMng));
        Root("MatchMng", typeof(MatchMng));
        Root("ItemMng", typeof(ItemMng));
        Root("TriggerItemMng", typeof(TriggerItemMng));
        Root("BattleMng", typeof(BattleMng));
        // The plates' track above the board, with the recycler at its end.
        DiscPath path = (DiscPath)Root("DiscPath", typeof(DiscPath));
        Vector3[] way = { new Vector3(-3, 4, 0), new Vector3(3, 4, 0), new Vector3(3, 2, 0) };
        for (int i = 0; i < way.Length; i++) path.m_wayPoints[i].position = way[i];
        GameObject rec = Node("DiscRecycler", path.transform);
        rec.transform.position = way[2];
        rec.AddComponent<DiscRecycler>();
        rec.AddComponent<BoxCollider>().isTrigger = true;
        Root("GameLogicalCenter", typeof(GameLogicalCenter));
        Root("Main Camera", typeof(Camera)).transform.position = new Vector3(0, 0, -10);
        Root("PlayerCtrl", typeof(PlayerCtrl));

        UIMng ui = (UIMng)Root("Canvas", typeof(Canvas), typeof(UIMng));
        // Only the main screen and the battle UI show at start.
        foreach (Transform p in ui.transform) p.gameObject.SetActive(p.name == "m_mainPanel" || p.name == "m_battleUIPanel");
        BattleLogic bl = (BattleLogic)Add(Node("BattleLogic", ui.transform), typeof(BattleLogic));
        Move(Get(bl, "m_levelTipText"), Tf(Get(bl, "m_levelTipObj")));
        Move(Get(bl, "m_foodRenderer"), Tf(Get(bl, "m_food")));
        Move(Get(bl, "m_addCoinText"), Tf(Get(bl, "m_addCoinParent")));

        // Level-up panel: three tabs (blocks, items, skills) in a toggle group, a list each.
        LvUpUIPanel lv = (LvUpUIPanel)Get(ui, "m_lvUpUIPanel");
        IList[] rows = { lv.m_lvUpBlockList, lv.m_lvUpItemList, lv.m_lvUpSkillList };
        Group(lv.m_toggleList);
        for (int i = 0; i < 3; i++)
        {
            Toggle t = lv.m_toggleList[i];
            ScrollRect s = lv.m_scrollRectList[i];
            Move(rows[i], s.content);
            t.isOn = i == 0;
            s.gameObject.SetActive(i == 0);
            t.onValueChanged.AddListener(on => { s.gameObject.SetActive(on); lv.toggleOnClick(); });
        }

        // Shop: tabs (a toggle group) and panels for coins, roles, scenes, foods and disc skins.
        ShopUIPanel sh = (ShopUIPanel)Get(ui, "m_shopPanel");
        List<ShopToggle> st = (List<ShopToggle>)Get(sh, "m_shopToggleList");
        Group(st.ConvertAll(t => t.m_toggle));
        foreach (ShopToggle t in st) t.m_toggle.onValueChanged.AddListener(t.OnClick);
        List<ShopPanel> tabs = sh.att_shopPanelList;
        for (int i = 0; i < shop.m_purchaseCoins.Count; i++) ((ShopCoinItem)Add(Node("ShopCoinItem" + i, tabs[0].m_content.transform), typeof(ShopCoinItem))).m_index = i;
        Move(sh.att_shopRoleItems, tabs[1].m_content.transform);
        Move(sh.att_shopSceneItems, tabs[2].m_content.transform);
        Move(sh.att_shopFoodItems, tabs[3].m_content.transform);
        Move(sh.att_shopDiscItems, tabs[4].m_content.transform);
        // The shop's other widgets (rows for block and skill upgrades, items, roles, scenes, level skips), which
        // nothing opens: a hidden panel (`call Canvas/ShopWidgets SetActive true` shows it).
        Transform w = Node("ShopWidgets", ui.transform).transform;
        w.gameObject.SetActive(false);
        for (int i = 1; i <= 8; i++)
        {
            if (i <= 4) Widget(w, typeof(ShopSkipLevelGoods), "m_skipType", (ESkipLevelType)i);
            if (i <= 5) Widget(w, typeof(ShopLevelUpBlock), "m_blockType", (EDiscAndBlockColor)i);
            if (i <= 5) Widget(w, typeof(ShopSkillGoods), "m_skillType", (ESkillColorType)i);
            if (i <= 6) Widget(w, typeof(ShopItemGoods), "m_itemType", (EItemType)i);
            Widget(w, typeof(ShopCharacterGoods), "m_characterType", (ECharacterType)i);
            Widget(w, typeof(ShopSkinGoods), "m_characterType", (ECharacterType)i);
            Widget(w, typeof(ShopSkinGoods), "m_skinType", (ESkinType)i);
        }

        // Tutorial stages and steps: hidden until a stage begins; each step shows its text and the press button.
        List<TeachingStage> stages = ((TeachingPanel)Get(ui, "m_teachingPanel")).m_teachingStageList;
        for (int i = 0; i < stages.Count; i++)
        {
            stages[i].gameObject.SetActive(false);
            for (int j = 0; j < stages[i].m_teachingStepList.Count; j++)
            {
                TeachingStep sp = stages[i].m_teachingStepList[j];
                sp.gameObject.SetActive(false);
                sp.m_show_des = sp.m_show_btn = true;
                sp.m_des_en = "Tutorial " + (i + 1) + "." + (j + 1) + ": press to go on";
                sp.m_des_cn = "教程 " + (i + 1) + "." + (j + 1) + ": 点击继续";
            }
        }

        // Level select: a button per configured level.
        Transform lc = ((LevelSelectPanel)Get(ui, "m_levelSelectPanel")).m_content.transform;
        for (int i = 0; i < cfg.m_levelCfgList.Count; i++)
        {
            GameObject b = Node("Level" + (i + 1), lc);
            Add(b, typeof(LevelSelectBtn));
            Add(Node("Button", b.transform), typeof(Button));
            Add(Node("Text", b.transform), typeof(Text));
        }

        OnHookManager hook = (OnHookManager)Root("OnHookManager", typeof(OnHookManager));
        hook.m_minTime = 10;
        hook.m_maxTime = 480;
        hook.m_levelRatio = 0.5f;
        Root("AdsManager", typeof(AdsManager));
        Root("FacebookMng", typeof(FacebookMng));
        Root("MyUmengMng", typeof(MyUmengMng));
        Root("AnalyticsSum", typeof(AnalyticsTracker), typeof(AnalyticsSum));

        // Log view: scroll view > viewport > content > line template; hidden until a three-finger drag.
        LogScrollView log = Node("LogScrollView", null).AddComponent<LogScrollView>();
        ScrollRect sv = (ScrollRect)Add(Node("m_logScrollView", log.transform), typeof(ScrollRect));
        RectTransform vp = Node("Viewport", sv.transform).AddComponent<RectTransform>();
        vp.sizeDelta = new Vector2(Screen.width, Screen.height);
        sv.content.SetParent(vp, false);
        sv.content.sizeDelta = new Vector2(Screen.width, 5000);
        Text line = (Text)Add(Node("m_logTextTemp", sv.content), typeof(Text));
        line.rectTransform.sizeDelta = new Vector2(Screen.width, line.fontSize);
        log.m_logScrollView = sv;
        log.m_viewportRectTran = vp;
        log.m_contentRectTran = sv.content;
        log.m_logTextTemp = line;
        log.m_isWriteLogToFile = true;
        Wire(log);
        log.m_clearBtn.transform.SetParent(sv.transform, false);
        sv.gameObject.SetActive(false);

        foreach (GameObject r in Roots) if (r.transform != s_prefabs) r.SetActive(true);
    }

    static void OnLog(string m, string trace, LogType type)
    {
        if (type == LogType.Exception) m += " " + trace.TrimStart().Split('\n')[0].Trim();
        if (type == LogType.Error || type == LogType.Exception) Errors.Add(m);
    }

    static HashSet<string> Set(string s) { return new HashSet<string>(s.Split(' ')); }

    // A new object: under parent, or an inactive root until the scene is complete.
    static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            Roots.Add(go);
        }
        else go.transform.SetParent(parent, false);
        return go;
    }

    // A root object whose components are shared scene-wide; returns the last one.
    static Component Root(string name, params Type[] types)
    {
        GameObject go = Node(name, null);
        Component c = go.transform;
        foreach (Type t in types) s_shared[t] = c = Add(go, t);
        return c;
    }

    // Adds a component with what the scene gives it alongside, and fills a game component's references.
    static Component Add(GameObject go, Type t)
    {
        Component c = go.AddComponent(t);
        if (c is Selectable s) s.image = go.AddComponent<Image>();
        if (c is ScrollRect r) r.content = Node("Content", go.transform).AddComponent<RectTransform>();
        if (c is TeachingMask) go.AddComponent<Image>();
        if (c is Canvas) go.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        if (c is Block)
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider>();
            go.layer = LayerMask.NameToLayer("Block");
        }
        if (c is Disc)
        {
            go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
            go.AddComponent<Rigidbody>().isKinematic = true;
        }
        if (t.GetField("Instance") != null) s_shared[t] = c;
        if (t.Assembly == Game) Wire(c);
        return c;
    }

    // Fills every empty serialized reference of a game component (and lists of them) with a new child,
    // a blank asset or the scene's shared component of that type.
    static void Wire(Component c)
    {
        for (Type t = c.GetType(); t.Assembly == Game; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || Skip.Contains(c.name + "." + f.Name)) continue;
                Type ft = f.FieldType;
                Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : ft;
                if (!IsRef(et)) continue;
                Transform at = f.Name.Contains("Prefab") || Prefabs.Contains(f.Name) ? s_prefabs : c.transform;
                object v = f.GetValue(c);
                if (et == ft)
                {
                    if (v != null) continue;
                    v = Make(ft, f.Name, f.Name, at);
                    if (Hidden.Contains(f.Name)) Tf(v).gameObject.SetActive(false);
                    f.SetValue(c, v);
                    continue;
                }
                IList l = (IList)v;
                if (l != null && l.Count > 0 && !l.Contains(null)) continue;
                int n = ft.IsArray && l != null && l.Count > 0 ? l.Count : s_counts.TryGetValue(f.Name, out int k) ? k : 1;
                IList nl = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < n; i++)
                {
                    object e = Make(et, f.Name, Name(f.Name, i), at);
                    Index(e, i);
                    if (ft.IsArray) nl[i] = e; else nl.Add(e);
                }
                f.SetValue(c, nl);
            }
    }

    static bool IsRef(Type t)
    {
        return t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(AudioClip) || typeof(Component).IsAssignableFrom(t);
    }

    static object Make(Type t, string field, string name, Transform at)
    {
        if (t == typeof(Sprite)) return Sprite.CreateBlank(name);
        // Music lasts 30 s, effects 1 s.
        if (t == typeof(AudioClip)) return AudioClip.Create(name, 44100 * (name.Contains("bg") ? 30 : 1), 1, 44100, false);
        if (s_shared.TryGetValue(t, out object o)) return o;
        GameObject go = Node(name, at);
        if (t == typeof(Transform)) return go.transform;
        if (t != typeof(GameObject)) return Add(go, t);
        if (GoComp.TryGetValue(field, out Type ct)) Add(go, ct);
        return go;
    }

    // List entries: clips by EAudioClip, languages English then Chinese, else the field name and index.
    static string Name(string field, int i)
    {
        return field == "m_audioClips" ? ((EAudioClip)i).ToString() : field.EndsWith("CmpList") ? (i == 0 ? "en" : "cn") : field + i;
    }

    // Rows of a list: shop goods by index, level-up rows by colour, item or skill (from 1).
    static void Index(object e, int i)
    {
        foreach (string f in new[] { "m_index", "m_blockType", "m_itemType", "m_skillType" })
        {
            FieldInfo fi = e.GetType().GetField(f);
            if (fi != null) fi.SetValue(e, f == "m_index" ? i : Enum.ToObject(fi.FieldType, i + 1));
        }
    }

    static void Widget(Transform parent, Type t, string field, object value)
    {
        Component c = Add(Node(t.Name + "_" + value, parent), t);
        Set(c, field, value);
        if (c is ShopSkinGoods g) ((Toggle)Get(g, "m_toggle")).onValueChanged.AddListener(on => g.toggleValue());
        if (c is ShopSkipLevelGoods k) ((Toggle)Get(k, "m_toggle")).onValueChanged.AddListener(on => k.toggleValue());
    }

    // A toggle group: turning one on turns the others off first.
    static void Group(List<Toggle> ts)
    {
        foreach (Toggle t in ts) t.onValueChanged.AddListener(on => { if (on) foreach (Toggle o in ts) if (o != t) o.isOn = false; });
    }

    static void Move(object items, Transform parent)
    {
        foreach (object e in items as IList ?? new[] { items }) Tf(e).SetParent(parent, false);
    }

    static Transform Tf(object o) { return o is GameObject g ? g.transform : ((Component)o).transform; }

    public static object Get(object o, string field) { return Field(o.GetType(), field).GetValue(o); }

    static void Set(object o, string field, object v) { Field(o.GetType(), field).SetValue(o, v); }

    static FieldInfo Field(Type t, string f) { return t.GetField(f, All) ?? Field(t.BaseType, f); }
}

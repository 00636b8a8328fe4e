/*
 * Central UI hub reached through the static Instance. It holds references to the game's panels,
 * exposes some of them through read-only properties, and offers open and close methods that mostly
 * forward to the panel. It also tracks whether returning should show the main page, opens the quit
 * panel on Escape, and, when focus returns after time away, may show a video ad and shortens the
 * luck timer by the time spent away. Awake must run before other code uses Instance, because it
 * sets the singleton, seeds random numbers, starts the ad cooldown clock and applies the saved
 * language.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMng : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; a later instance logs an error and leaves it unchanged.
    /// </summary>
    public static UIMng Instance = null;

    public BattleUIPanel m_battleUIPanel;
    public GamePausePanel att_gamePausePanel
    {
        get
        {
            return m_gamePausePanel;
        }
    }
    public LvUpUIPanel att_lvUpUIPanel
    {
        get
        {
            return m_lvUpUIPanel;
        }
    }
    public GameEndPanel att_gameEndPanel
    {
        get
        {
            return m_gameEndPanel;
        }
    }
    public LuckPanel att_luckPanel
    {
        get { return m_luckPanel; }
    }
    public LevelSelectPanel att_levelSelectPanel
    {
        get { return m_levelSelectPanel; }
    }
    public TeachingPanel att_teachingPanel
    {
        get { return m_teachingPanel; }
    }
    public AdsPanel att_adsPanel
    {
        get { return m_adsPanel; }
    }
    public MsgPanel att_msgPanel
    {
        get { return m_msgPanel; }
    }

    // 设置页，商店页，看广告中返回不打开主页
    // 这几个页面结束时将其置为true
    bool m_showMain = true;
    /// <summary>
    /// Read and written by other panels. The methods below set it false when opening the shop,
    /// settings, our-game or Facebook pages, and true in openMainUI and closeFacebookPanel.
    /// </summary>
    public bool att_showMain
    {
        get { return m_showMain; }
        set { m_showMain = value; }
    }

    [SerializeField] MainUI m_mainPanel;
    [SerializeField] ShopUIPanel m_shopPanel;
    [SerializeField] ShopBlockUpgardeUI m_blockUpgradePanel;
    [SerializeField] ShopSkillUpgradeUI m_skillUpgradePanel;
    [SerializeField] LevelFinishPenel m_levelFinishPanel;
    [SerializeField] GameFinishPanel m_gameFinishPanel;
    [SerializeField] GamePausePanel m_gamePausePanel;
    [SerializeField] SettingUI m_settingPanel;
    [SerializeField] OurGameUI m_ourGamePanel;
    [SerializeField] LvUpUIPanel m_lvUpUIPanel;
    [SerializeField] GameStartPanel m_gameStartPanel;
    [SerializeField] GameEndPanel m_gameEndPanel;
    [SerializeField] OnHookPanel m_onHookPanel;
    [SerializeField] SignInPanel m_signInPanel;
    [SerializeField] SignInGetPanel m_signInGetPanel;
    [SerializeField] LuckPanel m_luckPanel;
    [SerializeField] LevelSelectPanel m_levelSelectPanel;
    [SerializeField] TeachingPanel m_teachingPanel;
    [SerializeField] AdsPanel m_adsPanel;
    [SerializeField] MsgPanel m_msgPanel;
    [SerializeField] LuckGetPanel m_luckGetPanel;
    [SerializeField] WaitPanel m_waitPanel;
    [SerializeField] FacebookPanel m_facebookPanel;
    [SerializeField] QuitPanel m_quitPanel;

    /// <summary>
    /// Time when focus was lost, read when focus returns to measure the time away.
    /// </summary>
    DateTime m_out_time;

    /// <summary>
    /// Starts true, so the focus gain at launch is not treated as a return.
    /// </summary>
    bool m_in_game = true;


    /// <summary> 打开主界面 </summary>
    public void openMainUI()
    {
        m_mainPanel.gameObject.SetActive(true);
        m_mainPanel.gameBackMainInit();
        m_showMain = true;
    }

    /// <summary> 打开商店 </summary>
    public void openShopUIPanel()
    {
        // Activated before initShopFunc runs, the opposite order to the upgrade panels below.
        m_shopPanel.gameObject.SetActive(true);
        m_shopPanel.initShopFunc();
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_shop_click);
        m_showMain = false;
    }

    public void openSettingUI()
    {
        m_settingPanel.gameObject.SetActive(true);
        m_settingPanel.initSetting();
        m_showMain = false;
    }

    public void openOurGameUI()
    {
        m_ourGamePanel.gameObject.SetActive(true);
        m_showMain = false;
    }

    /// <summary> 打开方块升级 </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    public void openBlockUpgradeUI(GameDeclare.EDiscAndBlockColor type, int level, Action<int> levelChangeFunc)
    {
        // Initialized before activation, so the panel already has its type, level and callback
        // when it appears.
        m_blockUpgradePanel.initFunc(type, level, levelChangeFunc);
        m_blockUpgradePanel.gameObject.SetActive(true);
    }

    /// <summary> 打开技能升级 </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    public void openSkillUgradeUI(GameDeclare.ESkillColorType type, int level, Action<int> skillChangeFunc)
    {
        m_skillUpgradePanel.initFunc(type, level, skillChangeFunc);
        m_skillUpgradePanel.gameObject.SetActive(true);
    }

    public void openLevelFinishUI()
    {
        m_levelFinishPanel.gameObject.SetActive(true);
    }

    public void openGameoverUI()
    {
        m_gameFinishPanel.gameObject.SetActive(true);
        m_gameFinishPanel.initFinishFunc();
    }
    public void openAllSuccessUI()
    {
        m_gameFinishPanel.gameObject.SetActive(true);
        m_gameFinishPanel.successFinish();
    }

    public void closeGameoverUI()
    {
        m_gameFinishPanel.gameObject.SetActive(false);
    }
    public void openGamePauseUI()
    {
        m_gamePausePanel.gameObject.SetActive(true);
    }

    public void openLvUpUI()
    {
        m_lvUpUIPanel.openPanel();
    }

    public void closeLvUpUI()
    {
        m_lvUpUIPanel.closePanel();
    }

    public void openGameStartUI()
    {
        m_gameStartPanel.openPanel();
    }

    public void closeGameStartUI()
    {
        m_gameStartPanel.closePanel();
    }

    public void openGameEndUI(EGameEndType type)
    {
        m_gameEndPanel.openPanel(type);
    }

    public void closeGameEndUI()
    {
        m_gameEndPanel.closePanel();
        // Also closes the level-up panel, so both end-of-game overlays go away together.
        m_lvUpUIPanel.closePanel();
    }

    public void openOnHookUI(int num, string time)
    {
        m_onHookPanel.openPanel(num, time);
    }

    public void closeOnHookUI()
    {
        m_onHookPanel.closePanel();
    }

    public void openSignInUI()
    {
        m_signInPanel.openPanel();
    }

    public void closeSignInUI()
    {
        m_signInPanel.closePanel();
    }

    public void openSignInGetUI()
    {
        m_signInGetPanel.openPanel();
    }

    /// <summary> 打开幸运宝箱界面 </summary>
    public void openLuckPanel()
    {
        m_luckPanel.openPanel();
    }

    /// <summary> 打开跳关界面 </summary>
    public void openLevelSelectPanel()
    {
        m_levelSelectPanel.openPanel();
    }

    /// <summary>
    /// These teaching hooks drive m_teachingPanel, so TeachingStage.end calling closeTeachingPanel
    /// closes it.
    /// </summary>
    public void openTeachingPanel(int stage)
    {
        m_teachingPanel.openPanel(stage);
    }

    public void closeTeachingPanel()
    {
        m_teachingPanel.closePanel();
    }

    public void handleTeachingPanel()
    {
        m_teachingPanel.handle();
    }

    public void openAdsPanel()
    {
        m_adsPanel.openPanel();
    }

    public void openMsgPanel(string en, string cn)
    {
        m_msgPanel.openPanel(en, cn);
    }

    public void openLuckGetPanel(GameCfg.PrizeProperty pro)
    {
        m_luckGetPanel.openPanel(pro);
    }

    public void openWaitPanel()
    {
        m_waitPanel.openPanel();
    }

    public void closeWaitPanel()
    {
        m_waitPanel.closePanel();
    }

    public void openFacebookPanel()
    {
        m_facebookPanel.openPanel();
        m_showMain = false;
    }
    public void closeFacebookPanel()
    {
        m_facebookPanel.closePanel();
        m_showMain = true;
    }

    void Awake()
    {
        // A duplicate instance logs an error and skips the rest of Awake, but stays alive.
        if(Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;

        // 修改种子，换新的随机数
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

        // Starts the ad cooldown from launch time.
        GameGlobal.AdsCd = DateTime.Now;

        // 读取保存的语言
        GameGlobal.SetSysLan(PlayerData.GetCurrentLan());
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    private void Update()
    {
        // Opens the quit panel on each Escape press; on Android, Unity also reports the back
        // button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_quitPanel.openPanel();
        }
    }

    /// <summary>
    /// Losing focus records the time; regaining focus after a loss measures how long the player was
    /// away.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            Debug.Log("游戏切出去了");

            m_in_game = false;
            m_out_time = DateTime.Now;

        }
        else
        {
            if (!m_in_game)
            {
                Debug.Log("游戏切回来了");
                m_in_game = true;

                DateTime now = DateTime.Now;
                TimeSpan ts = now - m_out_time;

                // Example: with m_homeAdsTime at 5, an absence of 6 minutes opens a video ad,
                // while one of 4 minutes does not.
                if (ts.TotalMinutes > GameCfgInst.m_homeAdsTime)
                {
                    Ads.OpenVideoAds(null);
                }

                // 更改幸运时间
                PlayerData.m_luckTime -=(float)ts.TotalSeconds;
                // The luck time is reduced by the seconds spent away and clamped at 0. Example: 60
                // seconds left and 90 seconds away gives -30, which is set to 0.
                if (PlayerData.m_luckTime <= 0f)
                {
                    PlayerData.m_luckTime = 0;
                }


            }
        }



       
    }
}

/*
 * Runs one battle scene as a single shared MonoBehaviour: it picks the character and background
 * art from the saved choices, starts, replays, advances or selects levels, and reacts to eating,
 * failure and success with Spine animations, sounds and end panels. Each level start sets
 * m_currentLevel, saves it through PlayerData, resets the per-level coin counter, calls
 * GameLogicalCenter.gameStart and returns the character to its waiting loop. m_level_is_action is
 * cleared at each start, set again by a timer tied to the level's disc init time, and cleared on
 * success. Character reactions chain through coroutines: eat, then happy, then waiting; failure
 * plays anger before the fail panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Newtonsoft.Json;
public class BattleLogic : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake; a later instance only logs an error and leaves this pointing at the
    /// first.
    /// </summary>
    public static BattleLogic Instance = null;
    [SerializeField]
    private Button m_pauseBtn;
    [SerializeField]
    private Text m_waveText;
    [SerializeField]
    private Text m_coinText;
    [SerializeField]
    private List<SkeletonAnimation> m_characterList;
    [SerializeField]
    private List<ParticleSystem> m_bgEffectList;
    [SerializeField]
    private List<Sprite> m_bgSpriteList;
    [SerializeField]
    private List<Sprite> m_deskSpriteList;
    [SerializeField]
    private List<Sprite> m_bottomSpriteList;
    [SerializeField]
    private GameObject m_levelTipObj;
    [SerializeField]
    private MultiLanText m_levelTipText;
    [SerializeField]
    private Animator m_food;
    [SerializeField]
    private SpriteRenderer m_foodRenderer;
    [SerializeField]
    private Image m_bgSpriteImg;
    [SerializeField]
    private SpriteRenderer m_deskSpriteRenderer;
    [SerializeField]
    private SpriteRenderer m_bottomSpriteRenderer;

    [SerializeField]
    private GameObject m_addCoinText;
    [SerializeField]
    private Transform m_addCoinParent;

    [SerializeField]
    private GameObject m_happyEffect;
    [SerializeField]
    private GameObject m_angryEffect;

    public Text att_coinText {
        get {
            return m_coinText;
        }
    }

    public int att_currentLevel {
        get {
            return m_currentLevel;
        }
    }
    public int att_curlevelCoin
    {
        get
        {
            return m_curlevelCoin;
        }
    }
    public bool att_level_is_action
    {
        get
        {
            return m_level_is_action;
        }
    }
    ParticleSystem m_currentParticle;
	private int m_currentLevel;
	/// <summary>
	/// Coins granted per disc in the current level: the level config's disc value plus the player's
	/// per-disc bonus.
	/// </summary>
	private int m_currentDiscCoinValue;
	/// <summary>
	/// Running total across every level since the last cleanBattleData, so nextLevel and
	/// selectLevel keep adding to it; getfinalCoinCount returns it.
	/// </summary>
	private int m_levelCoinValue;
    /// <summary>
    /// Coins earned in the current level only; every level start resets it to 0.
    /// </summary>
    private int m_curlevelCoin;

    private SkeletonAnimation m_currentCharacter;

    /// <summary>
    /// Level at which the current run of wins began counting toward an ad; openSuccessWait resets
    /// it after showing an ad end panel.
    /// </summary>
    private int m_beginLevel;
    private bool m_level_is_action;

	public void updateSkin(){
		// Character and skin types are 1-based, so type 1 uses list index 0; every other character
		// object is hidden.
		int characterType = (int)PlayerData.GetCurrentCharacterType ();
		for (int i = 0; i < m_characterList.Count; i++) {
			if (i == characterType -1) {
                m_currentCharacter = m_characterList[i];
                m_currentCharacter.gameObject.SetActive (true);
			} else {
				m_characterList [i].gameObject.SetActive (false);
			}
		}
        int skinType = (int)PlayerData.GetCurrentSkinType();
        m_bgSpriteImg.sprite = m_bgSpriteList[skinType - 1];
        m_deskSpriteRenderer.sprite = m_deskSpriteList[skinType - 1];
        m_bottomSpriteRenderer.sprite = m_bottomSpriteList[skinType - 1];

        m_currentParticle = m_bgEffectList[skinType - 1];
        // Other effects are deactivated here, but the chosen one is not activated; startOPenSkin
        // does that when a level begins.
        for (int i = 0; i < m_bgEffectList.Count; i++)
        {
            if (i == skinType - 1)
            {
                m_currentParticle = m_bgEffectList[skinType - 1];
            }
            else
            {
                m_bgEffectList[i].gameObject.SetActive(false);
            }
        }
    }
    void startOPenSkin()
    {
        m_currentCharacter.gameObject.SetActive(true);
        m_currentParticle.gameObject.SetActive(true);
        // Stopping before Play(true) restarts the effect and its child systems from the beginning
        // even if it was already running.
        m_currentParticle.Stop();
        m_currentParticle.Play(true);
    }

    
    void teach()
    {
        // Only levels 0, 2 and 6 open a teaching panel, mapped to panel indexes 0, 2 and 5; the
        // timer time is the level's disc init time plus 0.1 s.
        if (m_currentLevel == 0 || m_currentLevel == 2 || m_currentLevel == 6)
        {
            int index = -1;
            switch (m_currentLevel)
            {
                case 0:
                    index = 0;
                    break;
                case 2:
                    index = 2;
                    break;
                case 6:
                    index = 5;
                    break;
            }

            float callTime = GameCfgInst.Instance.m_levelCfgList[m_currentLevel].m_discInitTime + 0.1f;
            TimerManager.Instance.AddTimer(callTime, false, 0, (object[] param) =>
             {
                 UIMng.Instance.openTeachingPanel(index);
             });
        }
    }
    /// <summary>
    /// 设置现实金币
    /// </summary>
    public void setCoinShow()
    {
        int coinValue = PlayerData.getPlayerCoin();
        // Values above 1000 show in thousands with one decimal, cut off rather than rounded: 1234
        // gives 1.234, then "1.2K"; 2000 gives "2" with no dot, so "2K"; exactly 1000 prints
        // "1000".
        if (coinValue > 1000)
        {
            float k = coinValue / 1000f;
            string kstr = k.ToString(System.Globalization.CultureInfo.InvariantCulture);
            int dotIndex=kstr.IndexOf(".");
            if (dotIndex < 0)
            {
                m_coinText.text = kstr + "K";
            }
            else
            {
                // Keeps the dot and one digit after it.
                kstr = kstr.Substring(0, dotIndex + 2);
                
                m_coinText.text = kstr + "K";
            }
        }
        else
        {
            m_coinText.text = coinValue.ToString();
        }
    }

    public void startBattle()
    {
        m_level_is_action = false;
        // Input is treated as inactive until 0.3 s before the disc init time of the saved level,
        // the one about to start.
        TimerManager.Instance.AddTimer(GameCfgInst.Instance.m_levelCfgList[PlayerData.GetCurrentLevel()].m_discInitTime- 0.3f, false, 0, (object[] param) =>
        {
            m_level_is_action = true;
        });
		startOPenSkin ();
		// The level comes from PlayerData, so replayBattle restarts whichever level was last
		// saved.
		m_currentLevel = PlayerData.GetCurrentLevel ();
		PlayerData.SetCurrentLevel (m_currentLevel);
        StartCoroutine(delayLevelTip());
		m_waveText.text = (m_currentLevel+1).ToString();
        setCoinShow();
        m_currentDiscCoinValue = GameCfgInst.Instance.m_levelCfgList [m_currentLevel].m_discCoinValue + PlayerData.getCurDiscAddCoin();
		m_curlevelCoin = 0;
		GameLogicalCenter.Instance.gameStart ();
        playNomalAnim();
        teach();
        // Starts the win count for ad gating at this level.
        m_beginLevel = m_currentLevel;
        MyUmeng.Analytics_StartLvel("Level_" + (m_currentLevel + 1));
    }

	IEnumerator delayLevelTip(){
		yield return new WaitForSeconds (1f);
		// Shows the tip one second after the start for one second, passing an English and a
		// Chinese text.
		m_levelTipText.setText (new List <string>(){string.Format("Level {0}", m_currentLevel + 1),string.Format ("第{0}关", m_currentLevel + 1)});
		m_levelTipObj.SetActive (true);
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_sign_get);
        yield return new WaitForSeconds (1f);
		m_levelTipObj.SetActive (false);
	}

    public void eatFunc(GameDeclare.EFoodGeneralAndBoss type)
    {
        m_food.gameObject.SetActive(true);
        // Types above 6 are boss foods indexed from 7, so type 7 uses m_shuBossFoodList[0]; lower
        // types index m_shuFoodSpriteList directly.
        if ((int)type > 6)
        {
            m_foodRenderer.sprite = BattleMng.Instance.m_shuBossFoodList[(int)type - 7];
        }
        else
        {
            m_foodRenderer.sprite = BattleMng.Instance.m_shuFoodSpriteList[(int)type];
        }
        
        if (GameCfgInst.Instance.getCurrentLevelCfg().m_type == GameDeclare.ELevelType.e_boss_level)
        {
            m_food.Play("FoodBOSS", 0, 0);
            // The food animation restarts on each call, but the eat coroutine starts only if the
            // character is not already eating, so rapid hits do not stack eat, happy and waiting
            // sequences.
            if (m_currentCharacter.AnimationName != "eat")
            {
                StartCoroutine(playEatAnim(3));
            }
        }
        else
        {
            m_food.Play("Food", 0, 0);
            if (m_currentCharacter.AnimationName != "eat")
            {
                StartCoroutine(playEatAnim(3));
            }
        }
    }

    public void sadFunc()
    {
        StartCoroutine(playSadAnim(1.35f));
    }

    public void replayCurrentLevel()
    {
        // Unlike startBattle, this sets no m_level_is_action timer, shows no level tip, calls no
        // teach and leaves m_beginLevel and m_currentLevel as they were.
        startOPenSkin();
        m_waveText.text = (m_currentLevel + 1).ToString();
        setCoinShow();
        m_currentDiscCoinValue = GameCfgInst.Instance.m_levelCfgList[m_currentLevel].m_discCoinValue + PlayerData.m_curDiscAddCoin;
        m_curlevelCoin = 0;
        GameLogicalCenter.Instance.gameStart();
        playNomalAnim();
        AudioMng.Instance.playClipLoopBgm(GameDeclare.EAudioClip.e_game_bgm, 0);
    }

	public void pauseBattle(){
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
        GameLogicalCenter.Instance.gamePause ();
		UIMng.Instance.openGamePauseUI ();
	}

	public void replayBattle(){
        AudioMng.Instance.playClipLoopBgm(GameDeclare.EAudioClip.e_game_bgm, 0);
        // Only the cross-level coin total is cleared; startBattle resets the rest.
        cleanBattleData ();
		startBattle ();
	}

	public void continueBattle(){
		GameLogicalCenter.Instance.gameContinue ();
	}

	public void backToMain(){
        cleanBattleData();
		UIMng.Instance.openMainUI ();
        // Hidden here and shown again by startOPenSkin at the next level start.
        m_currentParticle.gameObject.SetActive(false);
        m_currentCharacter.gameObject.SetActive(false);
    }

	public void levelFinishFail(){
		GameLogicalCenter.Instance.gameFinish ();
		// The fail panel opens 1.35 s later from playSadAnim.
		sadFunc ();
	}

    public void levelFinishSuccess()
    {
        // Clears the flag at once; the success panel and unlock logic wait 1.5 s in
        // openSuccessWait.
        m_level_is_action = false;
        StartCoroutine(openSuccessWait(1.5f));
    }

    IEnumerator openSuccessWait(float time)
    {
        yield return new WaitForSeconds(time);

        AudioMng.Instance.stopClipLoopBgm();
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_levelpass);
        GameLogicalCenter.Instance.gameFinish();
        // Number of the finished level counted from 1, so index 4 gives 5.
        int level = m_currentLevel + 1;
        // With m_currentLevel 4 and a saved unlock level of 3, 3 < 5, so the unlock level becomes
        // 4 and the level select button for 4 is updated.
        if (PlayerData.GetUnlockLevel() < level)
        {
            PlayerData.SetUnlockLevel(m_currentLevel);
            UIMng.Instance.att_levelSelectPanel.setLevelSelBtn(m_currentLevel);
        }
        // After the last configured level the saved current level goes back to 0 and the final
        // victory panel opens.
        if (level == GameCfgInst.Instance.m_levelCfgList.Count)
        {
            PlayerData.SetCurrentLevel(0);
            UIMng.Instance.openGameEndUI(EGameEndType.e_victory_over);
        }
        else
        {
            // A run that began at level 0 counts one extra win. If m_adsLevel were 2: begun at 0,
            // clearing level 1 gives 1 - 0 + 1 = 2 and shows the ad panel; begun at 5, clearing
            // level 6 gives 1 and clearing 7 gives 2.
            int value = 0;
            if (m_beginLevel==0)
            {
                value = 1;
            }
            if (m_currentLevel - m_beginLevel + value >= GameCfgInst.m_adsLevel)
            {
                m_beginLevel = m_currentLevel;
                UIMng.Instance.openGameEndUI(EGameEndType.e_victory_ads);
            }
            else
            {
                UIMng.Instance.openGameEndUI(EGameEndType.e_victory_noads);
            }
        }
        MyUmeng.Analytics_FinishLve("Level_" + (m_currentLevel + 1));
    }

    public void nextLevel(){
        m_level_is_action = false;
        // The timer uses m_currentLevel + 1 because the increment happens below, so it reads the
        // config of the level about to be played.
        TimerManager.Instance.AddTimer(GameCfgInst.Instance.m_levelCfgList[m_currentLevel + 1].m_discInitTime - 0.3f, false, 0, (object[] param) =>
        {
            m_level_is_action = true;
        });
        startOPenSkin ();
		m_currentLevel++;
		PlayerData.SetCurrentLevel (m_currentLevel);
		m_waveText.text = (m_currentLevel+1).ToString();
		m_currentDiscCoinValue = GameCfgInst.Instance.m_levelCfgList [m_currentLevel].m_discCoinValue + PlayerData.m_curDiscAddCoin;
		m_curlevelCoin = 0;
		StartCoroutine(delayLevelTip());
        GameLogicalCenter.Instance.gameStart ();
        // Consumes one of each selected item for the new level; startBattle and replayCurrentLevel
        // do not call this.
        checkItem();
        playNomalAnim();
        AudioMng.Instance.playClipLoopBgm(GameDeclare.EAudioClip.e_game_bgm, 0);
        teach();
        MyUmeng.Analytics_StartLvel("Level_" + (m_currentLevel + 1));
    }
    /// <summary>
    /// 选择关卡
    /// </summary>
    public void selectLevel(int level)
    {
        // Same sequence as nextLevel but for an arbitrary level index, without teach and without
        // resetting m_beginLevel.
        m_level_is_action = false;
        TimerManager.Instance.AddTimer(GameCfgInst.Instance.m_levelCfgList[level].m_discInitTime - 0.3f, false, 0, (object[] param) =>
        {
            m_level_is_action = true;
        });
        startOPenSkin();
        m_currentLevel = level;
        PlayerData.SetCurrentLevel(m_currentLevel);
        m_waveText.text = (m_currentLevel + 1).ToString();
        m_currentDiscCoinValue = GameCfgInst.Instance.m_levelCfgList[m_currentLevel].m_discCoinValue + PlayerData.m_curDiscAddCoin;
        m_curlevelCoin = 0;
        StartCoroutine(delayLevelTip());
        GameLogicalCenter.Instance.gameStart();
        checkItem();
        playNomalAnim();
        AudioMng.Instance.playClipLoopBgm(GameDeclare.EAudioClip.e_game_bgm, 0);
        MyUmeng.Analytics_StartLvel("Level_" + (m_currentLevel + 1));
    }

    public int getfinalLevel(){		
		return m_currentLevel;
	}

	public int getfinalCoinCount(){
		return m_levelCoinValue;
	}
    private void cleanBattleData()
    {
        // Only the cross-level total; the per-level counter is reset by each level start.
        m_levelCoinValue = 0;
    }

    public void playAnimation(string name)
    {
        // Resetting the pose and clearing tracks keeps bones from the previous animation from
        // carrying over; every animation loops on track 0 and coroutines decide when to switch.
        m_currentCharacter.skeleton.SetToSetupPose();
        m_currentCharacter.state.ClearTracks();
        m_currentCharacter.state.SetAnimation(0, name, true);
    }
    void playNomalAnim()
    {
        playAnimation("waiting");
        if (m_happyEffect != null)
        {
            m_happyEffect.SetActive(false);
        }
        if (m_angryEffect != null)
        {
            m_angryEffect.SetActive(false);
        }
    }
    IEnumerator playEatAnim(float time)
    {
        // Eat lasts 3 s, then the food hides and happy plays for 1 s before returning to waiting.
        playAnimation("eat");
        yield return new WaitForSeconds(time);
        m_food.gameObject.SetActive(false);

        StartCoroutine(playHappyAnim(1f));
    }
    IEnumerator playHappyAnim(float time)
    {
        playAnimation("happy");
        if (m_happyEffect != null)
        {
            m_happyEffect.SetActive(true);
        }
        yield return new WaitForSeconds(time);

        playNomalAnim();
    }

    IEnumerator playSadAnim(float time)
    {
        // Stops the background music and plays the fail sound before the anger animation; the fail
        // panel opens after the wait.
        AudioMng.Instance.stopClipLoopBgm();
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_levelfail);
        if (m_angryEffect != null)
        {
            m_angryEffect.SetActive(true);
        }
        playAnimation("anger");
        yield return new WaitForSeconds(time);
        UIMng.Instance.openGameEndUI(EGameEndType.e_fail);
        playNomalAnim();
        MyUmeng.Analytics_FailLvel("Level_" + (m_currentLevel + 1));
	}
    private void checkItem()
    {
        // An item state of 1 marks the item as selected for use.
        checkItem(GameDeclare.EItemType.e_qingjiu, PlayerData.GetItemState(GameDeclare.EItemType.e_qingjiu) == 1);
        checkItem(GameDeclare.EItemType.e_dansehuli, PlayerData.GetItemState(GameDeclare.EItemType.e_dansehuli) == 1);
        checkItem(GameDeclare.EItemType.e_huashan, PlayerData.GetItemState(GameDeclare.EItemType.e_huashan) == 1);
        checkItem(GameDeclare.EItemType.e_shaungseyu, PlayerData.GetItemState(GameDeclare.EItemType.e_shaungseyu) == 1);
        checkItem(GameDeclare.EItemType.e_tiangouheitong, PlayerData.GetItemState(GameDeclare.EItemType.e_tiangouheitong) == 1);
        checkItem(GameDeclare.EItemType.e_yinghuazhadan, PlayerData.GetItemState(GameDeclare.EItemType.e_yinghuazhadan) == 1);
    }
    private void checkItem(GameDeclare.EItemType type,bool state)
    {
        // Nothing changes for items with no stock, selected or not.
        int count = PlayerData.GetItemCount(type);
        if (count <= 0)
        {
            return;
        }
        if (state)
        {
            count--;
            if (count < 0)
            {
                count = 0;
            }
            // Using the last unit, for example count 1 going to 0, also deselects the item so it
            // is not applied next level.
            if (count == 0)
            {
                PlayerData.SetSelectionItem(type, 0);
            }
            PlayerData.SetItemCount(type, count);
        }
    }

    public int getCurrentLevel()
    {
        return m_currentLevel;
    }

    /// <summary>
    /// 更新关卡内金币
    /// </summary>
    public void updateLevelCoin()
    {
        // Each disc adds its value to the saved player coins, the cross-level total and this
        // level's total, then shows a floating "+value" text.
        PlayerData.changeCoinCount(m_currentDiscCoinValue);
        setCoinShow();
        m_levelCoinValue += m_currentDiscCoinValue;
        m_curlevelCoin += m_currentDiscCoinValue;
        creatAddCoinEffect();
    }
    private void creatAddCoinEffect()
    {
        GameObject go = Instantiate(m_addCoinText);
        go.transform.SetParent(m_addCoinParent);
        go.transform.localPosition = Vector3.zero;
        // Spawned at the parent's origin with zero scale; AutoDead receives a 1.5 s lifetime.
        go.transform.localScale = Vector3.zero;
        go.GetComponent<Text>().text = "+" + m_currentDiscCoinValue.ToString();
        go.SetActive(true);
        go.AddComponent<AutoDead>().setLifeTime(1.5f);
    }

	private void initFunc(){
        // Wired once from Awake, so the pause button opens the pause UI; updateSkin then applies
        // the saved character and skin.
        m_pauseBtn.onClick.AddListener(() =>
        {
            pauseBattle();
        });
        updateSkin();
	}

	void Awake(){
		// A second instance skips initFunc and stays in the scene without being destroyed.
		if (Instance != null) {
			Debug.LogError ("Instance != null");
			return;
		}
		Instance = this;
		initFunc ();
	}
}

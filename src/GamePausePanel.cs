/*
 * Pause menu that resumes, restarts or leaves the battle and toggles music and sound effects.
 * Start runs initFunc, which sets the two "unselect" images from the saved settings and attaches
 * the button listeners. Each listener plays the e_set click effect and then its action. Resume,
 * replay and back-to-main each call the battle logic and then closePanel, which plays the close
 * animation and deactivates the panel after one second. OnEnable replays the open animation each
 * time the panel is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GamePausePanel : MonoBehaviour
{
    [SerializeField]
    Button m_closeBtn;

    [SerializeField]
    Button m_continueBtn;

    [SerializeField]
    Button m_rePlayBtn;

    [SerializeField]
    Button m_backMainBtn;

    [SerializeField]
    Button m_soundMainBtn;

    [SerializeField]
    Button m_effectSoundMainBtn;

    [SerializeField]
    Image m_soundUnselectImg;

    [SerializeField]
    Image m_effectSoundUnselectImg;

    [SerializeField]
    Animator m_animator;

    public void initFunc()
    {
        // An enabled unselect image marks a setting that is switched off.
        m_effectSoundUnselectImg.enabled = PlayerData.getEffectSoundSetting() == GameDeclare.ESoundState.e_close;
        m_soundUnselectImg.enabled = PlayerData.getSoundSetting() == GameDeclare.ESoundState.e_close;

        // Listeners are added, never removed; Start runs once per component, so each button gets
        // one listener, but another initFunc call would add duplicates.
        m_closeBtn.onClick.AddListener(() =>
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            continueFunc();
        });

        m_continueBtn.onClick.AddListener(() =>
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            openLevelSel();
        });

        m_rePlayBtn.onClick.AddListener(() =>
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            replayFunc();
        });

        m_backMainBtn.onClick.AddListener(() =>
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            backMainFunc();
        });

        m_soundMainBtn.onClick.AddListener(() =>
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            toggleSoundFunc();
        });

        m_effectSoundMainBtn.onClick.AddListener(() =>
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            toggleEffectSoundFunc();
        });
    }

    public void closePanel()
    {
        m_animator.Play("close", 0, 0);

        // Waits one second for the close animation before deactivating the object.
        StartCoroutine(hideAfter(1.0f));
    }

    IEnumerator hideAfter(float time)
    {
        yield return new WaitForSeconds(time);

        gameObject.SetActive(false);
    }

    void openLevelSel()
    {
        UIMng.Instance.openLevelSelectPanel();
    }

    void continueFunc()
    {
        BattleLogic.Instance.continueBattle();
        closePanel();
    }

    //重新来一次
    void replayFunc()
    {
        BattleLogic.Instance.replayBattle();
        closePanel();
    }

    //返回主界面
    void backMainFunc()
    {
        BattleLogic.Instance.backToMain();
        closePanel();
        // The main-screen music starts after the panel begins closing.
        AudioMng.Instance.playClipLoopBgm(GameDeclare.EAudioClip.e_mainui_bgn, 0f);
    }

    void toggleSoundFunc()
    {
        // The stored setting, the unselect image and the audio manager are updated together so
        // they stay in step. Any state other than e_close counts as open and is switched off.
        GameDeclare.ESoundState soundState = PlayerData.getSoundSetting();

        //音量开关，由关到开的情况
        if (soundState == GameDeclare.ESoundState.e_close)
        {
            PlayerData.setSoundSetting(GameDeclare.ESoundState.e_open);
            m_soundUnselectImg.enabled = false;
            AudioMng.Instance.toggleMainAudio(GameDeclare.ESoundState.e_open);
        }
        //音量开关，由开到关的情况
        else
        {
            PlayerData.setSoundSetting(GameDeclare.ESoundState.e_close);
            m_soundUnselectImg.enabled = true;
            AudioMng.Instance.toggleMainAudio(GameDeclare.ESoundState.e_close);
        }
    }

    void toggleEffectSoundFunc()
    {
        // Same three-way update as toggleSoundFunc, applied to the effect-sound setting.
        GameDeclare.ESoundState effectSoundState = PlayerData.getEffectSoundSetting();

        //音量开关，由关到开的情况
        if (effectSoundState == GameDeclare.ESoundState.e_close)
        {
            PlayerData.setEffectSoundSetting(GameDeclare.ESoundState.e_open);
            m_effectSoundUnselectImg.enabled = false;
            AudioMng.Instance.toggleEffectAudio(GameDeclare.ESoundState.e_open);
        }
        //音量开关，由开到关的情况
        else
        {
            PlayerData.setEffectSoundSetting(GameDeclare.ESoundState.e_close);
            m_effectSoundUnselectImg.enabled = true;
            AudioMng.Instance.toggleEffectAudio(GameDeclare.ESoundState.e_close);
        }
    }

    void Start()
    {
        initFunc();
    }

    private void OnEnable()
    {
        // OnEnable runs on every activation, so the open animation restarts from time 0 each time.
        m_animator.Play("open", 0, 0);
    }
}

/*
 * A main menu with a door animation. playGameBtn starts the battle, plays the "Door+" opening
 * animation and the game music, and Update deactivates the menu once that animation finishes.
 * gameBackMainInit plays "Door-" and shows the play button again. Other buttons open settings, the
 * other-games screen or the shop through UIMng. OnDestroy sends an analytics event while
 * att_showMain is still set.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainUI : MonoBehaviour
{

    [SerializeField] Animator m_animator;
    [SerializeField] GameObject m_playBtn;
    [SerializeField] GameObject m_cat;
    [SerializeField] GameObject m_shopBtn;
    // Use this for initialization
    void Start()
    {
        AudioMng.Instance.playClipLoopBgm(GameDeclare.EAudioClip.e_mainui_bgn   );
    }

    private void OnEnable()
    {
        lockShopBtn();
    }

    private void lockShopBtn() {

    }

    public void gameBackMainInit()
    {
        m_animator.Play("Door-", 0, 0);
        m_playBtn.SetActive(true);
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_close_door);
    }
    //播放游戏按钮
    public void playGameBtn()
    {

        // Clearing this before the battle starts stops OnDestroy from sending its event while the
        // flag stays false.
        UIMng.Instance.att_showMain = false;
        BattleLogic.Instance.startBattle();


        m_animator.Play("Door+", 0, 0);
        AudioMng.Instance.playClipLoopBgm(GameDeclare.EAudioClip.e_game_bgm);
        m_playBtn.SetActive(false);
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_open_door);

        if (!PlayerData.IsFirstBeginGame())//如果是第一次开始游戏
        {
            PlayerData.setFirstBeginGame();
        }
    }

    //打开设置界面按钮
    public void openSettingBtn()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
        UIMng.Instance.openSettingUI();
    }

    //打开我们的游戏界面按钮
    public void openOurGameBtn()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
        UIMng.Instance.openOurGameUI();
    }


    //打开商城界面
    public void openShopUIBtn()
    {
        UIMng.Instance.openShopUIPanel();
        UIMng.Instance.handleTeachingPanel();
    }

    private void Update()
    {
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Door+"))
        {
            // normalizedTime reaches 1 when the state completes its first play, so the menu hides
            // as soon as the door finishes opening.
            if (m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        if (UIMng.Instance.att_showMain)
        {
            MyUmeng.AnalyticsEvent_Common("Event_Code_2");
        }
    }

    public void testAds() {
        Ads.textAds();
    }
}

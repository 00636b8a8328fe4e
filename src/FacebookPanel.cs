/*
 * A panel for toggling Facebook login, with a one-time coin reward. Its single button logs in or
 * out depending on MyFacebook.IsLoggedIn, which setBtnState re-reads every frame to relabel the
 * button with an English and Chinese pair. The first successful login, tracked by PlayerData's
 * first-Facebook flag, grants GameCfgInst.m_facebook_reward coins and shows the coin particle
 * effect. Closing restarts the "FacebookUI" animation and deactivates the panel one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//facebook
public class FacebookPanel : MonoBehaviour
{
    public Animator m_animator;
    public Text m_coinText;
    public Button m_btn;
    public MultiLanText m_des;
    public ParticleSystem m_jinbiEffect; //金币特效
    /// <summary>
    /// setBtnState refreshes this each frame; LoginBtnOnClick branches on the value cached by the
    /// last Update.
    /// </summary>
    bool isLogin = false;
    // Use this for initialization
    void Awake()
    {
        m_btn.onClick.AddListener(() => { LoginBtnOnClick(); });
    }

    // Update is called once per frame
    void Update()
    {
        setBtnState();
    }

    public void openPanel()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
        setBtnState();
        m_coinText.text = GameCfgInst.m_facebook_reward.ToString();
        m_jinbiEffect.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    public void closePanel()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
        m_animator.Play("FacebookUI", 0, 0);
        // The one-second wait lets the animation, restarted from time 0, play before the panel
        // hides.
        StartCoroutine(hideAfter(1f));
    }

    IEnumerator hideAfter(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }

    private void setBtnState()
    {
        isLogin = MyFacebook.IsLoggedIn();
        if (isLogin)
        {
            m_des.setText(new List<string> { "Log out", "注 销" });
        }
        else
        {
            m_des.setText(new List<string> { "Log int", "登 陆" });
        }
    }

    void loginSuccessedCallback()
    {
        // The flag is set after paying out, so later logins fall through to the log branch with no
        // coins.
        if (!PlayerData.GetFirstFacebook())
        {
            PlayerData.changeCoinCount(GameCfgInst.m_facebook_reward); //首次登陆奖励金币
            m_jinbiEffect.gameObject.SetActive(true); // 粒子特效
            PlayerData.SetFirstFacebook(true);
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_onhook_get);
        }
        else
        {
            Debug.Log("不是第一次登陆了!!!!!!");
        }
    }

    public void LoginBtnOnClick()
    {
        if (isLogin)
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            MyFacebook.UnLogin();
        }
        else
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
            MyUmeng.AnalyticsEvent_Common("Event_Code_1");
            // loginSuccessedCallback is handed to MyFacebook.Login as the callback that grants the
            // first-login reward.
            MyFacebook.Login(loginSuccessedCallback);
        }
    }
}

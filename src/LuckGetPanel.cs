/*
 * Shows the prize won from the luck panel. openPanel hides all three prize views, then shows the
 * coin, prop or food view that matches the prize type, with an English and Chinese caption.
 * Closing also closes UIMng's luck panel. share logs an analytics event and calls
 * MyFacebook.Share.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckGetPanel : MonoBehaviour
{
    public MultiLanText m_des;
    public GameObject m_coinPanel;
    public GameObject m_propPanel;
    public GameObject m_foodPanel;


    public Image m_propIcon;
    public Text m_propText;
    public List<Sprite> m_propSpriteList;

    public Image m_foodIcon;
    public List<Sprite> m_foodSpriteList;


    // Use this for initialization
    void Start()
    {

    }

    public void openPanel(GameCfg.PrizeProperty pro)
    {
        // Hiding all three first keeps the view from a previous prize from staying visible; a type
        // not listed in the switch leaves every view hidden.
        m_coinPanel.gameObject.SetActive(false);
        m_propPanel.gameObject.SetActive(false);
        m_foodPanel.gameObject.SetActive(false);
        switch (pro.m_type)
        {
            case GameCfg.EnumPrizeType.e_pt_coin:
                m_des.setText(new List<string> { "Get coin", "获得金币" });
                m_coinPanel.gameObject.SetActive(true);
                break;
            case GameCfg.EnumPrizeType.e_pt_prop:
                m_des.setText(new List<string> { "Get prop", "获得道具" });
                // Prop and food enum values start at 1, so value 1 picks index 0 of the sprite
                // list.
                m_propIcon.overrideSprite = m_propSpriteList[(int)pro.m_item_type - 1];
                m_propText.text = pro.m_num.ToString();
                m_propPanel.gameObject.SetActive(true);
                break;
            case GameCfg.EnumPrizeType.e_pt_food:
                m_des.setText(new List<string> { "Get food", "获得食品" });
                m_foodIcon.overrideSprite = m_foodSpriteList[(int)pro.m_food_type - 1];
                m_foodPanel.gameObject.SetActive(true);
                break;
        }

        gameObject.SetActive(true);
    }

    public void closePanel()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
        gameObject.SetActive(false);
        // Closing this result also closes UIMng's luck panel.
        UIMng.Instance.att_luckPanel.closePanel();
    }

    public void share() {
        MyUmeng.AnalyticsEvent_Common("Event_Code_10");
        Debug.Log("分享奖励");
        MyFacebook.Share();
    }
}

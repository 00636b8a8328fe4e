/*
 * Chooses which of four GameEndItem cards to show for the end-of-level type. The shown card is
 * kept in m_cur_item, so it can be hidden on the next open or on close. After initializing the
 * card, openPanel opens the level-up UI for every type except the final victory. For the two
 * ordinary victory types on level 0, 3 or 4, it schedules a teaching panel 0.4 seconds later. On
 * destruction, an analytics event fires if the failure card is still active.
 */
using UnityEngine;

public class GameEndPanel : MonoBehaviour
{
    public GameEndItem m_victoryPanel_noads;//胜利面板(第一次失败无广告) 
    public GameEndItem m_victoryPanel_ads;//胜利面板(有广告)  
    public GameEndItem m_victoryPanel_over;//最终胜利面板  
    public GameEndItem m_failPanel;//失败面板  

    /// <summary>
    /// Exposed through att_cur_item so LevelSelectPanel can hide and reshow the card while the
    /// level list is open.
    /// </summary>
    private GameEndItem m_cur_item;

    public GameEndItem att_cur_item
    {
        get
        {
            return m_cur_item;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    public void openPanel(EGameEndType type)
    {
        MatchMng.Instance.stopFeverAudio();

        gameObject.SetActive(true);

        bool isLvUp = true;
        bool isTeach = true;

        // Hides the card from an earlier open so it does not stay visible alongside the new one.
        if (m_cur_item != null)
        {
            m_cur_item.gameObject.SetActive(false);
        }

        switch (type)
        {
            case EGameEndType.e_victory_noads:
                m_cur_item = m_victoryPanel_noads;
                break;
            case EGameEndType.e_victory_ads:
                m_cur_item = m_victoryPanel_ads;
                break;
            case EGameEndType.e_victory_over:
                m_cur_item = m_victoryPanel_over;
                isLvUp = false;
                isTeach = false;
                break;
            case EGameEndType.e_fail:
                m_cur_item = m_failPanel;
                isTeach = false;
                break;
        }

        if (m_cur_item != null)
        {
            m_cur_item.gameObject.SetActive(true);
            // init runs on every open, so the victory multiplier is rerolled and the failure ad
            // count is reset each time.
            m_cur_item.init();
        }


        if (isLvUp) {
            UIMng.Instance.openLvUpUI();
        }
        if (isTeach) {        
            if (BattleLogic.Instance.att_currentLevel == 0)
            {
                TimerManager.Instance.AddTimer(0.4f,false,0,(para)=> {
                    UIMng.Instance.openTeachingPanel(1);
                });
            }
            else if (BattleLogic.Instance.att_currentLevel == 3)
            {
                TimerManager.Instance.AddTimer(0.4f, false, 0, (para) => {
                    UIMng.Instance.openTeachingPanel(3);
                });
            }
            else if (BattleLogic.Instance.att_currentLevel == 4)
            {
                TimerManager.Instance.AddTimer(0.4f, false, 0, (para) => {
                    UIMng.Instance.openTeachingPanel(4);
                });
            }
        }
        
    }

    public void closePanel() {
        gameObject.SetActive(false);
        m_cur_item.gameObject.SetActive(false);
        // Clearing this means the next openPanel has no earlier card to hide.
        m_cur_item = null;
    }

    private void OnDestroy()
    {
        if (m_failPanel.gameObject.activeSelf) {
            MyUmeng.AnalyticsEvent_Common("Event_Code_3");
        }
    }
}

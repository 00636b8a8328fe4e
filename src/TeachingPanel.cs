/*
 * Hosts the teaching overlay and runs one stage at a time from m_teachingStageList, indexed by
 * stage number. openPanel starts a stage only when it matches the player's saved teaching stage.
 * handle, called from the press button or from UIMng, advances that stage. An m_stage of -1 means
 * no stage is running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeachingPanel : MonoBehaviour
{
    public TeachingMask m_mask;
    public Image m_desPanel;
    public MultiLanText m_desText;
    public Image m_finger;
    public Button m_pressBtn;
    public List<TeachingStage> m_teachingStageList;

    int m_stage = -1;

    void Start()
    {
        if (m_pressBtn != null)
        {
            m_pressBtn.onClick.AddListener(() => 
            {
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_set);
                handle();
            });
        }
    }

    public void openPanel(int stage)
    {
        // The pause and luck panels are hidden before the stage check, so they close even when no
        // stage starts.
        if (UIMng.Instance.att_gamePausePanel.gameObject.activeSelf)
        {
            UIMng.Instance.att_gamePausePanel.gameObject.SetActive(false);
        }
        if (UIMng.Instance.att_luckPanel.gameObject.activeSelf)
        {
            UIMng.Instance.att_luckPanel.gameObject.SetActive(false);
        }

        int curStage = PlayerData.GetCurTeachingStage();

        // Example: with saved stage 2, only openPanel(2) opens anything, and nothing opens once
        // the saved stage reaches totalStages.
        if (curStage != stage || curStage >= GameCfgInst.totalStages)
        {
            return;
        }

        // Only the chosen stage stays active.
        foreach (var teachingStage in m_teachingStageList)
        {
            teachingStage.gameObject.SetActive(false);
        }

        m_stage = stage;
        m_teachingStageList[m_stage].begin();
        this.gameObject.SetActive(true);
    }
    public void closePanel()
    {
        m_stage = -1;
        this.gameObject.SetActive(false);
    }

    public void handle()
    {
        if (m_stage < 0)
        {
            return;
        }

        // Re-shows the overlay if something hid it while a stage was still running.
        if (!UIMng.Instance.att_teachingPanel.gameObject.activeSelf)
        {
            UIMng.Instance.att_teachingPanel.gameObject.SetActive(true);
        }

        m_teachingStageList[m_stage].handle();
    }
}

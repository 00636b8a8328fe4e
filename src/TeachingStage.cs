/*
 * Runs a tutorial stage as an ordered list of steps. begin pauses the game and starts step 0; each
 * handle call ends the current step and begins the next; moving past the last step calls end.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeachingStage : MonoBehaviour
{
    public List<TeachingStep> m_teachingStepList;
    int m_step;


    void Start()
    {

    }
    public void begin()
    {
        this.gameObject.SetActive(true);
        GameLogicalCenter.Instance.gamePause();

        foreach (var step in m_teachingStepList)
        {
            step.gameObject.SetActive(false);
        }

        m_step = 0;
        // Requires a non-empty step list.
        m_teachingStepList[m_step].begin();
    }
    public void end()
    {
        this.gameObject.SetActive(false);


        // Resumes play only if neither the game-end panel nor the level-up panel is showing.
        if(!UIMng.Instance.att_gameEndPanel.gameObject.activeSelf && !UIMng.Instance.att_lvUpUIPanel.gameObject.activeSelf)
        {
            GameLogicalCenter.Instance.gameContinue();
        }
        

        // Advances the saved stage before closing, so later openPanel calls with this stage number
        // no longer match.
        PlayerData.AddTeachingStage();
        UIMng.Instance.closeTeachingPanel();
    }

    public void handle()
    {
        m_teachingStepList[m_step].end();
        m_step++;
        if (m_step >= m_teachingStepList.Count)
        {
            end();
        }
        else
        {
            m_teachingStepList[m_step].begin();
        }
    }
}

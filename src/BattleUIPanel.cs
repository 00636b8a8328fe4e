/*
 * Shows two timed battle messages, a combo counter and a flush reminder, and hides each one when
 * its own coroutine expires. Each message keeps its coroutine handle in a field, so a new show
 * call can cancel the pending hide and restart the timer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BattleUIPanel: MonoBehaviour
{
    public ComboText m_comboText;
    Coroutine m_corotineForHideComboeText;

    public Text m_flushText;
    Coroutine m_coroutineForShowFlushText;

    //显示连击文本
    public void showComboText(string content, float showTime, Color color)
    {
        m_comboText.gameObject.SetActive(true);
        m_comboText.m_numberText.text = content;
        // Restarts the move-up animator from the start of its "Idle" state on every call, so each
        // new combo replays from the beginning.
        m_comboText.m_animator_moveUp.Play("Idle", 0, 0);
         
        // The handle is null only when no hide is pending, so the move-up plays only when the text
        // first appears; a repeated combo within showTime only rolls.
        if (m_corotineForHideComboeText == null)
        {
            m_comboText.m_animator_moveUp.SetBool("MoveUp", true);
        }
        
        m_comboText.m_animator_roll.SetBool("Roll", true);

        // Cancelling the old timer keeps the text up for the full showTime after the latest call:
        // with showTime 1.5 and calls at t=0 and t=1, it hides at t=2.5.
        if (m_corotineForHideComboeText != null)
        {
            StopCoroutine(m_corotineForHideComboeText);
        }

        m_corotineForHideComboeText = StartCoroutine(delayHideComboText(showTime));
    }

    //关闭连击文本
    public void hideComboText()
    {
        if (m_corotineForHideComboeText != null)
        {
            StopCoroutine(m_corotineForHideComboeText);
            // Clearing the handle lets the next show call treat the text as newly shown.
            m_corotineForHideComboeText = null;
        }

        // Skipped when the text is already inactive, so a second hide does nothing.
        if (m_comboText.gameObject.activeSelf)
        {
            m_comboText.m_animator_moveUp.SetBool("MoveUp", false);
            m_comboText.m_animator_roll.SetBool("Roll", false);
            m_comboText.gameObject.SetActive(false);
        }
    }

    IEnumerator delayHideComboText(float showTime)
    {
        yield return new WaitForSeconds(showTime);

        hideComboText();
    }

    //冲洗提醒
    public void showFlushText(string content, float showTime, Color color)
    {
        if (m_coroutineForShowFlushText != null)
        {
            StopCoroutine(m_coroutineForShowFlushText);
        }

        m_flushText.gameObject.SetActive(true);
        m_flushText.text = content;
        m_flushText.color = color;

        // The latest call's showTime decides when the reminder disappears.
        m_coroutineForShowFlushText = StartCoroutine(showFlushTextCoro(showTime));
    }

    IEnumerator showFlushTextCoro(float showTime)
    {
        yield return new WaitForSeconds(showTime);

        m_flushText.gameObject.SetActive(false);
    }


    void Start()
    {
        m_comboText.gameObject.SetActive(false);
        m_flushText.gameObject.SetActive(false);
    }


    void Update()
    {
    
    }
}

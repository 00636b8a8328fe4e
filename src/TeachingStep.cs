/*
 * Sets up the shared teaching overlay for one tutorial step. begin points the mask at the
 * highlight target, shows or hides the description, finger and press button, and positions the
 * finger. end only deactivates the step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeachingStep : MonoBehaviour
{
    public Image m_highlight_target;
    public bool m_show_des = false;
    public string m_des_cn;
    public string m_des_en;
    public bool m_show_finger = false;
    public Vector3 m_finger_pos;
    public bool m_show_btn = false;

    /// <summary>
    /// When true, the finger follows m_highlight_target plus m_offset_pos; when false, it uses
    /// m_finger_pos.
    /// </summary>
    public bool m_finger_target;
    public Vector2 m_offset_pos;

    void Start()
    {

    }
    public void begin()
    {
        this.gameObject.SetActive(true);

        UIMng.Instance.att_teachingPanel.m_mask.target = m_highlight_target;
        UIMng.Instance.att_teachingPanel.m_mask.Init();

        UIMng.Instance.att_teachingPanel.m_desPanel.gameObject.SetActive(m_show_des);
        if (m_show_des)
        {
            // English first, then Chinese, the same order the shop labels use.
            UIMng.Instance.att_teachingPanel.m_desText.setText(new List<string>() { m_des_en, m_des_cn});
        }

        UIMng.Instance.att_teachingPanel.m_finger.gameObject.SetActive(m_show_finger);
        if (m_show_finger)
        {
            if (m_finger_target)
            {
                // Moves the finger to the target in world space first, then adds the offset in the
                // finger's local space and resets z to 0. Example: local (120,-40) with offset
                // (30,-20) becomes (150,-60,0).
                UIMng.Instance.att_teachingPanel.m_finger.transform.position = m_highlight_target.gameObject.transform.position;
                float x = UIMng.Instance.att_teachingPanel.m_finger.transform.localPosition.x + m_offset_pos.x;
                float y = UIMng.Instance.att_teachingPanel.m_finger.transform.localPosition.y + m_offset_pos.y;
                UIMng.Instance.att_teachingPanel.m_finger.transform.localPosition = new Vector3(x, y, 0);
            }
            else
            {
                UIMng.Instance.att_teachingPanel.m_finger.transform.localPosition = m_finger_pos;
            }
            
        }

        // With the button hidden, the step advances only when something else calls handle, such as
        // UIMng.handleTeachingPanel.
        UIMng.Instance.att_teachingPanel.m_pressBtn.gameObject.SetActive(m_show_btn);

    }

    public void end()
    {
        this.gameObject.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// Base of the skill components BattleMng adds to a plate. initSkill arms it when skill bullets
/// are fired at the plate; the first armed bullet to land starts the effect once for that match
/// (a running effect restarts). The component removes itself when the effect is over and no armed
/// bullet can still land; a plate that dies ends its effect.
/// </summary>
public class DiscSkill : MonoBehaviour
{
    protected Disc m_disc;
    protected SkillStruct m_data;   // the running effect
    protected float m_time;         // effect time left
    private bool m_armed;
    private float m_armTime;        // time the armed bullets may still take

    public void initSkill()
    {
        m_disc = GetComponent<Disc>();
        m_armed = true;
        m_armTime = GameCfgInst.Instance.m_battleCfg.m_bulletMaxLiveTime;
    }

    public void onSkill(SkillStruct data)
    {
        if (!m_armed) return;
        m_armed = false;
        m_data = data;
        m_time = data.m_durationTime;
        BattleMng.Instance.genDiscSkillHurtEffect((GameDeclare.EDiscAndBlockColor)data.m_skillType, transform.position);
        startSkill();
    }

    protected virtual void startSkill() { }
    protected virtual void updateSkill(float dt) { }
    protected virtual void stopSkill() { }

    protected void Update()
    {
        if (Disc.att_isPause) return;
        m_armTime -= Time.deltaTime;
        if (m_data != null)
        {
            updateSkill(Mathf.Min(Time.deltaTime, m_time));
            m_time -= Time.deltaTime;
            if (m_time <= 0)
            {
                m_data = null;
                stopSkill();
            }
        }
        if (m_data == null && (!m_armed || m_armTime <= 0)) Destroy(this);
    }

    protected void OnDestroy()
    {
        if (m_data != null) stopSkill();
    }
}
